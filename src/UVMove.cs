/*
 * Scrolls the main texture offset by speed units per second, pausable through Pause and Resume.
 */
using UnityEngine;

public class UVMove : MonoBehaviour {

	public Vector2 speed;
	private bool isPause;

	public void Pause()
	{
		isPause = true;
	}
	
	public void Resume()
	{
		isPause = false;
	}

	private void Update()
	{
		if (isPause)
		{
			return;
		}
		renderer.material.mainTextureOffset += speed * Time.deltaTime;
	}


}
