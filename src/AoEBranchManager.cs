/*
 * Keeps a static registry of AoEBranch composites, keyed first by battle model and then by AI mode
 * number, so code outside a behavior tree can flip a chosen branch of a chosen unit.
 * AoEBranch.OnStart calls AddBranch with the group of the Behavior currently enabled on its
 * GameObject. SwitchBranch later looks up the same model and mode and toggles the branch whose
 * BranchNo matches. This class only ever adds entries.
 */
using System.Collections.Generic;
using BehaviorDesigner.AoE;

/// <summary>
/// AOEブランチの置き換えの管理
/// </summary>
public class AoEBranchManager
{
	// brancheを登録しておくリスト
	private static Dictionary<BattleModel.BattleBasicModel, Dictionary< int, List<BehaviorDesigner.AoE.AoEBranch>>> branches = new Dictionary<BattleModel.BattleBasicModel, Dictionary<int, List<BehaviorDesigner.AoE.AoEBranch>>>();


	/// <summary>
	/// AoEBranchはBehaviorManagerのEnableBehaviorに設定された先で動作しているBehaviorを調べて登録するようにしました。
	/// </summary>
	/// <param name="model"></param>
	/// <param name="aiModeNo"></param>
	/// <param name="branch"></param>
	public static bool AddBranch(BattleModel.BattleBasicModel model, int aiModeNo, AoEBranch branch)
	{
		if (model == null || branch == null)
		{
			return false;
		}

		// モデルごとの現在登録されているBranchがあるか
		Dictionary<int, List<BehaviorDesigner.AoE.AoEBranch>> modelBranchs = null;
		// A model seen for the first time gets a fresh inner map and list in the else branch
		// below.
		if (branches.TryGetValue( model, out modelBranchs ))
		{
			// AI番号が既に登録されているか
			List<BehaviorDesigner.AoE.AoEBranch> aiModeNoList = null;
			if (modelBranchs.TryGetValue( aiModeNo, out aiModeNoList )) {

				// 同じbranchが無ければ、リストに登録
				if (!aiModeNoList.Contains(branch))
				{
					aiModeNoList.Add(branch);
					return true;
				}
			} else {
				aiModeNoList = new List<AoEBranch>();
				aiModeNoList.Add(branch);

				 modelBranchs.Add(aiModeNo, aiModeNoList);	// キーが無いことを確認済みなのでAddでOK
				return true;
			}

		} else {
			modelBranchs = new Dictionary<int, List<BehaviorDesigner.AoE.AoEBranch>>();
			List<BehaviorDesigner.AoE.AoEBranch> aiModeNoList = new List<BehaviorDesigner.AoE.AoEBranch>();
			aiModeNoList.Add(branch);
			modelBranchs.Add(aiModeNo, aiModeNoList);

			branches.Add(model, modelBranchs);
			return true;
		}

		// Reached only when this branch is already in the list for this model and mode, so
		// duplicates are rejected and the caller gets false.
		return false;
	}


	/// <summary>
	/// Does nothing when the model is null or when the model, the mode or a matching BranchNo is
	/// not registered.
	/// </summary>
	public static void SwitchBranch(BattleModel.BattleBasicModel model, int aiModeNo, int branchNo)
	{
		if (model == null)
		{
			return;
		}

		// モデルに登録されているbranchesから値があるかチェック、0件なら返す
		Dictionary<int, List<BehaviorDesigner.AoE.AoEBranch>> modelBranchs = null;
		if ( !branches.TryGetValue( model, out modelBranchs ) )
		{
			return;
		}

		// AI番号が登録されているかチェック、0件なら返す
		List<BehaviorDesigner.AoE.AoEBranch> aiModeNoList = null;
		if (!modelBranchs.TryGetValue( aiModeNo, out aiModeNoList ))
		{
			return;
		}

		// 一致するBranchNoがあれば、切り替えを行う
		for (int i = 0, count = aiModeNoList.Count; i < count; ++i)
		{
			BehaviorDesigner.AoE.AoEBranch branch = aiModeNoList[ i ];
			if ( branch.BranchNo == branchNo )
			{
				branch.SwitchBranch();
				// Only the first branch with a matching BranchNo is toggled; any others with that
				// number under the same model and mode stay as they are.
				break;
			}
		}
	}
}
