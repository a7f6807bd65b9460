/*
 * Balloon that shows the unit name passed to Setup.
 */
using UnityEngine;

public class BattleUnitNameBalloon : BalloonBase
{
	[SerializeField] private UILabel	unitNameLabel;

	public void Setup(string unitName)
	{
		unitNameLabel.text = unitName;
	}
}
