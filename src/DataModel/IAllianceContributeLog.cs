/*
 * One alliance contribution log entry: the person, the resources given and the alliance points
 * gained.
 */
using Sisters;

namespace DataModel {
    public interface IAllianceContributeLog {
        //投稿人  	OtherPerasonインタフェース
        Sisters.OtherPerson Person { get; }

        //プレゼント内容(ResourceSetクラス)
        ResourceSet GiftResource { get; }

        //獲得アライアンスポイント(獲得経験点)
        int GainAlliancePoint { get; }
    }
}
