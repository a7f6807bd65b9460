/*
 * Base class for ring menu items. Awake finds the child UIButtonEvent, routes its click and
 * long-tap events to the abstract OnMenuClick and OnMenuLongTap, and caches the button and
 * animation components next to it. Helpers let subclasses show a cost as digit sprites, put a
 * thumbnail into a two-texture sprite using its own material copy, tint it, and check a cost
 * against the player's battalion. OnClose destroys that material copy, so overrides should call
 * the base.
 */
using BattleModel;
using Daughters;
using UnityEngine;

namespace Battle.UI
{
	/// <summary>
	/// {コマンド/兵士/兵器}系のメニュー用ベースクラス
	/// </summary>
	public abstract class RingMenuItemBase : MonoBehaviour
	{
		protected static readonly Color halfAlpha = new Color(1, 1, 1, 0.5f);

		protected UIButtonAOE button;
		protected UIButtonAnimation buttonAnimation;
		protected UIButtonEvent buttonEvent;

		UIDoubleSprite doubleSprite;
		GameObject mGameObject;
		Transform mTransform;
		/// <summary>必要戦力表示用</summary>
		[SerializeField]
		private UISprite[] spriteBR = new UISprite[3];

		/// <summary>
		/// Both properties look up the component on first access and reuse it after that.
		/// </summary>
		protected GameObject CachedGameObject { get { return mGameObject ?? (mGameObject = gameObject); } }
		protected Transform CachedTransform { get { return mTransform ?? (mTransform = transform); } }

		public abstract void OnMenuClick();

		public abstract void OnMenuLongTap();

		public virtual void OnClose()
		{
			if (doubleSprite != null && doubleSprite.material)
			{
				Destroy(doubleSprite.material);
			}
		}

		protected virtual void Awake()
		{
			buttonEvent = GetComponentInChildren<UIButtonEvent>();
			if (buttonEvent != null)
			{
				button = buttonEvent.GetComponent<UIButtonAOE>();
				buttonAnimation = buttonEvent.GetComponent<UIButtonAnimation>();
				// ロングタップのレートを設定
				// * 1秒間クリックしたら発動させる(タップorクリックの修正)
				buttonEvent.longTapDelay = 1f;
				// * 発動処理は1回のみにする(0以下で複数回発動)
				buttonEvent.longTapInterval = float.PositiveInfinity;
				// Clearing first leaves only these two handlers, even if the prefab had others
				// wired.
				buttonEvent.onClick.Clear();
				buttonEvent.onLongTap.Clear();
				EventDelegate.Add(buttonEvent.onClick, OnMenuClick);
				EventDelegate.Add(buttonEvent.onLongTap, OnMenuLongTap);
			}
		}

		protected virtual void OnDestroy()
		{
		}

		/// <summary>
		/// メニュー上部の戦力表示の更新
		/// </summary>
		/// <param name="aCost">数.</param>
		protected void SetBattleResourceSprite(int aCost)
		{
			// Counts the digits first: 0 gives 1 and 245 gives 3. The sprites are then filled from
			// the right: with three slots and cost 45, slot 2 shows 5, slot 1 shows 4, and slot 0
			// is disabled.
			int num = aCost;
			int len = 1;

			while ((num /= 10) != 0)
			{
				len++;
			}
			
			num = aCost;
			for(int i = spriteBR.Length - 1; i >= 0; i--)
			{
				if( i < (spriteBR.Length - len) )
				{
					spriteBR[i].enabled = false;
					continue;
				}
				spriteBR[i].enabled = true;

				int value = num % 10;
				spriteBR[i].spriteName = string.Format("txt-num-{0}", value);

				num /= 10;
			}
		}

		/// <summary>
		/// 兵種サムネイルのセットをする関数
		/// </summary>
		/// <param name="atlasName">Atlas name.</param>
		/// <param name="spriteName">Sprite name.</param>
		/// <param name="setColor">Color.</param>
		protected void SetThumbnail(string atlasName, string spriteName, Color setColor)
		{
			// Each call creates a new material instance; OnClose destroys only the one currently
			// assigned.
			doubleSprite = CachedGameObject.GetComponentInChildren<UIDoubleSprite>();

			GameObject thumbnailBundle = ResourceManager.Get<GameObject>(
				atlasName, CategoryEnum.Default);
			var thumbnailAtlas = thumbnailBundle.GetComponent<UIAtlas>();
			Material thumb_mat = GetMaterial();
			thumb_mat.SetTexture("_TexB", thumbnailAtlas.texture);
			doubleSprite.material = thumb_mat;
			doubleSprite.atlasB = thumbnailAtlas;
			doubleSprite.spriteNameB = spriteName;

			ChangeColor(setColor);
		}

		protected Material GetMaterial()
		{
			return Instantiate(Resources.Load("Materials/ThumbnailDoubleSprite")) as Material;
		}

		/// <summary>
		/// The cost is rounded to the nearest integer before the check; Math.Round uses banker's
		/// rounding, so 2.5 becomes 2.
		/// </summary>
		protected bool CheckBR(double br)
		{
			BattleBattalionModel battalionModel = BattleBattalionModel.Get(DataModel.BattleCondition.MyArmy.GroupID);
			return battalionModel.HaveEnoughResources(RoundBR(br));
		}

		protected int RoundBR(double br)
		{
			return (int)System.Math.Round(br);
		}
		
		/// <summary>
		/// [COOL-1997] 必要戦力、各コントロールの色を合わせて変更
		/// [COOL-1998] 兵士、兵器、アビリティアイテム変更
		/// </summary>
		/// <param name="changeColor"></param>
		protected void ChangeColor(Color changeColor)
		{
			// Does nothing until SetThumbnail has found a UIDoubleSprite.
			if (doubleSprite != null)
			{
				doubleSprite.alpha = changeColor.a;
				doubleSprite.ChangeColor(changeColor);
			}
		}
	}
}
