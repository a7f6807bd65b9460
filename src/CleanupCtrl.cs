/*
 * Runs the cleanup step between scenes. Start first checks that the game and resource-manager
 * singletons exist and are ready, and falls back to the Opening scene if not. Otherwise a
 * coroutine destroys tweens and motion effects, frees the resource categories of the scene just
 * left, clears the shared pool, and waits for unused assets to unload before moving on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CleanupCtrl : BaseCtrl {

	public CleanupCtrl() {
		//NOP
	}

	void Start () {
		if(this.ValidateScene()) {
			this.StartCoroutine(this.Cleanup());
		} else {
			Debug.LogError("cannot next scene...");
			Application.LoadLevel(SceneName.Opening.ToString());
		}
	}

	private bool ValidateScene() {
		if(object.ReferenceEquals(Game.Instance, null)) {
			return false;
		}

		if(object.ReferenceEquals(Daughters.ResourceManagerImpl.Instance, null)) {
			return false;
		}

		if(!Daughters.ResourceManagerImpl.Instance.IsReady) {
			return false;
		}

		return true;
	}

	private IEnumerator Cleanup() 
	{
		// AnimationID削除
		List<AbstractGoTween> tweens;
		tweens = Go.tweensWithId(UIAnimationUtil.AnimationId);
		if(!object.ReferenceEquals(tweens, null)) {
			int lp = 0;
			int len = tweens.Count;
			// Every tween under the id is destroyed before the list is emptied.
			while(lp < len) { tweens[lp].destroy(); lp++; }
			tweens.Clear();
		}
		
		tweens = Go.tweensWithId(GoKitTweenExtensions.AnimationId);
		if(!object.ReferenceEquals(tweens, null)) {
			int lp = 0;
			int len = tweens.Count;
			while(lp < len) { tweens[lp].destroy(); lp++; }
			tweens.Clear();
		}
		tweens = null;
		
		// エフェクトの削除
		PridaDor.MotionEvent.MotionEventEffectContainer ctrl = PridaDor.MotionEvent.MotionEventUtility.EffectCtrl;
		if(ctrl != null) { ctrl.Clear(); }
		
		// Sceneで確保したリソースの削除
		switch(Game.Instance.PrevSceneName) {
		case SceneName.Opening:
			ResourceManager.KillByCategory(Daughters.CategoryEnum.Opening);
			break;
			
		case SceneName.Home:
			ResourceManager.KillByCategory(
				Daughters.CategoryEnum.Technology |
				Daughters.CategoryEnum.Deck |
				Daughters.CategoryEnum.Alliance |
				Daughters.CategoryEnum.Objective |
				Daughters.CategoryEnum.Civilization |
				Daughters.CategoryEnum.Reward |
				Daughters.CategoryEnum.BattleResult |
				Daughters.CategoryEnum.Home |
				Daughters.CategoryEnum.Friend |
				Daughters.CategoryEnum.Information |
				Daughters.CategoryEnum.SecretBox |
				Daughters.CategoryEnum.Item |
				Daughters.CategoryEnum.PreBattle |
				Daughters.CategoryEnum.Shop |
				Daughters.CategoryEnum.LoginBonus |
				Daughters.CategoryEnum.Option |
				Daughters.CategoryEnum.Help
			);
			break;
			
		case SceneName.Battle:
			ResourceManager.KillByCategory(Daughters.CategoryEnum.Battle);
			break;
		}

		// 共通リソースのクリア
		ResourceManager.CleanupPool();
		// Collecting first lets objects released above be counted as unused by UnloadUnusedAssets.
		System.GC.Collect();
		
		AsyncOperation ao = Resources.UnloadUnusedAssets();
		WaitForEndOfFrame woef = new WaitForEndOfFrame();
		// Polls once per frame until the unload reports at least 0.9 progress.
		while(ao.progress < 0.9f) // 0.9fじゃないと現状上手く動かない。Unity環境依存だと思われる
		{
			yield return woef;
		}
		
		// One more frame passes before the switch to the next scene.
		yield return woef;
		
		Game.Instance.MoveNextScene();
	}
}
