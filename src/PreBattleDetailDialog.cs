/*
 * Fills the map detail dialog in one call to SetDialogData. That call stores the close action,
 * writes the labels, shows one reward slot for each reward given and places the two base markers.
 * OnClickClose later runs the stored action at most once.
 */
using System;
using System.Collections.Generic;
using Sisters;
using UnityEngine;

/// <summary>
/// The map detail dialog of the battle preparation screen: the map's description, the rewards
/// of the battle and where the two bases stand on the map.
/// </summary>
public class PreBattleDetailDialog : MonoBehaviour
{
    /// <summary>One reward row: what is won, its icon and how much.</summary>
    public class Reward
    {
        public Reward(GameElementType type, string spriteName, int amount)
        {
            Type = type;
            SpriteName = spriteName;
            Amount = amount;
        }

        public GameElementType Type { get; private set; }

        public string SpriteName { get; private set; }

        public int Amount { get; private set; }
    }

    [SerializeField] private UILabel descriptionLabel;
    [SerializeField] private UILabel rewardTitleLabel;
    [SerializeField] private UISprite[] rewardIcons;
    [SerializeField] private UILabel[] rewardLabels;
    [SerializeField] private Transform playerBaseMarker;
    [SerializeField] private Transform enemyBaseMarker;
    /// <summary>Map units per marker unit on the dialog's map.</summary>
    [SerializeField] private float mapScale = 1f;

    private Action closeCallback;

    public void SetDialogData(string description, IList<Reward> rewards, string rewardTitleKey, int mapData,
        Vector3 playerBasePosition, Vector3 enemyBasePosition, Action onClose)
    {
        closeCallback = onClose;
        if (descriptionLabel != null)
        {
            descriptionLabel.text = description;
        }
        if (rewardTitleLabel != null)
        {
            rewardTitleLabel.text = DMUtility.GetDicMappedString(rewardTitleKey);
        }
        // A null reward list counts as empty, so every slot is hidden.
        int count = rewards == null ? 0 : rewards.Count;
        // Slots beyond the rewards are hidden, and rewards beyond the labels are not shown. For
        // example, with 3 labels and 2 rewards, slots 0 and 1 show amounts and slot 2 is hidden.
        // Labels past the end of a shorter icon array get no icon.
        for (int i = 0; rewardLabels != null && i < rewardLabels.Length; i++)
        {
            bool has = i < count;
            rewardLabels[i].gameObject.SetActive(has);
            if (has)
            {
                rewardLabels[i].text = rewards[i].Amount.ToString();
            }
            if (rewardIcons != null && i < rewardIcons.Length)
            {
                rewardIcons[i].gameObject.SetActive(has);
                if (has)
                {
                    rewardIcons[i].spriteName = rewards[i].SpriteName;
                }
            }
        }
        PlaceMarker(playerBaseMarker, playerBasePosition);
        PlaceMarker(enemyBaseMarker, enemyBasePosition);
    }

    public void OnClickClose()
    {
        // The action is cleared before it runs, so a second click, or one made from inside the
        // action, calls nothing.
        var callback = closeCallback;
        closeCallback = null;
        if (callback != null)
        {
            callback();
        }
    }

    private void PlaceMarker(Transform marker, Vector3 position)
    {
        if (marker == null)
        {
            return;
        }
        // A zero scale falls back to 1 so nothing is divided by zero. For example, with mapScale 2
        // the position (10, 0, 6) puts the marker at (5, 3, 0): the map's x and z become the
        // marker's x and y.
        float rate = mapScale != 0f ? 1f / mapScale : 1f;
        marker.localPosition = new Vector3(position.x * rate, position.z * rate, 0f);
    }
}
