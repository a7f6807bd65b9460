/*
 * Sets a list header's text and height: basicHeight, plus marginTop when a margin is asked for, so
 * 40 and 20 give 60.
 */
using UnityEngine;

public class SecretBoxProbabilityHeader : MonoBehaviour
{
    public void Setup(string text, bool isEnableMargin = false)
    {
        this.label.text = text;

        int height = this.basicHeight;
        if (isEnableMargin)
        {
            height += this.marginTop;
        }
        this.GetComponent<UIWidget>().height = height;
    }

    [SerializeField]
    private UILabel label;

    [SerializeField]
    private int basicHeight;

    [SerializeField]
    private int marginTop;
}
