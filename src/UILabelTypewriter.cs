using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Types the text of the label beside it one character at a time; onFinished runs once the whole
/// text shows. A new text put on the label starts the typing again.
/// </summary>
[RequireComponent(typeof(UILabel))]
public class UILabelTypewriter : MonoBehaviour
{
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    [SerializeField]
    private float charsPerSecond = 20f;

    private UILabel label;
    private string fullText;
    private string shownText;
    private float typed;

    private void Awake()
    {
        this.label = this.GetComponent<UILabel>();
    }

    private void Update()
    {
        string text = this.label.text ?? string.Empty;
        if (text != this.shownText)
        {
            this.fullText = text;
            this.typed = 0f;
        }
        if (this.fullText == null || this.shownText == this.fullText)
        {
            return;
        }

        this.typed += this.charsPerSecond * Time.deltaTime;
        int count = Mathf.Min(this.fullText.Length, (int)this.typed);
        this.shownText = this.fullText.Substring(0, count);
        this.label.text = this.shownText;
        if (count == this.fullText.Length)
        {
            EventDelegate.Execute(this.onFinished);
        }
    }
}
