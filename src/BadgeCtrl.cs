/*
 * Shows a count on a label, hiding the whole badge object when the count is zero or below. Both
 * setters refresh the display even when the stored value does not change, and negative counts are
 * ignored.
 */
using UnityEngine;

public class BadgeCtrl : MonoBehaviour {

	private int value;
	[SerializeField]
	private int maxValue;
	[SerializeField]
	private UILabel label;

	public UILabel Label {
		get {
			return label;
		}
		set {
			if ( label != value ) {
				label = value;
			}
		}
	}

	public int MaxValue {
		get {
			return maxValue;
		}
		set {
			if (value != maxValue) {
				maxValue = value;
			}
			UpdateValue();
		}
	}

	public int Value {
		get {
			return value;
		}
		set {
			if (value >= 0 && value != this.value) {
				this.value = value;
			}
			UpdateValue();
		}
	}

	private void UpdateValue() {
		// 0以下の時は非表示
		if (value > 0) {
			if (! gameObject.activeSelf) {
				gameObject.SetActive (true);
			}
			if (value <= maxValue) {
				label.text = value.ToString ();
			} else {
				// Above the cap, for example 120 with maxValue 99, the label shows "99+".
				label.text = string.Format( "{0}+", maxValue);
			}
		} else {   // 0以下の値はアウト。
			gameObject.SetActive (false);
		}
	}
}
