/*
 * Fills one effect row: a numbered header from the serialized index, the effect's description, and
 * its value, optionally beside the next age's value. Widget exposes the grid so callers such as
 * the age-advance effect can fade the whole row.
 */
using DataModel;
using System;
using UnityEngine;

public class CivilizationEffectCtrl : MonoBehaviour
{
	[SerializeField]
	private int index;

	[SerializeField]
	private UISmartGrid grid;

	[SerializeField]
	private UILabel headerLabel;

	[SerializeField]
	private UILabel descriptionLabel;

	[SerializeField]
	private StatusChangeCtrl values;

	public UIWidget Widget
	{
		get
		{
			return this.grid;
		}
	}

	public void Setup(ICivilizationEffect effect, ICivilizationEffect nextEffect = null)
	{
		this.headerLabel.text = string.Format(DMUtility.GetDicMappedString("AGE_EVOLVE_DETAILES_SKILL_TEXT"), this.index);
		this.descriptionLabel.text = effect.Description;
		string text = this.formatValue(effect.Ratio);
		if (nextEffect != null)
		{
			string after = this.formatValue(nextEffect.Ratio);
			// Both values are shown without a sign because formatValue takes the absolute value,
			// but the comparison uses the signed ratios. Example: 0.1 against 0.15 passes -1.
			this.values.Setup(text, after, effect.Ratio.CompareTo(nextEffect.Ratio), true, false);
		}
		else
		{
			this.values.Setup(text, null, 0, true, false);
		}
		this.grid.Reposition();
	}

	private string formatValue(double value)
	{
		return DMUtility.UINumberFormatter(Math.Abs(value), true, 0u, true, DMUtility.UINFSignPlusMinus.normal, true);
	}
}
