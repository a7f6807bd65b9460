/*
 * Plays the cloud transition over the home scene by driving a camera Animator forward for zoom-in
 * or backward for zoom-out. Awake registers one setup handler and one per-frame handler for each
 * mode. Play stores the animator and callback and then changes mode, so the setup runs with them
 * in place. Each zoom spawns the transition overlay, and its per-frame handler waits for the
 * animation to reach its end. It then removes the overlay, returns to Idle and calls the callback.
 */
using UnityEngine;
using System;
using DataModel;

namespace Home
{
	public class CloudEffectCtrl : ObjectCtrl
	{
		#region Enum
		public enum Mode
		{
			Idle = 0,
			ZoomIn,
			ZoomOut,
		}
		#endregion	// Enum
		
		#region Field
		private Animator cameraAnimator = null;
		
		private GameObject cloudObject = null;
		
		private Action eventFinishCallback = null;
		#endregion	// Field
		
		#region cstor
		//cstor
		public CloudEffectCtrl()
		{
			// Nop
		}
		#endregion	// cstor
		
		#region Override Method
		
		protected override void Awake()
		{
			base.Awake();
			
			this.SetMode((int)CloudEffectCtrl.Mode.Idle, this.InitIdle, null, null);
			this.SetMode((int)CloudEffectCtrl.Mode.ZoomIn, this.InitZoomIn, this.ExecZoomIn, null);
			this.SetMode((int)CloudEffectCtrl.Mode.ZoomOut, this.InitZoomOut, this.ExecZoomOut, null);
		}
		
		protected override void Start ()
		{
			base.Start();
		}
		
		protected override void Update ()
		{
			base.Update();
		}
		
		protected override void ShutDown()
		{
			base.ShutDown();
		}

		/// <summary>
		/// mode is a Mode value cast to int; the zoom modes need a non-null animator because their
		/// setup uses it at once.
		/// </summary>
		public void Play(int mode, Animator animator, Action callback = null)
		{
			this.cameraAnimator = animator;
			this.eventFinishCallback = callback;
			this.Change(mode, false);
		}

		private void InitIdle()
		{
			
		}
		private void InitZoomIn()
		{
			this.cameraAnimator.enabled = true;
			
			this.cameraAnimator.speed = 1.0f;
			
			AnimatorStateInfo info = this.cameraAnimator.GetCurrentAnimatorStateInfo(0);
			// Restarts the animator's current state from the beginning on layer 0.
			this.cameraAnimator.Play(info.nameHash, 0, 0.0f);
			
			this.cloudObject = ResourceManager.Spawn("Prefabs/SceneHome/UI/TransitionEffect", NGUIToolsAOE.GetUIRoot().transform, Daughters.CategoryEnum.Default, true);
			this.cloudObject.GetComponent<TransitionEffect>().Show(false);
		}
		private void ExecZoomIn()
		{
			if(this.cameraAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
			{
				this.cameraAnimator.enabled = false;
				ResourceManager.Unspawn(this.cloudObject);
				// The switch to Idle comes before the callback, so the callback can start another
				// Play.
				this.Change((int)CloudEffectCtrl.Mode.Idle, false);
				
				if (this.eventFinishCallback!=null)
				{
					this.eventFinishCallback();
				}
			}
		}
		private void InitZoomOut()
		{
			IOtherBuilding tc = Util.SearchTownCenter();
			int tcX = tc.X;
			int tcY = tc.Y;
			HomeCamera camera = HomeCtrl.Instance.CameraCtrl;
			// Centres the home camera two tiles past the town-center tile at default zoom before
			// the reverse animation shows it.
			camera.MoveForTarget(Util.ConvTileToWorldPos(tcX + 2, tcY + 2), 0, null, true, false);
			camera.ChangeZoom(camera.DefaultDistance);
			
			this.cameraAnimator.enabled = true;
			
			// With negative speed, starting at time 1 runs the current state backward toward 0.
			this.cameraAnimator.speed = -1.0f;
			
			AnimatorStateInfo info = this.cameraAnimator.GetCurrentAnimatorStateInfo(0);
			this.cameraAnimator.Play(info.nameHash, 0, 1.0f);
			
			this.cloudObject = ResourceManager.Spawn("Prefabs/SceneHome/UI/TransitionEffect", NGUIToolsAOE.GetUIRoot().transform, Daughters.CategoryEnum.Default, true);
			this.cloudObject.GetComponent<TransitionEffect>().Show(true);
		}
		private void ExecZoomOut()
		{
			float t = this.cameraAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime;
			
			// Finishes when reverse playback reaches the start of the state, mirroring the >= 1
			// test in ExecZoomIn.
			if(this.cameraAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime <= 0)
			{
				this.cameraAnimator.enabled = false;
				ResourceManager.Unspawn(this.cloudObject);
				this.Change((int)CloudEffectCtrl.Mode.Idle, false);
				
				if (this.eventFinishCallback!=null)
				{
					this.eventFinishCallback();
				}
			}
		}
		
		#endregion
	}
}
