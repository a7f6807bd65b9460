/*
 * Loads a UIFont from an asset bundle once and caches it. LoadFont requests the bundle's font
 * entry asynchronously. On completion, onEndLoadRequest fetches the GameObject and keeps its
 * UIFont, then the callback runs. When the font is already loaded, the callback runs at once.
 * FontBundleName falls back to font-japanese.unity3d while unset.
 */
using System;
using UnityEngine;
using Sisters;
using Object = UnityEngine.Object;

public class LocalizationFont : MonoBehaviour
{
    public UIFont Font
	{
		get
		{
			return this.uiFont;
		}
	}

	public String FontBundleName
	{
		get
		{
			if (this.fontBundleName == null)
			{
				return "font-japanese.unity3d";
			}
			return this.fontBundleName;
		}
		set
		{
			this.fontBundleName = value;
		}
	}
	
	UIFont uiFont;
	String fontBundleName;
	Type[] mapTypes = new []{typeof(UILabel)};

	#region private method.

	void Awake()
	{
	}
	
	public void LoadFont(System.Action callback = null)
    {
        if (this.uiFont)
        {
            if (callback != null) callback();
            return;
        }

        Debug.Trace("load font start");
		ResourceManager.AddLoadRequest<GameObject>(String.Format("{0}|font", this.FontBundleName),Daughters.PriorityEnum.Asynchronous, Daughters.LifeTimeEnum.Immediate, (type, path) => {
            Debug.Trace("load font end");
            this.onEndLoadRequest(type, path);
            // The callback runs even when the load failed, so Font can still be null afterwards.
            if (callback != null) callback(); 
        });
	}

	void onEndLoadRequest(Type type, String path)
	{
		GameObject go = ResourceManager.Get<GameObject>(path, Daughters.CategoryEnum.Default);

		if (go)
		{
			this.uiFont = go.GetComponent<UIFont>();
		}
		else
		{
			Debug.LogError("LocalizationFont can't load UIFont.");
		}
	}
	#endregion

}
