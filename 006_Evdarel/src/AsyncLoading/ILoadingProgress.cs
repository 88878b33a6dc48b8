/*
 * Publishes loading progress as an observable stream of float values.
 */
using System;

namespace Evdarel.AsyncLoading
{
	public interface ILoadingProgress
	{
		IObservable<float> Progress { get; }
    }
}
