/*
 * Friend relationship states FRIEND, REQUESTED, APPROVAL, OTHER and ME, numbered 0 to 4.
 */
using Sisters;

namespace DataModel
{
  public enum FriendType {
		FRIEND,
		REQUESTED,
		APPROVAL,
		OTHER,
		ME,
	}
}
