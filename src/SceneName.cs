/*
 * Scene identifiers: 0 to 5 for the main scenes, 100 and 101 for Title and Simple.
 */
using UnityEngine;

public enum SceneName
{
	Opening = 0,
	Home = 1,
	Battle = 2,
	RebootTrampoline = 3,
	Cleanup = 4,
	TestBattleSetting = 5,

	Title = 100,
	Simple = 101,
}
