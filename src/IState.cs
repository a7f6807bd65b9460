/*
 * Status of convertible type T plus a change event passing the concrete U.
 */
using System;

public interface IState<T, U> : IStateBase where T : IConvertible where U : IState<T, U>
{
	event Action<U> onStatusChanged;
	T Status { get; set; }
}
