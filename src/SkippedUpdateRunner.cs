/*
 * Calls SkippedUpdateBehaviour.MasterUpdate once each frame from Unity's Update.
 */
using UnityEngine;

public class SkippedUpdateRunner : MonoBehaviour {

	void Update() {
		SkippedUpdateBehaviour.MasterUpdate();
	}
}
