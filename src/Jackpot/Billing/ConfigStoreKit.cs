/*
 * Declares ConfigStoreKit, a public class with a static EnableUsingDeprecatedReceipt method.
 */
namespace Jackpot.Billing
{
	public class ConfigStoreKit
	{
		public ConfigStoreKit ()
		{
		}

		public static void EnableUsingDeprecatedReceipt() {
		}

	}
}
