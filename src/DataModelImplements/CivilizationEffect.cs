using DataModel;
using Sisters;

namespace DataModelImplements
{
	/// <summary>
	/// Read-only effect data copied from a master record when it is built; the values do not change
	/// afterwards.
	/// </summary>
	public class CivilizationEffect : ICivilizationEffect
	{
		/// <summary>
		/// 効果ID
		/// </summary>
		public int ID { get; private set; }

		/// <summary>
		/// 説明文
		/// </summary>
		public string Description { get; private set; }

		/// <summary>
		/// 効果の対象
		/// </summary>
		public CivilizationEffectTarget Target { get; private set; }

		/// <summary>
		/// 効果の倍率
		/// </summary>
		public double Ratio { get; private set; }

		/// <summary>
		/// 引数in:effect_masterの内容に従ってCivilizationEffect情報を作成する
		/// </summary>
		/// <param name="master">CivilizationEffectMasterのデータ</param>
		public CivilizationEffect(CivilizationEffectMaster master)
		{
			ID = master.effect_id;
			Description = master.Description;
			Target = master.effect_target;
			Ratio = master.EffectRatio;
		}
	}
}
