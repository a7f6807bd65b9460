/*
 * Holds the lower and higher tier class masters; either may be null.
 */
using Sisters;

namespace DataModel {
    public interface IAroundTireClassesMasters {
        //現在参照しているキャラの兵科マスター.NOT EXIST時NULL
        TierClassesMaster lower { get; }
        //現在参照しているキャラの兵科マスター.NOT EXIST時NULL
        TierClassesMaster higher { get; }
    }
}
