/*
 * Wraps the remote data-link calls so that a successful link or unlink also flips the matching
 * flag in the DeviceDataLinkState held in dataLink, and a successful link then replays platform
 * achievements. On link success the flag is set, then the caller's callback runs, then AchieveAll
 * walks every civilization the player holds and sends each one through Achieve. Achieve drops
 * achievements whose ids are already in dataLink.reported_achievements and passes the rest to the
 * platform achievement service. OnPlatformAchieveSuccess sends the accepted ids to the server and
 * adds them to that set only inside the AchievementReported callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataModel;
using Sisters;

namespace DataModelImplements
{
	public class DataLinkService : DataModel.IDataLinkService
	{
		/// <summary>
		/// プレイヤーのデータ引き継ぎ情報
		/// </summary>
		private DeviceDataLinkState dataLink;

		/// <summary>
		/// プレイヤーのデータ引き継ぎ状態を管理するサービスを設定する.
		/// </summary>
		/// <param name="dataLink">データ引き継ぎ状態.</param>
		public DataLinkService(DeviceDataLinkState dataLink)
		{
			this.dataLink = dataLink;
		}

		/// <summary>
		/// プレイヤーデータの引き継ぎ状態を確認する
		/// </summary>
		/// <param name="data">データ引き継ぎデータ</param>
		/// <param name="OnLinkable">データが引き継ぎ可能な場合に実行する処理</param>
		/// <param name="OnTransferRequired">データを引き継ぎが必要な場合に実行する処理</param>
		public static void Check(PersonDataLink data, Action OnLinkable, Action<LinkedPerson> OnTransferRequired)
		{
			// Check is static and touches no instance state. The response is unwrapped so the
			// caller only receives the linked_person. The error-handler dictionary is empty, so no
			// error code gets a handler here.
			DataModelImplements.G.dataLinkServiceRemote.Check(data, OnLinkable, (DataLinkCheckResponse response) =>
			{
				OnTransferRequired(response.linked_person);
			}, new Dictionary<ErrorCode, Action>());
		}

		/// <summary>
		/// プレイヤーデータの引き継ぎ情報を登録する
		/// </summary>
		/// <param name="data">データ引き継ぎデータ</param>
		/// <param name="isForce">上書きを許可するかどうか</param>
		/// <param name="OnLinked">データ引き継ぎ完了時に実行する処理</param>
		/// <param name="OnOverwriteRequired">データの上書きが必要な場合に実行する処理</param>
		public void Link(PersonDataLink data, bool isForce, Action OnLinked, Action<LinkedPerson> OnOverwriteRequired)
		{
			DataModelImplements.G.dataLinkServiceRemote.Link(data, isForce, () =>
			{
				// The local flag is set before the caller's callback runs, so IsPersonDataLinked
				// already reports true inside OnLinked. AchieveAll runs last.
				UpdatePersonDataLink(data.service_type, true);
				OnLinked();
				AchieveAll();
			}, (DataLinkResponse response) =>
			{
				// This path leaves dataLink unchanged and hands the caller the person the data is
				// already linked to.
				OnOverwriteRequired(response.linked_person);
			}, new Dictionary<ErrorCode, Action>());
		}

		/// <summary>
		/// プレイヤーデータの引き継ぎ情報を上書きする
		/// </summary>
		/// <param name="data">引き継ぎ前のデータ</param>
		/// <param name="personId">ユーザーID</param>
		public void Overwrite(PersonDataLink data, int personId, Action OnSuccess)
		{
			// Unlike Link, success here changes no local flag and sends no achievements.
			DataModelImplements.G.dataLinkServiceRemote.Overwrite(data, personId, () =>
			{
				OnSuccess();
			}, new Dictionary<ErrorCode, Action>());
		}

		/// <summary>
		/// プレイヤーデータのデータ連携を解除する.
		/// </summary>
		/// <param name="serviceType">連携を解除するサービス</param>
		public void Unlink(DataLinkServiceType serviceType, Action OnSuccess)
		{
			DataModelImplements.G.dataLinkServiceRemote.Unlink(serviceType, () =>
			{
				// The flag is cleared only in the success callback, so an unlink that never
				// reaches it leaves IsPersonDataLinked unchanged.
				UpdatePersonDataLink(serviceType, false);
				OnSuccess();
			}, new Dictionary<ErrorCode, Action>());
		}

		/// <summary>
		/// プレイヤーデータが指定したサービスと連携されているかどうかを取得する.
		/// </summary>
		public bool IsPersonDataLinked(DataLinkServiceType serviceType)
		{
			// Only game_center and google_play are tracked; any other service type reports false.
			switch (serviceType)
			{
			case DataLinkServiceType.game_center:
				return dataLink.game_center;
			case DataLinkServiceType.google_play:
				return dataLink.google_play;

			default:
				break;
			}
			return false;
		}

		/// <summary>
		/// プレイヤーデータの引き継ぎ状態を更新する.
		/// </summary>
		/// <param name="serviceType">引き継ぎに使用するサービスの種類</param>
		/// <param name="state">プレイヤーデータの引き継ぎ状態</param>
		private void UpdatePersonDataLink(DataLinkServiceType serviceType, bool state)
		{
			// Other service types are ignored, so they never change a local flag.
			switch (serviceType)
			{
			case DataLinkServiceType.game_center:
				dataLink.game_center = state;
				break;
			case DataLinkServiceType.google_play:
				dataLink.google_play = state;
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// リンク時にプレイヤーが持つ文明に応じて解除される文明達成度達成状態を送信する
		/// </summary>
		private void AchieveAll()
		{
			// Without a platform achievement service nothing is sent, and the civilization list is
			// not read.
			if (G.platformAchievementService == null) { return; }

			// 現在所有している文明一覧と年代を解放
			IList<ICivilization> list = DataModelImplements.G.city.PlayerCivilization.GetPlayerCivilizationList();
			for (int i = 0, count = list.Count; i < count; i++)
			{
				ICivilization civ = list[i];
				// The civilization ID is the custom value and its age is the incremental value.
				// For example, a civilization with ID 3 at age 4 asks for build_empire
				// achievements matching 3 and 4.
				Achieve(AchievementType.build_empire, civ.CivilizationID, civ.Age);
			}
		}

		/// <summary>
		/// 条件を満たしていた達成度を、プラットフォームに属するアチーブメントとして登録する 
		/// 登録済みの達成度は送信しない
		/// </summary>
		/// <param name="type">例:build_empireは文明(Build_Empire)を達成度の種類をを指す</param>
		/// <param name="customValue">判定用の数値(文明の達成度なら文明ID)</param>
		/// <param name="incrementalValue">判定用の数値(文明レベル)</param>
		public void Achieve(AchievementType type, int customValue, int incrementalValue)
		{
			if (G.platformAchievementService == null) { return; }
			IEnumerable<AchievementMaster> achievements = DataModelImplements.G.achievementMRepos.GetUnlockAchievement(type, customValue, incrementalValue);
			List<AchievementMaster> reportParams = new List<AchievementMaster>();
			foreach (var achievement in achievements)
			{
				// Ids already in reported_achievements are not sent again, so the list passed on
				// may be empty.
				if (!dataLink.reported_achievements.Contains(achievement.achievement_m_id))
				{
					reportParams.Add(achievement);
				}
			}
			// The callback receives the ids the platform accepted, which may be fewer than were
			// sent.
			DataModelImplements.G.platformAchievementService.UnlockAchievement(reportParams, (List<int> reportedIds) =>
			{
				OnPlatformAchieveSuccess(reportedIds);
			});
		}

		/// <summary>
		/// プラットフォームのアチーブメントの解除に送信できた際に呼ばれるメソッド
		/// 送信できた達成度をDataModelに保存する
		/// </summary>
		/// <param name="reportedAchievementIds">送信できたアチーブメントのID</param>
		private void OnPlatformAchieveSuccess(List<int> reportedAchievementIds)
		{
			// An empty list makes no server call.
			if (reportedAchievementIds.Count > 0)
			{
				DataModelImplements.G.dataLinkServiceRemote.AchievementReported(reportedAchievementIds, () =>
				{
					foreach (int reportedAchievementId in reportedAchievementIds)
					{
						// The check keeps each id in reported_achievements only once.
						if (!dataLink.reported_achievements.Contains(reportedAchievementId))
						{
							dataLink.reported_achievements.Add(reportedAchievementId);
						}
					}
				}, new Dictionary<ErrorCode, Action>());
			}
		}
	}
}
