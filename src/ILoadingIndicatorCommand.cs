/*
 * A command run through Process that reports completion through isDone.
 */
using UnityEngine;

public interface ILoadingIndicatorCommand
{
	bool isDone { get; }

	void Process();
}
