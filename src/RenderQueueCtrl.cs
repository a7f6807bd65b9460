/*
 * Sets render queue 4000 on the material of a particle-system object and of all its child
 * renderers, then disables itself.
 */
using UnityEngine;

public class RenderQueueCtrl : MonoBehaviour
{
	private int rQueue = 4000;

	private void OnEnable()
	{
		if (GetComponent<ParticleSystem>() == null)
		{
			return;
		}
		
		if (renderer == null || renderer.material == null)
		{
			enabled = false;
			return;
		}
		renderer.material.renderQueue = rQueue;
		foreach (var ch in transform.GetComponentsInChildren<Renderer>(true))
		{
			if (ch.material != null)
			{
				ch.material.renderQueue = rQueue;
			}
		}

		// Disabling ends the work; re-enabling the component applies the queue again.
		enabled = false;
	}
}
