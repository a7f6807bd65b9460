/*
 * Fetches honor rankings by offset and limit, and the player's own honor rank, through callbacks.
 */
namespace DataModelRemote
{
	using System;
	using Sisters;

	public interface ITireServiceRemote
	{
		void GetHonorRanks(int offset, int limit, HonorRanksRequest request, Action<HonorRanksResponse> callback);
		void GetHonorMyRanks(HonorMyRanksRequest request, Action<HonorMyRanksResponse> callback);
	}
}
