using DataModel;

namespace BattleResult {
/// <summary>
/// Start, end and current values for an HP animation, plus the tier data it belongs to.
/// </summary>
public class HPAnimData {

	public int StartPoint;	// 開始値
	public int EndPoint;	// 終了値
	public int CurrentPoint;	// 現在値
	public TierResults TierResults;	// 階層データ

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="startP">開始値</param>
	/// <param name="endP">終了値</param>
	public HPAnimData(int startP, int endP, TierResults results) {
		// The current value begins at the start value.
		StartPoint = CurrentPoint = startP;
		EndPoint = endP;
		TierResults = results;
	}
}
}
