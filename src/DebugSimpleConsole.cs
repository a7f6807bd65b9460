/*
 * Keeps a short rolling buffer of text lines and renders it into a UILabel, optionally with line
 * numbers. Write appends a line and redraws. Each time the oldest line is dropped, lineCounter
 * goes up, because it is the number shown on the first visible line; numbering therefore keeps
 * counting as lines scroll off. Awake must create buff before Write is called.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class DebugSimpleConsole : MonoBehaviour {
	[SerializeField] private UILabel textBoxLabel;
    private List<string> buff = null;
	private int lineCounter;

    [SerializeField] private int numLines = 5;
    [SerializeField] private bool prependLineNumber = true;

    private void Awake() {
        buff = new List<string>(numLines);
		AppendLines(buff, "info shows up here".Split('\n'), numLines);
		lineCounter = 1;
	}

	private void Start() {
		ReDraw();
	}

	private void AppendLines(List<string> lst, IList<string> src, int num) {
		int length = src.Count;
		int start = length - num;
		if (start<0) start=0;
		for (int i=start; i<length; ++i) {
			lst.Add(src[i]);
		}
	}

	public void Write(string line) {
		// A line is removed only when the list already holds more than numLines, so with numLines
		// 5 the list settles at six lines.
		if (numLines < buff.Count) {
			buff.RemoveAt(0);
			++lineCounter;
		}
		buff.Add(line);
		ReDraw();
	}

	public void Clear() {
        if (buff == null) {
            buff = new List<string>(numLines);
        } else {
		    buff.Clear();
        }
		ReDraw();
	}

	private void ReDraw() {
		StringBuilder sb = new StringBuilder();
		for (int i=0, cnt=buff.Count; i<cnt; ++i) {
			if (i!=0) sb.Append('\n');
			if (prependLineNumber) {
				sb.Append(string.Format("{0}: ", lineCounter+i));
			}
			sb.Append(buff[i]);
		}
		textBoxLabel.text = sb.ToString();
	}
}
