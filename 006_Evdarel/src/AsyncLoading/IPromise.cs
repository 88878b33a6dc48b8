/*
 * Observable value that reports whether it is ready and exposes that value; covariant in its type.
 */
using System;

namespace Evdarel.AsyncLoading
{
	public interface IPromise<out TPromised> : IObservable<TPromised>
	{
		bool IsReady { get; }
		TPromised Value { get; }
    }
}
