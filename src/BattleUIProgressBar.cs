/*
 * Wraps a UIProgressBar so that the first value set after each enable first turns every child
 * widget, inactive ones included, off and on again. OnDisable resets that flag and sets the value
 * to 0.
 */
using UnityEngine;

public class BattleUIProgressBar : MonoBehaviour
{

	private UIProgressBar bar;
	private bool isInitialized = false;

	#region 変数

	public float Value
	{
		get{ return this.bar.value; }
		set
		{
			if ( !this.isInitialized )
			{
				UpdateAnchor();
				this.isInitialized = true;
			}
			this.bar.value = value;
		}
	}

	public GameObject CachedGameObject { get; private set; }

	#endregion
	
	public void UpdateAnchor()
	{
		var widgets = GetComponentsInChildren<UIWidget>( true );
		
		for ( int i = 0, max = widgets.Length; i < max; i++ )
		{
			widgets[i].enabled = false;
			widgets[i].enabled = true;
		}
	}

	#region MonoBehaviour

	// 固有のメソッド

	void Awake()
	{
		this.bar = GetComponent<UIProgressBar>();
		CachedGameObject = gameObject;
	}

	void OnDisable()
	{
		this.isInitialized = false;
		this.bar.value = 0f;
	}

	#endregion

}
