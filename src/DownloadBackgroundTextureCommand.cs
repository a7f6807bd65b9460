/*
 * Loading command that queues one asynchronous batch of background textures, one for each
 * civilization from GetInitCivilizationList(true). isDone becomes true once the load callback has
 * fired as many times as paths were queued.
 */
using UnityEngine;
using Daughters;
using DataModel;
using System.Collections.Generic;

/// <summary>
/// 文明選択画面背景テクスチャDownloadCommand
/// </summary>
class DownloadBackgroundTextureCommand : ILoadingIndicatorCommand
{
	private int count = 0;
	private int required = 0;
	
	public bool isDone { get { return required == count; } }
	
	public void Process()
	{
		// AssetBundle
		required = 0;
		IList<string> path = new List<string>();
		var list = Model.Instance.PreDataModel.GetInitCivilizationList(true);
		foreach(var c in list) {
			path.Add(LoadingStoryScreen.AssetBundlePrefix + DMUtility.CivilizationToBackgroundName(c));
		}
		required += path.Count;
		// アセットバンドル読み込み
		ResourceManager.AddLoadRequest<Texture2D>(path, PriorityEnum.Asynchronous, LifeTimeEnum.OnLevelChange, (t, p) =>
		                                          {
			// Runs once per loaded path, which brings count up to required.
			++count;
		});
	}
}
