/*
 * Runs actions on thread-pool threads and hands their completion back to Unity's main thread. Call
 * forwards to the singleton instance. The instance wraps each action and callback in an item,
 * records the item in a list, and queues the action. The worker thread only sets the item's error
 * text and completion flag. Update runs each frame on the main thread. It removes finished items,
 * logs any error message, and then invokes the callback there.
 */
using Jackpot;

using System;
using System.Threading;

using UnityEngine;
using System.Collections.Generic;


namespace AoE.Common
{
	public class SimpleThread : MonoSingleton<SimpleThread>
	{
		private class ThreadItem
		{
			public bool isCompleted;
			public string error;
			public Action action;
			public Action callback;
				
			public ThreadItem(Action action, Action callback)
			{
				isCompleted = false;
				error = string.Empty;
				this.action = action;
				this.callback = callback;
			}
		}
		//Threadプールが使われるのでどこからでも好きなだけ呼んでよいと思います
		private List<ThreadItem> threadItems = new List<ThreadItem>();
		
		public static void Call(Action action, Action callback)
		{
			Instance.Execute(action, callback);
		}
		
		void Execute(Action action, Action callback)
		{			
			ThreadItem item = new ThreadItem(action, callback);
			
			//元データにくくりつける
			threadItems.Add(item);
			
			//マルチスレッドを始めます
			ThreadPool.QueueUserWorkItem(delegate(object state) {
				ThreadItem ti = state as ThreadItem;
				try
				{
					if (ti.action != null) ti.action();
					
					ti.isCompleted = true;
				}
				catch (Exception e)
				{
					ti.error = e.Message;
					ti.isCompleted = true;
				}
			}, item);
		}
		
		int i;
		void Update()
		{
			//終わったスレッドをさがす
			for(i = 0; i < threadItems.Count; i++)
			{
				if (threadItems[i].isCompleted)
				{
					//終わったので消します
					ThreadItem ti = threadItems[i];
					// Stepping the index back after removal keeps the next item from being
					// skipped, because RemoveAt shifts later items down by one.
					threadItems.RemoveAt (i--);
					
					if (!string.IsNullOrEmpty(ti.error)) Debug.LogError(ti.error);
					if (ti.callback != null) ti.callback();
				}				
			}
		}
		
		protected override bool OnInitialize()
		{
			MainThreadDispatcher.Initialize();
			
			return true;
		}
	}
}
