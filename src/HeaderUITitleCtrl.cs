/*
 * Slides a title header down from above and back up, and tracks its progress in BasicUIState.
 * Setting Status raises onStatusChanged only when the value changes. Awake subscribes
 * OnStatusChanged, which plays the position tween for each state, and OnTweenPosFinished moves
 * Showing to Active and Hiding to Hidden. An animated ChangeLabel on an active header hides it
 * first, swaps the text when the hide ends, then shows it again. OnEnable creates a fresh
 * TweenPosition and OnDisable destroys it.
 */
using UnityEngine;
using System;

public class HeaderUITitleCtrl : MonoBehaviour,IStateBase,IState<BasicUIState,HeaderUITitleCtrl>
{
    [SerializeField]
    UILabel label = null;
    
    BasicUIState status;
    string labelText;          //あとから変更する文字列
	bool changingText = false; //テキスト変更中ならtrue
    
    TweenPosition tweenPos = null;
    UIPanel panel = null;
    Vector3 posFrom;
    Vector3 posTo;
    UISceneNode parentNode = null;
    UISprite background = null;
    
    public float ShowHeaderDuration = 0.3f;

    public BasicUIState Status
    {
        get
        {
            return this.status;
        }
        set
        {
            // Assigning the current value raises no event, so listeners see only real transitions.
            if (value != this.status)
            {
                this.status = value;
                if (this.onStatusChanged != null)
                {
                    this.onStatusChanged(this);
                }
            }
        }
    }

    public event Action<HeaderUITitleCtrl> onStatusChanged;

    /**ラベルを表示*/
    //テキスト,アニメーションするか,ローカライズしない文字列かどうかフラグ
    public void ChangeLabel(string text,bool animate,bool isNonLocalize = false)
    {
        // The text is always stored in labelText. It is looked up through DMUtility unless
        // isNonLocalize is true.
        this.labelText = isNonLocalize? text : DMUtility.GetDicMappedString(text);
		if (animate)
		{
			if (this.status == BasicUIState.Active)
			{
				// While the header is active, the new text waits in labelText and is applied by
				// OnTweenPosFinished once the slide-out ends.
				this.Status = BasicUIState.Hiding;
				this.changingText = true;
			}
			else
			{
				this.gameObject.SetActive(true);
				this.label.text = this.labelText;
				this.Status = BasicUIState.Showing;
			}
		}
		else
		{
			this.label.text = this.labelText;
			this.Status = BasicUIState.Active;
			if (!this.gameObject.activeSelf)
			{
				this.gameObject.SetActive(true);
			}
		}
		this.parentNode = this.transform.parent.GetComponent<UISceneNode>();
		if (this.parentNode != null)
		{
			// Whenever the parent UISceneNode reports Showing, OnStateChanged marks the label and
			// background as changed so they redraw.
			this.parentNode.onStatusChanged += OnStateChanged;
		}
		if (this.background == null)
		{
			this.background = this.label.transform.parent.GetComponent<UISprite>();
		}
    }

    void Awake()
    {
        this.panel = this.GetComponent<UIPanel>();

        this.onStatusChanged += OnStatusChanged;
    }

    void OnEnable()
    {
        // The slide starts one panel height above the position captured at enable time. With a
        // local y of 300 and a panel height of 80, the header slides from y 380 to y 300.
        this.posFrom = this.transform.localPosition;
        this.posFrom.y += this.panel.height;
        this.posTo = this.transform.localPosition;

        this.tweenPos = this.gameObject.AddComponent<TweenPosition>();
        this.tweenPos.AddOnFinished(this.OnTweenPosFinished);
		this.tweenPos.enabled = false;
    }

    void OnDisable()
    {
        Destroy(this.tweenPos);
        this.tweenPos = null;

        if (this.parentNode != null)
        {
            this.parentNode.onStatusChanged -= OnStateChanged;
        }
    }

    void OnStatusChanged(HeaderUITitleCtrl obj)
    {
        // Status changes made while disabled, when tweenPos is null, play no tween.
        if (this.tweenPos == null)
        {
            return;
        }
        switch (obj.status)
        {
            case BasicUIState.Showing:
                this.gameObject.SetActive(true);
                this.tweenPos.Play(this.posFrom, this.posTo, this.ShowHeaderDuration);
                break;
            case BasicUIState.Hiding:
                // PlayReverse runs from posTo back to posFrom, using the endpoints set by the last
                // Play.
                this.tweenPos.PlayReverse();
                break;
            case BasicUIState.Hidden:
                // Restoring posTo matters because the next OnEnable reads localPosition as the
                // resting point; leaving the header at the raised position would shift it further
                // up each time.
                this.transform.localPosition = this.posTo;
                this.gameObject.SetActive(false);
                break;
        }
    }

    void OnTweenPosFinished()
    {
        // When a text swap is pending, the finished slide-out applies the new text and sets
        // Showing, which replays the slide-in.
        if (this.changingText)
        {
            this.label.text = this.labelText;
            this.changingText = false;
            this.Status = BasicUIState.Showing;
        }
        //タイトル表示終来時
        else if (this.status == BasicUIState.Showing)
        {
            this.Status = BasicUIState.Active;
        }
        //タイトル非表示終来時
        else if (this.status == BasicUIState.Hiding)
        {
            this.Status = BasicUIState.Hidden;
        }
    }

    void OnStateChanged(UISceneNode node)
    {
        var status = node.Status;

        switch (status)
        {
            case BasicUIState.Showing:
                this.label.MarkAsChanged();
                this.background.MarkAsChanged();
                break;
        }
    }
}
