/*
 * Shows a header message that fades in, waits until a typewriter label reports it has finished
 * typing, stays visible for TextLifeTime seconds, then fades out and deactivates itself.
 * ShowMessage stores the text. Activating an inactive object runs OnEnable, which starts the
 * fade-in, while an active one restarts the tween directly. Start wires the tween and typewriter
 * callbacks and then deactivates the object.
 */
using UnityEngine;

public class HeaderMsg : MonoBehaviour
{
    public float TextLifeTime = 3;
    TweenAlpha m_tweenAlpha;
    UILabel m_label;
    UIRoot m_root;
    UIWidget m_sprite;
    UILabelTypewriter m_typewriter;
    State m_state;
    float m_elapsed;
    string m_msg;

    /// <summary>
    /// Deactivated, then Showing while fading in and typing, then TypingFinished while waiting out
    /// TextLifeTime, then Hidding while fading out, and back to Deactivated.
    /// </summary>
    enum State
    {
        Deactivated,
        Showing,
        TypingFinished,
        Hidding
    }

    void OnEnable()
    {
        // The first enable comes before Start, while m_msg is still empty, so Tween is not reached
        // before m_tweenAlpha exists.
        if (string.IsNullOrEmpty(m_msg) == false)
        {
            Tween();
        }
    }
    void Start()
    {
        m_tweenAlpha = gameObject.AddComponent("TweenAlpha") as TweenAlpha;
        m_tweenAlpha.onFinished.Clear();
        m_tweenAlpha.onFinished.Add(new EventDelegate(OnTweenAlphaFinished));
        m_root = transform.root.GetComponent<UIRoot>();
        m_label = GetComponentInChildren<UILabel>();
        m_typewriter = m_label.GetComponent<UILabelTypewriter>();
        m_sprite = GetComponent<UIWidget>();

        m_typewriter.onFinished.Clear();
        m_typewriter.onFinished.Add(new EventDelegate(OnTypingFinished));
        gameObject.SetActive(false);
    }

    void Tween()
    {
        var sprite = m_sprite.rightAnchor.target.GetComponent<UISprite>();
        m_label.text = m_msg;
        // アルファをTweenをリセットして再生
        if (m_state == State.Deactivated)
        {
            m_tweenAlpha.from = 0;
        }
        else
        {
            m_tweenAlpha.from = m_tweenAlpha.value;
        }
        m_tweenAlpha.ResetToBeginning();
        m_tweenAlpha.to = 1.0f;
		m_tweenAlpha.duration = 1.0f;
        m_tweenAlpha.PlayForward();

        m_state = State.Showing;
    }

    void OnTypingFinished()
    {
        // Stores a timestamp, not a duration. If typing ends at 10.0 s and TextLifeTime is 3, the
        // fade-out starts on the first frame after 13.0 s.
        m_elapsed = Time.time;
        m_state = State.TypingFinished;
    }

    void Update()
    {
        if (m_state == State.TypingFinished)
        {
            var time = Time.time - m_elapsed;
            if (time > TextLifeTime)
            {
                // Fades out from the current alpha, using the 1.0 s duration that Tween set.
                m_tweenAlpha.to = 0;
                m_tweenAlpha.from = m_tweenAlpha.value;
                m_tweenAlpha.ResetToBeginning();
                m_tweenAlpha.PlayForward();

                m_state = State.Hidding;
            }
        }
    }

    void OnTweenAlphaFinished()
    {
        // onFinished also fires after the fade-in, so only a finished fade-out deactivates the
        // object.
        if (m_state == State.Hidding)
        {
            m_state = State.Deactivated;
            gameObject.SetActive(false);
        }
    }
    public void ShowMessage(string msg)
    {
        m_msg = msg;
        // もしアクティベートされていなければこのメッセージだけを表示する
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        else
        {
            Tween();
        }
    }
}
