/*
 * Shows a loading overlay and removes it again. Show spawns the overlay under the UI root and
 * hides its band, sheep and text by scaling them to zero. When the sheep are wanted, a coroutine
 * on the shared launcher reveals them after one second. Hide either fades the panel and then
 * unspawns it, or stops the pending reveal and unspawns at once. OnEnable and OnDisable track
 * whether the pooled object is live.
 */
using System.Collections;
using UnityEngine;

public class LoadingIndicator : MonoBehaviour {
	[SerializeField]
	private UIPanel panel;

	[SerializeField]
	private Transform band;

	[SerializeField]
	private Transform sheep;

	[SerializeField]
	private Transform loadStr;
	
	private BoxCollider bcollider;

	private Coroutine showCoroutine;

	private GoTween hideAnim;

	private bool isActive;

	private bool isShowSheep = true;


	public static GameObject Show(bool isShowSheep)
	{
		GameObject loadIndi = ResourceManager.Spawn("Prefabs/Common/UI/LoadingIndicator", NGUIToolsAOE.GetUIRoot().transform,
		                                            Daughters.CategoryEnum.Common, true);
		LoadingIndicator loadIndicator = loadIndi.GetComponent<LoadingIndicator>();
		// Set before the coroutine starts, because Hide reads this flag to choose between the fade
		// and the immediate unspawn.
		loadIndicator.isShowSheep = isShowSheep;

		//見た目の初期化
		loadIndicator.panel.depth = 83;
		loadIndicator.panel.alpha = 1f;
		loadIndicator.band.localScale = Vector3.zero;
		loadIndicator.sheep.localScale = Vector3.zero;
		loadIndicator.loadStr.localScale = new Vector3(0f, 0f, 1f);

		//ローダーが使われる場合は、羊のアニメーションを遅らせて表示する
		if(isShowSheep)
		{
			// The coroutine runs on the launcher, not on this object, so Hide and OnDisable must
			// stop it there explicitly.
			loadIndicator.showCoroutine = Game.Instance.Launcher.StartCoroutine(loadIndicator.WaitAndShowSheep());
		}
		
		return loadIndi;
	}

	public void Hide()
	{
		//Coroutineが完了していなければフェード処理はしない
		if (isShowSheep && showCoroutine == null)
		{
			// This branch runs only after WaitAndShowSheep has finished and nulled showCoroutine,
			// so the sheep are visible and worth fading.
			hideAnim = UIAnimationUtil.FadeOut(GetComponent<UIRect>(), 0.25f, 0f, GoEaseType.Linear, () => {
				//アニメーション完了前に再度Loadが行われた場合、Unspawnしちゃダメ
				if(isActive) {
					ResourceManager.Unspawn(this.gameObject);
				}
			});
		}
		else
		{
			// The reveal has not happened yet or was never requested, so nothing has been scaled
			// up and the overlay is removed without a fade.
			if (showCoroutine != null)
			{
				Game.Instance.Launcher.StopCoroutine(showCoroutine);
				showCoroutine = null;
			}
			ResourceManager.Unspawn(this.gameObject);
		}
	}

	private IEnumerator WaitAndShowSheep()
	{
		yield return new WaitForSeconds(1f);
		band.localScale = Vector3.one;
		sheep.localScale = Vector3.one;
		loadStr.localScale = Vector3.one;
		showCoroutine = null;
	}

	private void OnEnable() {
		NGUIToolsAOE.SetUnifiedAnchorsToZero(panel, transform.root);
		isActive = true;
	}

	private void OnDisable() {
		// Cleared first, so a fade completion that runs after the object is disabled skips the
		// Unspawn.
		isActive = false;
		if (hideAnim != null)  {
			hideAnim.complete();
			hideAnim.destroy();
			hideAnim = null;
		}
		if (showCoroutine != null)
		{
			Game.Instance.Launcher.StopCoroutine(showCoroutine);
			showCoroutine = null;
		}
	}
}
