/*
 * Shows the selected hero's name and its buff icons in an anchored panel that is hidden by setting
 * alpha to 0, not by deactivating it. Initialize anchors the panel and hides it once. Show stores
 * the hero and fills the label and icons, and Hide clears them. While the battle controller
 * reports Battle status, Update rebuilds the icons about every RefreshTime seconds from the shared
 * heroInfo; SetBuffIcons reads that field and resets the timer.
 */
using DataModel;
using System.Collections.Generic;
using UnityEngine;
using BattleModel;



namespace Battle.UI
{
	/*
	 *
	 * 戦闘画面での敵味方の名前、エフェクトを表示するウインドウ.
	 * 
	 */
	public class BattleUINameWindow : MonoBehaviour
	{
		private const float RefreshTime = 0.5f;



		[SerializeField] private UIWidget	window;

		[SerializeField] private UILabel	lName;

		[SerializeField] private UISprite[]	spEffectSkills;

		[SerializeField] private UISmartGrid gridEffectIcon;

		private BattleHeroModel	heroInfo;

		private float time = 0;
	
			/// <summary>ウインドウを初期化します.</summary>
		public void Initialize( Transform anchorRoot )
		{
			// Left and right sit 226 units either side of the root's center, giving a band 452
			// wide; bottom is 16 and top is 56 above the root's bottom, so the window is 40 high.
			var horizontalSettings = new List<NGUIToolsAOE.AnchorSetting>
				{
					new NGUIToolsAOE.AnchorSetting( anchorRoot, NGUIToolsAOE.AnchorSlot.Left, NGUIToolsAOE.AnchorValue.Center, -226 ),
					new NGUIToolsAOE.AnchorSetting( anchorRoot, NGUIToolsAOE.AnchorSlot.Right, NGUIToolsAOE.AnchorValue.Center,  226 ),
					new NGUIToolsAOE.AnchorSetting( anchorRoot, NGUIToolsAOE.AnchorSlot.Bottom, NGUIToolsAOE.AnchorValue.Bottom,  16 ),
					new NGUIToolsAOE.AnchorSetting( anchorRoot, NGUIToolsAOE.AnchorSlot.Top, NGUIToolsAOE.AnchorValue.Bottom, 56 ),
				};
			NGUIToolsAOE.SetAnchors( window, horizontalSettings );
			
			if( window.depth != 50 )
				NGUIToolsAOE.SetWidgetDepthsTo( window.cachedTransform, 50 );

			window.alpha = 0f;
		}

		private void Update()
		{
			if( heroInfo == null || BattleCtrl.Instance == null || BattleCtrl.Instance.CurrentStatus != BattleCtrl.Status.Battle )
				return;

			// Time only grows on frames without a refresh; once it passes 0.5, SetBuffIcons runs
			// and sets it back to 0.
			if( time > RefreshTime )
				SetBuffIcons();
			else
				time += Time.deltaTime;
		}

			/// <summary>ウインドウを開きます.</summary>
		public void Show( BattleBasicModel info )
		{
			// A model that is not a BattleHeroModel leaves heroInfo null, so the name still shows
			// but the icons stay hidden and Update does nothing.
			heroInfo = info as BattleHeroModel;

			for( int i=0,max=spEffectSkills.Length; i<max; i++ )
				spEffectSkills[i].cachedGameObject.SetActive( false );

			lName.text = info.ModelName;

			SetBuffIcons();
			
			window.alpha = 1.0f;
		}

		/// <summary>ウインドウを閉じます.</summary>
		public void Hide()
		{
			heroInfo = null;

			lName.text = string.Empty;
			
			window.alpha = 0f;
		}

		private void SetBuffIcons() 
		{
			if( heroInfo == null )
				return;

			IList<Buff> buffs = heroInfo.GetBuff();

			HashSet<string> uniqueList = new HashSet<string>();
			// Walking backwards keeps the last buff for each UserModelKey and removes the earlier
			// ones from the returned list: keys A, B, A become B, A.
			for( int i = buffs.Count - 1; i >= 0; i-- )
			{
				if( uniqueList.Add( buffs[ i ].UserModelKey ) )
					continue;

				buffs.RemoveAt( i );
			}

			// Buffs beyond the sprite count are not shown, and unused slots are hidden before the
			// grid lays out the active ones.
			for( int i = 0, max = spEffectSkills.Length; i < max; i++ )
			{
				if( buffs.Count > i )
				{
					spEffectSkills[ i ].spriteName = buffs[ i ].GraphicName;
					spEffectSkills[ i ].cachedGameObject.SetActive( true );
				}
				else
					spEffectSkills[ i ].cachedGameObject.SetActive( false );
			}

			gridEffectIcon.Reposition();

			time = 0;
		}
	}
}
