/*
 * Shows a single shared menu that switches the AI mode of every allied hero on sortie at once.
 * Show spawns the menu if none exists, anchors it to the given object and fades it in. Each button
 * applies its mode and calls Hide, which fades out, unspawns the object and clears the shared
 * instance, so the next Show spawns again. A four-state machine keeps open and close fades from
 * overlapping.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Battle;

namespace Battle.UI
{
	public class BattleUIAllChangelAI : MonoBehaviour
	{
		/// <summary>
		/// OpenWait and CloseWait cover the fades, and Open and Close are set by the fade
		/// callbacks.
		/// </summary>
		private enum State
		{
			None = -1,
			OpenWait,
			Open,
			CloseWait,
			Close,
		}

		private State menuState = State.Close;
		private const float Duration = 0.1f;
		/// <summary>
		/// This holds the single live menu and is null when none is spawned or after a hide fade
		/// finishes.
		/// </summary>
		private static BattleUIAllChangelAI uiAllChangeAI;
		/// <summary>
		/// The current fade is destroyed and replaced on each Open or Close, so only one runs.
		/// </summary>
		private GoTween fadeAnim;
		private UIWidget widget;
		private GameObject cacheObject;
		[SerializeField] private UIButtonEvent AttackButton;
		[SerializeField] private UIButtonEvent DefenceButton;
		[SerializeField] private UIButtonEvent ScoutButton;
		[SerializeField] private UIButtonEvent OffButton;

		public static bool IsShow
		{
			get
			{
				if (uiAllChangeAI == null)
					return false;
				// The fade-in counts as shown, but the fade-out does not.
				return uiAllChangeAI.menuState == State.Open || uiAllChangeAI.menuState == State.OpenWait;
			}
		}

		/// <summary>
		/// Both the widget and the game object are looked up once and then cached.
		/// </summary>
		private UIWidget Widget { get { return widget ?? (widget = CacheObject.GetComponent<UIWidget>()); } }
		private GameObject CacheObject { get { return cacheObject ?? (cacheObject = gameObject); } }

		private void Awake()
		{
			// Existing handlers are cleared first so each button calls only the handler added
			// here.
			if (AttackButton.onClick != null)
			{
				AttackButton.onClick.Clear();
			}
			EventDelegate.Add(AttackButton.onClick, OnClickAttack);

			if (DefenceButton.onClick != null)
			{
				DefenceButton.onClick.Clear();
			}
			EventDelegate.Add(DefenceButton.onClick, OnClickDefense);

			if (ScoutButton.onClick != null)
			{
				ScoutButton.onClick.Clear();
			}
			EventDelegate.Add(ScoutButton.onClick, OnClickScout);

			if (OffButton.onClick != null)
			{
				OffButton.onClick.Clear();
			}
			EventDelegate.Add(OffButton.onClick, OnClickOff);
		}

		private void OnDestroy()
		{
			// Any fade still running is stopped when the menu is destroyed.
			if (fadeAnim != null)
			{
				fadeAnim.destroy();
			}
			fadeAnim = null;
		}

		/// <summary>
		/// Show the UI(All Change AI)
		/// </summary>
		/// <param name="anchorObject"></param>
		public static void Show(GameObject anchorObject)
		{
			// The menu is spawned only once, so a later Show while it exists only reopens it.
			if (uiAllChangeAI == null)
			{
				var tf = anchorObject.transform;

				var obj = BattleUIController.Instance.Spawn("Prefabs/SceneBattle/UI/BattleUIAllChangeAI", BattleUIController.BattleUILayer.MainUI, true);
				uiAllChangeAI = obj.GetComponent<BattleUIAllChangelAI>();

				List<NGUIToolsAOE.AnchorSetting> anchors = null;
				anchors = new List<NGUIToolsAOE.AnchorSetting>
				{
					new NGUIToolsAOE.AnchorSetting(tf, NGUIToolsAOE.AnchorSlot.Top, NGUIToolsAOE.AnchorValue.Center),
					new NGUIToolsAOE.AnchorSetting(tf, NGUIToolsAOE.AnchorSlot.Bottom, NGUIToolsAOE.AnchorValue.Center),
					new NGUIToolsAOE.AnchorSetting(tf, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Left),
					new NGUIToolsAOE.AnchorSetting(tf, NGUIToolsAOE.AnchorSlot.Left, NGUIToolsAOE.AnchorValue.Left)
				};

				NGUIToolsAOE.SetAnchors(uiAllChangeAI.Widget, anchors);
				NGUIToolsAOE.RemoveAnchor(uiAllChangeAI.Widget);
			}
			// Open does nothing unless the menu is fully closed, so a Show during the close fade
			// leaves it closing and the instance is then unspawned.
			uiAllChangeAI.Open();
		}

		/// <summary>
		/// Hide the UI(All Change AI)
		/// </summary>
		public static void Hide()
		{
			if (uiAllChangeAI == null)
			{
				return;
			}

			// Cleanup runs in the fade-out callback, so the object stays visible until the fade
			// ends.
			uiAllChangeAI.Close(() =>
			{
				// The object is unspawned only if the resource manager still lists it as in use.
				if (ResourceManager.IsContainsUsed(uiAllChangeAI.CacheObject))
				{
					ResourceManager.Unspawn(uiAllChangeAI.CacheObject);
				}
				uiAllChangeAI = null;
			});
		}

		/// <summary>
		/// Handle button click events(Attack / Defense / Scout / Off)
		/// </summary>
		private void OnClickAttack()
		{
			AllChangeAI(Hero.HeroAIGroupID.ATKMode);
			Hide();
		}
		private void OnClickDefense()
		{
			AllChangeAI(Hero.HeroAIGroupID.DEFMode);
			Hide();
		}
		private void OnClickScout()
		{
			AllChangeAI(Hero.HeroAIGroupID.SearchMode);
			Hide();
		}
		private void OnClickOff()
		{
			AllChangeAI(Hero.HeroAIGroupID.FreeMode);
			Hide();
		}

		/// <summary>
		/// Open UI
		/// </summary>
		private void Open()
		{
			if (menuState != State.Close)
			{
				return;
			}
			// The state is set before the fade starts so a second Open during the fade-in is
			// ignored.
			menuState = State.OpenWait;
			if (fadeAnim != null)
			{
				fadeAnim.destroy();
			}

			fadeAnim = UIAnimationUtil.FadeIn(Widget, Duration, 0f, GoEaseType.Linear, () => menuState = State.Open);

			if (RingMenuBase.Current != null)
			{
				RingMenuBase.Current.Close();
			}
		}

		/// <summary>
		/// Close UI
		/// </summary>
		/// <param name="callback"></param>
		private void Close(System.Action callback)
		{
			// A Close during the fade-in is accepted, and the fade-out replaces it.
			if (menuState == State.Close || menuState == State.CloseWait)
			{
				return;
			}
			menuState = State.CloseWait;
			if (fadeAnim != null)
			{
				fadeAnim.destroy();
			}

			fadeAnim = UIAnimationUtil.FadeOut(Widget, Duration, 0f, GoEaseType.Linear, () =>
			{
				if (callback != null)
				{
					// The callback runs before the state becomes Close, and in Hide it nulls the
					// shared instance.
					callback.Invoke();
				}
				menuState = State.Close;
			});
		}

		/// <summary>
		/// All Change AI
		/// </summary>
		/// <param name="aiType"></param>
		private void AllChangeAI(Hero.HeroAIGroupID aiType)
		{
			List<BattleModel.BattleHeroModel> heros = BattleModel.BattleHeroModel.HeroModels;
			for (int i = 0, imax = heros.Count; i < imax; ++i)
			{
				BattleModel.BattleHeroModel heroModel = heros[i];
				// Enemy heroes and heroes not on sortie are left unchanged, and sortied heroes
				// without a game object are skipped too.
				if (heroModel.IsEnemyGroup() || !heroModel.IsSortying()) continue;

				Hero hero = Hero.GetHeroGameObject(heroModel);
				if (hero != null)
				{
					hero.ChangeHeroAI(aiType);
				}
			}
		}
	}
}
