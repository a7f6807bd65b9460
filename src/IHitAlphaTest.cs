/*
 * Single callback, OnAlphaHit, for objects that react to an alpha hit.
 */
using UnityEngine;

public interface IHitAlphaTest
{
	void OnAlphaHit();
}
