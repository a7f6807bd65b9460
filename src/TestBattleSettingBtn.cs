/*
 * Stage button that labels itself with index padded to three digits, e.g. 7 gives "Stage 007", and
 * on click loads the Battle scene whatever the index.
 */
using UnityEngine;

public class TestBattleSettingBtn : MonoBehaviour
{
	private UILabel label;
	public int index;

	private void Awake ()
	{
		this.label = this.GetComponentInChildren<UILabel>();
	} // void Awake

	private void Start ()
	{
		this.label.text = string.Format("Stage {0:D3}", this.index);
	}

	private void OnClick ()
	{
		Application.LoadLevel("Battle");
	} // void OnClick
} // class TestBattleSettingBtn
