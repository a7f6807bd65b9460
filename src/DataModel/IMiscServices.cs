/*
 * Supplies loading-screen hint text through GetNextLoadingHint.
 */
using DataModel;

namespace DataModel
{
	public interface IMiscServices
	{
		string GetNextLoadingHint();
	}
}
