/*
 * Visitor taking and returning a Transform, with a bool-returning Transform callback event.
 */
using UnityEngine;

public delegate bool VisitorCallback(Transform node);


public interface IVisitor
{
	event VisitorCallback Callback;

	Transform Visit(Transform node);

}
