/*
 * Finds the first UICircularPlate in the scene on Awake and hooks each item it adds, so every
 * item's index change reaches an empty handler; spriteNames is only given a capacity from
 * MaxItemIndex.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestRotationPlate : MonoBehaviour
{
    private List<string> spriteNames;

    private void Awake()
    {
        UICircularPlate plate = Object.FindObjectOfType<UICircularPlate>();
        plate.OnItemAdded += OnItemAdded;
        spriteNames = new List<string>(plate.MaxItemIndex);
    }

    private void OnItemAdded(UICircularListItem item)
    {
        item.onIndexChanged += OnItemIndexChanged;
    }

    private void OnItemIndexChanged(UICircularListItem item, int old)
    {
    }
}
