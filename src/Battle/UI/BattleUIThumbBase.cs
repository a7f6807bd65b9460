/*
 * Keeps one thumbnail per model key in a shared static dictionary. A subclass spawns a thumb and
 * calls Init, which registers it and sets its layer, type icon and display mode before adding it
 * to the avoidance system; Close removes the entry and Release destroys the object. Static helpers
 * pause, resume or re-place every registered thumb, and Initialize and Dispose reset the shared
 * state between battles. Anti markers hang on one source model at a time, and thumbs opened later
 * pick the marker up through AddShowAnti.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BattleModel;
using UnityEngine;

namespace Battle.UI
{
    /// <summary>
    /// The icon that follows a unit on the battle screen: its picture, type icon, effects and
    /// anti markers. One thumbnail is kept per model key; the subclasses open and close them.
    /// </summary>
    public abstract class BattleUIThumbBase : MonoBehaviour
    {
        /// <summary>
        /// None deactivates the whole object. BarOnly keeps the object but hides the picture and
        /// type icon. Normal shows both, and Extended also shows extendedRoot.
        /// </summary>
        public enum DisplayMode
        {
            None,
            BarOnly,
            Normal,
            Extended,
        }

        /// <summary>
        /// The member's name is formatted into EffectPathFormat; Dead, for example, gives
        /// ".../RingMenu/ThumbEffectDead".
        /// </summary>
        public enum EffectType
        {
            Dead,
            Invincibility,
            PositiveSkill,
            NegativeSkill,
            Healing,
        }

        private const string EffectPathFormat = "Prefabs/SceneBattle/UI/RingMenu/ThumbEffect{0}";
        private const string DoubleSpriteMatPath = "Materials/DoubleSprite";

        /// <summary>
        /// Keyed by ModelKey. Init overwrites any entry already held under the same key.
        /// </summary>
        protected static Dictionary<string, BattleUIThumbBase> thumbnailDict = new Dictionary<string, BattleUIThumbBase>();

        // The model whose thumbnail shows the anti markers on the other group's thumbnails.
        private static BattleBasicModel antiSource;

        private static Material doubleSpriteMat;

        /// <summary>
        /// Loaded once and shared by every thumb that does not override GetMaterial. If the
        /// resource is missing, a material is built from the shader instead.
        /// </summary>
        protected static Material DoubleSpriteMat
        {
            get
            {
                if (doubleSpriteMat == null)
                {
                    doubleSpriteMat = Resources.Load<Material>(DoubleSpriteMatPath) ?? new Material(Shader.Find("Unlit/Transparent Colored"));
                }
                return doubleSpriteMat;
            }
        }

        [SerializeField]
        protected UIWidget widget;

        [SerializeField]
        protected UISprite thumbnail;

        [SerializeField]
        protected UISprite typeIcon;

        [SerializeField]
        protected GameObject antiMarker;

        [SerializeField]
        protected GameObject extendedRoot;

        /// <summary>
        /// Set by CurrentDisplayMode; true only for Normal and Extended.
        /// </summary>
        public bool isShowThumb;

        protected GameObject anchorObject;
        protected BattleBasicModel battleModel;
        protected Dictionary<EffectType, EffectBase> effectDict = new Dictionary<EffectType, EffectBase>();

        private ThumbAvoidanceAgent avoidanceAgent;
        private DisplayMode currentDisplayMode = DisplayMode.Normal;
        private Transform cachedTransform;
        private BattleUIController.BattleUILayer panelLayer = BattleUIController.BattleUILayer.Thumbnail;

        public UIWidget Widget
        {
            get { return widget; }
        }

        public Transform CachedTransform
        {
            get
            {
                if (cachedTransform == null)
                {
                    cachedTransform = transform;
                }
                return cachedTransform;
            }
        }

        public BattleUIController.BattleUILayer PanelLayer
        {
            get { return panelLayer; }
            protected set { panelLayer = value; }
        }

        public DisplayMode CurrentDisplayMode
        {
            get { return currentDisplayMode; }
            set
            {
                // The child objects are set before the whole object is switched, so their states
                // stay in place when a mode other than None activates it again.
                currentDisplayMode = value;
                isShowThumb = value == DisplayMode.Normal || value == DisplayMode.Extended;
                if (thumbnail != null)
                {
                    thumbnail.gameObject.SetActive(isShowThumb);
                }
                if (typeIcon != null)
                {
                    typeIcon.gameObject.SetActive(isShowThumb);
                }
                if (extendedRoot != null)
                {
                    extendedRoot.SetActive(value == DisplayMode.Extended);
                }
                gameObject.SetActive(value != DisplayMode.None);
            }
        }

        //=================================
        // static
        //=================================
        public static void Initialize()
        {
            // Starts a new, empty dictionary with no anti source and resets the avoidance system.
            thumbnailDict = new Dictionary<string, BattleUIThumbBase>();
            antiSource = null;
            BattleUIThumbAvoidance.Initialize();
        }

        public static void Dispose()
        {
            // A copy of the values is walked and null entries are skipped; destroyed Unity objects
            // compare equal to null. Release does not remove entries, so the dictionary is emptied
            // afterwards.
            foreach (var thumb in new List<BattleUIThumbBase>(thumbnailDict.Values))
            {
                if (thumb != null)
                {
                    thumb.Release();
                }
            }
            thumbnailDict.Clear();
            antiSource = null;
            BattleUIThumbAvoidance.Dispose();
        }

        public static void PauseAll()
        {
            foreach (var thumb in thumbnailDict.Values)
            {
                // Disabling the component stops its per-frame Unity callbacks; the object stays
                // visible.
                thumb.enabled = false;
            }
        }

        public static void ResumeAll()
        {
            foreach (var thumb in thumbnailDict.Values)
            {
                thumb.enabled = true;
            }
        }

        public static void AdjustAllThumbPosition()
        {
            foreach (var thumb in thumbnailDict.Values)
            {
                thumb.ResetAnchors();
            }
        }

        public static void Close(BattleBasicModel model)
        {
            BattleUIThumbBase thumb;
            if (!thumbnailDict.TryGetValue(model.ModelKey, out thumb))
            {
                return;
            }
            thumbnailDict.Remove(model.ModelKey);
            // Once the anti source is cleared, thumbs that call AddShowAnti later show no marker.
            if (antiSource == model)
            {
                antiSource = null;
            }
            thumb.Release();
        }

        //=================================
        // method
        //=================================
        protected virtual void Init(BattleBasicModel model)
        {
            // battleModel must be set before SetTypeIcon, because subclasses read it there. Player
            // thumbs start in Normal and others in BarOnly. Without an avoidance instance no agent
            // is made, and ResetAnchors then does nothing.
            battleModel = model;
            thumbnailDict[model.ModelKey] = this;
            BattleUIController.Instance.ChangeLayer(CachedTransform, PanelLayer);
            SetTypeIcon();
            CurrentDisplayMode = model.IsPlayerGroup() ? DisplayMode.Normal : DisplayMode.BarOnly;
            SetAnti(false);
            if (BattleUIThumbAvoidance.Instance != null)
            {
                avoidanceAgent = BattleUIThumbAvoidance.Instance.Add(this, model);
            }
        }

        protected abstract void SetTypeIcon();

        protected virtual Material GetMaterial()
        {
            return DoubleSpriteMat;
        }

        /// <summary>
        /// Sets the picture: the sprite of the atlas that the bundle holds.
        /// </summary>
        protected void SetThumbnail(string bundleName, string spriteName)
        {
            // The sprite name and material are set even when no atlas is found; in that case the
            // thumbnail keeps its current atlas.
            if (thumbnail == null)
            {
                return;
            }
            var atlasObject = ResourceManager.Get<GameObject>(bundleName);
            if (atlasObject != null && atlasObject.GetComponent<UIAtlas>() != null)
            {
                thumbnail.atlas = atlasObject.GetComponent<UIAtlas>();
            }
            thumbnail.spriteName = spriteName;
            thumbnail.material = GetMaterial();
        }

        /// <summary>
        /// Places the thumbnail again, as the avoidance agent computes it.
        /// </summary>
        protected void ResetAnchors()
        {
            if (avoidanceAgent != null)
            {
                avoidanceAgent.Fetch();
            }
        }

        /// <summary>
        /// Plays an effect of the given type over the icon; one runs per type at a time.
        /// </summary>
        protected void ShowEffect(EffectType type)
        {
            // Entries are only removed in OnDestroy, so each type plays at most once in a thumb's
            // life.
            if (effectDict.ContainsKey(type))
            {
                return;
            }
            var effect = new EffectBase(string.Format(EffectPathFormat, type), Daughters.CategoryEnum.Battle);
            effect.Spawn(CachedTransform);
            effect.Play();
            effectDict.Add(type, effect);
        }

        /// <summary>
        /// Waits for the dead effect to end, then calls onEnd.
        /// </summary>
        protected IEnumerator OnDead(Action onEnd)
        {
            EffectBase effect;
            // Waits for the dead effect's own duration; if no dead effect was shown,
            // EffectBase.DefaultDuration is used.
            float duration = effectDict.TryGetValue(EffectType.Dead, out effect) ? effect.Duration : EffectBase.DefaultDuration;
            yield return new WaitForSeconds(duration);
            if (onEnd != null)
            {
                onEnd();
            }
        }

        /// <summary>
        /// Shows the anti markers on the thumbnails of the other group.
        /// </summary>
        public void ShowAnti()
        {
            // Every thumb whose group differs from this one shows a marker, and all of this
            // group's thumbs hide theirs. For example, a tap on a group-1 unit marks every group-2
            // thumb.
            antiSource = battleModel;
            foreach (var thumb in thumbnailDict.Values)
            {
                thumb.SetAnti(thumb.battleModel.GroupId != battleModel.GroupId);
            }
        }

        /// <summary>
        /// Hides the anti markers that the given model's thumbnail shows.
        /// </summary>
        public void HideAnti(BattleBasicModel model)
        {
            // Only the current source can hide the markers. If A showed them and then B did,
            // HideAnti(A) does nothing.
            if (antiSource != model)
            {
                return;
            }
            antiSource = null;
            foreach (var thumb in thumbnailDict.Values)
            {
                thumb.SetAnti(false);
            }
        }

        /// <summary>
        /// A thumbnail opened while another group's thumbnail shows anti markers shows one too.
        /// </summary>
        public void AddShowAnti()
        {
            SetAnti(antiSource != null && battleModel != null && antiSource.GroupId != battleModel.GroupId);
        }

        private void SetAnti(bool show)
        {
            if (antiMarker != null)
            {
                antiMarker.SetActive(show);
            }
        }

        /// <summary>
        /// Release calls this directly, and Unity calls it again when the object is destroyed; by
        /// then effectDict is already empty.
        /// </summary>
        public void OnDestroy()
        {
            foreach (var effect in effectDict.Values)
            {
                effect.Dispose();
            }
            effectDict.Clear();
            if (BattleUIThumbAvoidance.Instance != null)
            {
                BattleUIThumbAvoidance.Instance.Remove(this);
            }
            avoidanceAgent = null;
        }

        /// <summary>
        /// Does not touch thumbnailDict; Close removes the entry first, and Dispose clears the
        /// dictionary after releasing.
        /// </summary>
        private void Release()
        {
            OnDestroy();
            battleModel = null;
            anchorObject = null;
            if (gameObject != null)
            {
                Destroy(gameObject);
            }
        }
    }
}
