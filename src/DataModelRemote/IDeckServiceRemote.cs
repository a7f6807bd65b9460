/*
 * Sends deck changes, page purchases, enchant merges and hero sales as request objects and answers
 * through typed callbacks. Only MergeEnchant takes an ErrorCode handler map, and only DeckSet also
 * takes a list of int ids.
 */
namespace DataModelRemote
{
	using System;
	using System.Collections.Generic;
	using Sisters;
	using DataModel.TroopsClasses;

	public interface IDeckServiceRemote
	{
		void DeckSet(DeckSetRequest request, List<int> preAchievedIds, Action<DeckSetResponse> callback);
		void DeckBuyEnablePage(DeckBuyEnablePageRequest request, Action<DeckBuyEnablePageResponse> callback);
		void MergeEnchant(MergeEnchantRequest request, Action<MergeEnchantResponse> callback, Dictionary<ErrorCode, Action> errorCallback);
		void SellHero(SellHeroRequest request, Action<HeroSellResponse> callback);
	}
}
