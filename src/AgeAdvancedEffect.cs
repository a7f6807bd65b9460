/*
 * Plays the full-screen effect shown when the player's civilization advances an age, then hands
 * off to any auto-unlock dialogs when the player taps. Setup fills the title, description, icon,
 * background and effect rows, and collects the rows to fade in. PlayForward restarts the inspector
 * tweens and fades those rows in; when the last fade completes, the effect is marked finished and
 * the tap prompt appears. OnClick ignores taps until then, unspawns the object, may chain the
 * garrison and building unlock dialogs, and finally raises HandleUnspawn once. The static Instance
 * holds the single live effect.
 */
using DataModel;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AgeAdvancedEffect : MonoBehaviour
{
	private const string AgeSpriteName = "txt-advance-num00{0}";

	private const string AgeEffectSpriteName = "txt-advance-num00{0}-light";

	private const string TitleFormatKey = "AGE_EVOLVE_TITLE";

	private const string DescriptionFormatKey = "AGE_EVOLVE_TEXT";

	private const int LergeIconSize = 1;

	/// <summary>
	/// Only one effect may be live: Setup throws while this is set, and both OnClick and OnDestroy
	/// clear it.
	/// </summary>
	public static AgeAdvancedEffect Instance;

	[SerializeField]
	private UITextureBackground background;

	[SerializeField]
	private UISprite icon;

	[SerializeField]
	private UILabel titleLabel;

	[SerializeField]
	private UILabel description;

	[SerializeField]
	private UITable meritTable;

	[SerializeField]
	private CivilizationEffectCtrl[] effectCtrls;

	[SerializeField]
	private UILabel technologyLabel;

	[SerializeField]
	private UILabel tapText;

	[SerializeField]
	private List<TweenAlpha> tweenAlphas;

	[SerializeField]
	private List<TweenScale> tweenScales;

	[SerializeField]
	private List<TweenRotation> tweenRotations;

	[SerializeField]
	private List<TweenColor> tweenColors;

	private ICivilization civilization;

	/// <summary>
	/// Set by OnTweenAlphaFinished; OnClick ignores taps until it is true.
	/// </summary>
	private bool effectFinished;

	/// <summary>
	/// True only when the new age is the player's maximum age, that maximum is above 1, and exactly
	/// one civilization has reached it; OnClick then shows the unlock dialogs.
	/// </summary>
	private bool showTechnologyUnlock;

	/// <summary>
	/// Widgets faded in by PlayForward; SetMeritTexts fills the list and OnTweenAlphaFinished
	/// empties it.
	/// </summary>
	private IList<UIWidget> goAnimTarget = new List<UIWidget>();

	private IList<AbstractGoTween> goTweens;

	/// <summary>
	/// Raised after the effect and any unlock dialogs close, then set to null so the same handlers
	/// are not called a second time.
	/// </summary>
	public event System.Action HandleUnspawn;

	public void Setup()
	{
		if (Instance != null)
		{
			throw new UnityException("Already exist AgeAdvancedEffect.");
		}
		Instance = this;
		this.civilization = Model.Instance.D.City.PlayerCivilization.CurrentCivilization;
		this.showTechnologyUnlock = false;
		int maxAge = Model.Instance.D.City.PlayerCivilization.MaxAge;
		// A maximum age of 1 or less never triggers the unlock dialogs; otherwise the loop counts
		// the civilizations already at the maximum.
		if (maxAge > 1 && this.civilization.Age == maxAge)
		{
			int atMaxAge = 0;
			using (IEnumerator<ICivilization> enumerator = Model.Instance.D.City.PlayerCivilization.GetPlayerCivilizationList(CivilizationSortType.NO_SORT).GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					ICivilization current = enumerator.Current;
					if (current.Age == maxAge)
					{
						atMaxAge++;
					}
				}
			}
			// Example: maxAge 3 and two civilizations at age 3 gives atMaxAge 2, so no unlock dialogs
			// appear.
			this.showTechnologyUnlock |= (atMaxAge == 1);
		}
		// The title is the localized title text, a space, then the age as a Roman numeral from
		// DMUtility.
		this.titleLabel.text = DMUtility.GetDicMappedString("AGE_EVOLVE_TITLE") + " " + DMUtility.AgeToRomanNum(this.civilization.Age);
		string dicMappedString = DMUtility.GetDicMappedString("AGE_EVOLVE_TEXT");
		string text = string.Format(dicMappedString, DMUtility.AgeToRomanNum(this.civilization.Age));
		this.description.text = text;
		// Must run before PlayForward, because it fills goAnimTarget with the rows to fade in.
		this.SetMeritTexts(this.civilization);
		string spriteName = DMUtility.CivilizationToIconName(this.civilization.CivilizationID, 1);
		this.icon.spriteName = spriteName;
		this.background.mainTexture = LoadBackgroundHelper.Get(this.civilization, Daughters.CategoryEnum.Home);
		this.background.Compute();
		// The tap prompt stays hidden until OnTweenAlphaFinished.
		this.tapText.gameObject.SetActive(false);
		this.effectFinished = false;
		this.PlayForward();
	}

	public void OnClick()
	{
		if (!this.effectFinished)
		{
			return;
		}
		// Instance is cleared before the unlock dialogs open, so a new effect can be set up while
		// they are on screen.
		AgeAdvancedEffect.Instance = null;
		ResourceManager.Unspawn(base.gameObject);
		if (!this.showTechnologyUnlock)
		{
			if (this.HandleUnspawn != null)
			{
				this.HandleUnspawn();
				this.HandleUnspawn = null;
			}
			return;
		}
		// Shows the garrison dialog first, then the building dialog, then raises HandleUnspawn.
		// Each step runs when the previous dialog's callback fires, or at once if that step has
		// nothing to show.
		this.ShowGarrionLevelUnlockDialog(delegate
		{
			this.ShowBuildingLevelUnlockDialog(delegate
			{
				if (this.HandleUnspawn != null)
				{
					this.HandleUnspawn();
					this.HandleUnspawn = null;
				}
			});
		});
	}

	private void ShowGarrionLevelUnlockDialog(System.Action callback)
	{
		// Looks up the garrison-level technology unlocked automatically at the new age; null means
		// no dialog, and the callback runs straight away.
		ITechnology autoUnlockGarrisonLevelTechnology = Model.Instance.D.City.TechnologyTree.GetAutoUnlockGarrisonLevelTechnology(this.civilization.Age);
		if (autoUnlockGarrisonLevelTechnology != null)
		{
			TechnologyAutoUnlockSingleResultDialog.ShowAgeUnlockDialog(autoUnlockGarrisonLevelTechnology, Daughters.CategoryEnum.Civilization, delegate
			{
				if (callback != null)
				{
					callback();
				}
			});
			return;
		}
		if (callback != null)
		{
			callback();
		}
	}

	private void ShowBuildingLevelUnlockDialog(System.Action callback)
	{
		List<ITechnology> autoUnlockBuildingLevelLimitTechnologies = Model.Instance.D.City.TechnologyTree.GetAutoUnlockBuildingLevelLimitTechnologies(this.civilization.Age);
		// A null or empty list skips the dialog and calls the callback directly.
		if (autoUnlockBuildingLevelLimitTechnologies != null && autoUnlockBuildingLevelLimitTechnologies.Count > 0)
		{
			TechnologyAutoUnlockResultDialog.Show(autoUnlockBuildingLevelLimitTechnologies, delegate
			{
				if (callback != null)
				{
					callback();
				}
			});
			return;
		}
		if (callback != null)
		{
			callback();
		}
	}

	private void PlayForward()
	{
		using (List<TweenColor>.Enumerator enumerator = this.tweenColors.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				TweenColor current = enumerator.Current;
				current.ResetToBeginning();
				current.PlayForward();
			}
		}
		using (List<TweenScale>.Enumerator enumerator2 = this.tweenScales.GetEnumerator())
		{
			while (enumerator2.MoveNext())
			{
				TweenScale current2 = enumerator2.Current;
				current2.ResetToBeginning();
				current2.PlayForward();
			}
		}
		using (List<TweenAlpha>.Enumerator enumerator3 = this.tweenAlphas.GetEnumerator())
		{
			while (enumerator3.MoveNext())
			{
				TweenAlpha current3 = enumerator3.Current;
				current3.ResetToBeginning();
				// Each faded widget starts fully transparent; the colour, scale and rotation
				// tweens are only reset.
				current3.GetComponent<UIWidget>().alpha = 0f;
				current3.PlayForward();
			}
		}
		using (List<TweenRotation>.Enumerator enumerator4 = this.tweenRotations.GetEnumerator())
		{
			while (enumerator4.MoveNext())
			{
				TweenRotation current4 = enumerator4.Current;
				current4.ResetToBeginning();
				current4.PlayForward();
			}
		}
		int i = 0;
		int count = this.goAnimTarget.Count;
		// If goAnimTarget is empty there is nothing to fade in, so the effect finishes at once.
		if (count == 0)
		{
			this.OnTweenAlphaFinished();
		}
		while (i < count)
		{
			// Only the last target's fade carries OnTweenAlphaFinished, so the effect counts as
			// finished when that fade ends; all fades use the same timing arguments. Example:
			// three targets give two fades without a callback and one with it.
			if (i == count - 1)
			{
				this.SetAnimation(UIAnimationUtil.AlphaFromTo(this.goAnimTarget[i], 0f, 1f, 0.5f, 5.5f, GoEaseType.Linear, new System.Action(this.OnTweenAlphaFinished)));
			}
			else
			{
				this.SetAnimation(UIAnimationUtil.AlphaFromTo(this.goAnimTarget[i], 0f, 1f, 0.5f, 5.5f, GoEaseType.Linear, null));
			}
			i++;
		}
	}

	private void OnTweenAlphaFinished()
	{
		this.effectFinished = true;
		this.tapText.gameObject.SetActive(true);
		// Completes and destroys the stored fades, then empties the target list.
		this.ClearAnimation();
		this.goAnimTarget.Clear();
	}

	private void SetMeritTexts(ICivilization civilization)
	{
		// Each row compares the previous age's effect with the new age's: row i shows effects[i]
		// against effects2[i], so effects2 needs at least as many entries as effects. Example: two
		// previous effects and three controls show rows 0 and 1, hide row 2, and add two widgets
		// to goAnimTarget.
		IList<ICivilizationEffect> effects = civilization.GetEffects(civilization.Age - 1);
		IList<ICivilizationEffect> effects2 = civilization.GetEffects(civilization.Age);
		for (int i = 0; i < this.effectCtrls.Length; i++)
		{
			CivilizationEffectCtrl civilizationEffectCtrl = this.effectCtrls[i];
			if (effects.Count <= i)
			{
				civilizationEffectCtrl.gameObject.SetActive(false);
			}
			else
			{
				civilizationEffectCtrl.Setup(effects[i], effects2[i]);
				civilizationEffectCtrl.gameObject.SetActive(true);
				this.goAnimTarget.Add(civilizationEffectCtrl.Widget);
			}
		}
		// Asks the table to lay out its rows again now that some may be hidden.
		this.meritTable.repositionNow = true;
		// The technology notice joins the fade only when this age brings new technology. It is
		// then the last target, so its fade carries the finish callback.
		if (civilization.HasNewTechnologyByAdvancingAge(civilization.Age))
		{
			this.technologyLabel.gameObject.SetActive(true);
			this.goAnimTarget.Add(this.technologyLabel);
		}
		else
		{
			this.technologyLabel.gameObject.SetActive(false);
		}
	}

	private void OnDestroy()
	{
		AgeAdvancedEffect.Instance = null;
	}

	/// <summary>
	/// Ignores null tweens; the list is created on first use.
	/// </summary>
	private void SetAnimation(AbstractGoTween tween)
	{
		if (tween == null)
		{
			return;
		}
		if (this.goTweens == null)
		{
			this.goTweens = new List<AbstractGoTween>();
		}
		this.goTweens.Add(tween);
	}

	/// <summary>
	/// Does nothing when no tweens were stored; otherwise completes, then destroys, each tween and
	/// empties the list.
	/// </summary>
	private void ClearAnimation()
	{
		if (this.goTweens == null || this.goTweens.Count == 0)
		{
			return;
		}
		int i = 0;
		int count = this.goTweens.Count;
		while (i < count)
		{
			this.goTweens[i].complete();
			if (this.goTweens[i] != null)
			{
				this.goTweens[i].destroy();
			}
			i++;
		}
		this.goTweens.Clear();
	}
}
