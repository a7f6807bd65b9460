/*
 * Binds a UI slider to the battle camera's zoom, showing the distance as a 0 to 1 fraction of its
 * min to max range. While the battle runs, moving the slider sets the distance.
 */
using UnityEngine;
using System;

namespace Battle.UI
{
	public class BattleCameraZoomChanger : MonoBehaviour
	{
		private UISlider slider;
		private BattleCamera camera;
		[SerializeField] private Transform thumb;

		private void Awake()
		{
			slider = this.GetComponent<UISlider>();
			camera = Camera.main.GetComponent<BattleCamera>();

			// カメラ側の状態を見て設定
			OnCameraDistanceChanged(camera.CameraDistance);
			camera.OnCameraDistanceChanged += new Action<float>(OnCameraDistanceChanged);
			slider.thumb = thumb;
			slider.enabled = false;
		}

		public void BattleStart()
		{
			slider.enabled = true;
			EventDelegate.Add(slider.onChange, OnValueChanged);
		}

		public void BattleEnd()
		{
			slider.enabled = false;
			EventDelegate.Remove(slider.onChange, OnValueChanged);
		}

		private void OnValueChanged()
		{
			// For example min 10, max 30 and value 0.25 give 15, and the camera then re-aims at
			// the ground point under the screen center.
			var nextDistance = Mathf.Lerp(camera.MinDistance, camera.MaxDistance, slider.value);
			camera.ChangeZoom(nextDistance);
			camera.MoveForTarget(camera.ScreenCenterGroundPoint);
		}

		private void OnCameraDistanceChanged(float distance)
		{
			// This is the inverse mapping, so distance 20 in range 10 to 30 gives (20-10)/20 =
			// 0.5.
			var allRange = camera.MaxDistance - camera.MinDistance;
			distance -= camera.MinDistance;
			slider.value = distance / allRange;
		}
	}
}
