/*
 * Batches queued commands and objective statistics into one save request, and also fetches another
 * city's data and the latest reward and information counts. Save keeps shared state: IsSaving
 * marks a request in flight, and SaveCallback holds every caller that is waiting. Callers that
 * arrive during a save, or while the tutorial guard is active, are held until the next save
 * succeeds. On success, LastSaveTime and IsSaving are updated before the held callbacks run, so a
 * callback that saves again starts a fresh request.
 */
namespace DataModelRemoteImplements
{
	using System;
	using System.Collections.Generic;
	using Sisters;
	using DataModelRemote;
	using DataModelImplements;
	using MiniJSON;

	public class InteriorServiceRemote:IInteriorServiceRemote
	{
		public InteriorServiceRemote () { 
			LastSaveTime = 0;
			IsSaving = false;
		}
		/// <summary>
		/// Starts at 0 and changes only in the save success handler.
		/// </summary>
		public long LastSaveTime { get ; private set; } //セーブ済のパーソンステータスのUnixTime

		/// <summary>
		/// True from the moment a save request is made until its success handler runs.
		/// </summary>
		public bool IsSaving { get; private set; }

		//セーブした処理を全部発火させる
		List<Action> SaveCallback=new List<Action>();

		/// <summary>
		/// セーブ処理
		/// </summary>
		public void Save(Action callback,bool isForce = false){
            
			// 初期設定確定前は、セーブしないようにガードする
			if(!G.playerService.IsTutorialClear && !G.commandQueue.HaveUpdateTutorialCommand){
	            // While the guard holds, nothing is popped or sent. The callback waits in
	            // SaveCallback and fires only when a later save succeeds.
	            SaveCallback.Add(callback);
                return;
			}
            
			// セーブ中の場合、実行中のセーブ処理が終わってから再度セーブすることになるため、
			//     1回の呼び出しで、複数回セーブされることを防ぐ。
			if (IsSaving) {
				// A save in flight means a save is already waiting, so this caller rides on that
				// save instead of sending a second one.
				SaveCallback.Add(callback);
				return;
			}

			// Commands are popped before the empty check; when the count is zero, nothing is lost.
			List<Dictionary<string, object>> commands = G.commandQueue.PopAll();
			var commandCount = commands.Count;
            
			//キャンペーン、デイリー等のクリアチェックを判定し、achieveObjective等にリストアップしてくれている。
			G.objectiveService.UpdateStatisticForInteriror();
			// Keyed by the integer value of ObjectiveGroup. Each group must appear at most once in
			// the list, because Dictionary.Add throws on a duplicate key.
			var ObjectiveStatisticDictionary=new Dictionary<int,long>();
			var ObjectiveStatisticList=G.objectiveService.ObjectiveStatisticList;

			foreach (var item in ObjectiveStatisticList)
			{
				ObjectiveStatisticDictionary.Add((int)item.ObjectiveGroup,item.TotalValue);
			}
			
			// キューが0件の場合はサーバーに送信しない
			if (commandCount <= 0 && !G.objectiveService.Updated)
			{
				// Only the current callback runs here. Callbacks already held in SaveCallback stay
				// queued until a later save succeeds.
				callback();
				return;
			}

	        G.objectiveService.Updated=false;

			// The post-increment means the request carries the count from before this save, and
			// the queue's count moves on by one. For example, a count of 4 sends 4 and leaves 5.
			var synchronize_count = G.commandQueue.SynchronizeCount++;

			// The caller's callback joins any held ones, so all of them run together after the
			// response.
			SaveCallback.Add(callback);
			IsSaving = true;
			
			var request = new Dictionary<string, string> {
				{"synchronize_count", Json.Serialize(synchronize_count)},
				{"commands", Json.Serialize(commands) },
				{"objective_statistic", Json.Serialize(ObjectiveStatisticDictionary) },
			};

			G.CallAPI(
				"/interior/save",
				request,
				(data) => {
					// 自分で再セーブしない限り、未処理のコマンドは積まれない前提
					LastSaveTime = G.Clock.Now;
					// セーブ処理中フラグオフ
					IsSaving = false;

					var callbacks = SaveCallback;
					// Replaced rather than cleared, so callbacks that save again are queued on a
					// fresh list for the next save.
					SaveCallback=new List<Action>();
					foreach (var item in callbacks) {
						item();
					}
				},
				null
			);
		}

		/// <summary>
		/// /interior/get_other_city_data
		/// </summary>
		public void GetOtherCityData(int target_person_id, Action<GetOtherCityDataResponse> callback)
		{
			G.CallAPI(
				"/interior/get_other_city_data",
				new Dictionary<string, string>{
					{ "target_person_id",target_person_id.ToString()},
				},
				(data) => {
					callback(new GetOtherCityDataResponse(data));
				},
				null
			);
		}

		/// <summary>
		/// /interior/get_new_reward_and_info_count
		/// </summary>
		public void GetLatestRewardAndInformationCount(Action<GetLatestRewardAndInformationResponse> callback)
		{
			var dic = new Dictionary<string, string>();
			// Sends the last read alliance board id, so the reply can count entries after it.
			dic.Add("alliance_bbs_id", G.personDataService.AllianceBbsReadId.ToString());
			G.CallAPI(
				"/interior/get_new_reward_and_info_count",
				dic,
				(data) => {
					callback(new GetLatestRewardAndInformationResponse(data));
				},
				null
			);
		}
	}
}
