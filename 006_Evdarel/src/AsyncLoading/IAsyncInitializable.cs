/*
 * Asynchronous initialization returning a Result, with a reactive float progress that can be read
 * while it runs.
 */
using UniRx;
using System.Threading.Tasks;

namespace Evdarel.AsyncLoading
{
	public interface IAsyncInitializable
	{
		IReadOnlyReactiveProperty<float> Progress { get; }

		Task<Result> InitializeAsync();
	}
}
