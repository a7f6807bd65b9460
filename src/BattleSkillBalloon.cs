/*
 * Balloon that shows a hero's skill name and short description and, while open, follows a parent
 * transform at a fixed offset.
 */
using UnityEngine;
using Battle;

public class BattleSkillBalloon : BalloonBase
{
	private DataModel.Skill skill;
	private BattleModel.BattleHeroParameterModel param;
	private Transform parentNode;
	private Vector3? diffPos;
	[SerializeField] private UILabel	skillNameLabel;
	[SerializeField] private UILabel	descriptionLabel;

	public void Setup(BattleModel.BattleHeroModel heroModel, Transform parentNode, Vector3 offset)
	{
		// The skill comes from the hero's battalion active army, at the hero's Index.
		skill = BattleModel.BattleBattalionModel.Get(heroModel.GroupId).activeArmy[heroModel.Index].skill;
		param = heroModel.ParameterModel as BattleModel.BattleHeroParameterModel;
		this.parentNode = parentNode;
		this.diffPos = offset;

		skillNameLabel.text = skill.Name;
		descriptionLabel.text = skill.ShortDescription;
	}

	protected override void OnClosed ()
	{
		base.OnClosed();
		// Clearing the offset stops Update from moving the balloon until Setup sets it again.
		diffPos = null;
	}

	protected override void Update ()
	{
		base.Update();
		if (isClosed || isAnimation || !diffPos.HasValue)
			return;

		// Each frame the balloon snaps to the parent's world position, then the offset is added in
		// local space.
		AnimRoot.cachedTransform.position = parentNode.position;
		AnimRoot.cachedTransform.localPosition += diffPos.Value;
	}
}
