using System;
using System.Collections.Generic;
using DataModel;
using UnityEngine;

/// <summary>
/// List cell for one siege weapon: its picture, name, level, stats and production cost; a click on
/// the picture asks for the weapon's details.
/// </summary>
public class WeaponListItem : MonoBehaviour
{
	#region Editor

	[SerializeField] private UISprite thumb;

	[SerializeField] private UILabel name;

	[SerializeField] private UILabel hp;

	[SerializeField] private UILabel atk;

	[SerializeField] private UILabel def;

	[SerializeField] private UILabel rngeDef;

	[SerializeField] private UILabel speed;

	[SerializeField] private UILabel atkRnge;

	[SerializeField] private UILabel interval;

	[SerializeField] private UILabel requireResource;

	[SerializeField] private UISprite lvLight;

	[SerializeField] private List<GameObject> levelIcons;

	#endregion

	private WeaponSiegeDeployable model;

	public event Action<WeaponSiegeDeployable> OnDetailCallback;

	public void Setup(WeaponSiegeDeployable model)
	{
		this.model = model;

		thumb.spriteName = model.Graphic2D;
		name.text = model.Name;

		hp.text = DMUtility.UINumberFormatter(model.Hp);
		atk.text = DMUtility.UINumberFormatter(model.AttackPower);
		def.text = DMUtility.UINumberFormatter(model.DefencePower);
		rngeDef.text = DMUtility.UINumberFormatter(model.RangeDefencePower);
		speed.text = DMUtility.UINumberFormatter(model.MoveSpeed);
		atkRnge.text = DMUtility.UINumberFormatter(model.MaxAttackRange);
		interval.text = DMUtility.UINumberFormatter(model.AttackSpeed, false, 2);
		requireResource.text = DMUtility.UINumberFormatter(model.Cost);

		// The cell is reused, so icons above the level are switched off again.
		for (int i = 0; i < levelIcons.Count; ++i)
		{
			levelIcons[i].SetActive(i < model.Level);
		}
		lvLight.spriteName = string.Format("bg-tech-thumb-light-lv{0}", model.Level);
	}

	public void OnThumbnailClick()
	{
		if (OnDetailCallback != null)
		{
			OnDetailCallback(model);
		}
	}
}
