using UnityEngine;
using Sisters;

/// <summary>
/// 建築物「進化中」progress
/// </summary>
public class EvolvingAgeProgressCtrl : BuildingProgressCtrl
{
	/// <summary>
	/// Set once through SetCivilizationIcon rather than on every progress update.
	/// </summary>
	[SerializeField]
	private UISprite civilizationIcon;

	/// <summary>
	/// 文明アイコン選択（SetProgress　ではなく前から一度だけ）
	/// </summary>
	/// <param name="civilizationId">文明Id</param>
	public void SetCivilizationIcon(int civilizationId)
	{
		//軍旗
		civilizationIcon.spriteName = DMUtility.CivilizationToIconName(civilizationId, 1);
	}

}
