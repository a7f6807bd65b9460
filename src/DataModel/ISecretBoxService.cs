/*
 * Finds and uses secret boxes. It lists active boxes, checks for special or playable ones, gives
 * drop tables and hero rates by box id, and reports how a box would be paid.
 */
using System;

using Sisters;

namespace DataModel
{
	public interface ISecretBoxService
	{
		ISecretBox[] GetActiveSecretBoxes();

		bool ExistsSpecialSecretBox();

		bool ExistsPlayableSecretBox();

		ISecretBoxDrop[] GetSecretBoxDrops(int secretBoxId);

		/// <summary>ヒーロー抽出率一覧を取得します。</summary>
		System.Collections.Generic.IList<ISecretBoxDropHeroRate> GetSecretBoxDropHeroRates(int secretBoxMId);

		SecretBoxUseStatus GetSecretBoxUseStatus(int secretBoxMId);
		/// <summary>
		/// Reports the result through callback, or calls noLongerAvailableCallback when the box
		/// cannot be used.
		/// </summary>
		void SecretBoxUse(ISecretBox secretBox, Action<SecretBoxResult> callback, Action noLongerAvailableCallback);
	}
}
