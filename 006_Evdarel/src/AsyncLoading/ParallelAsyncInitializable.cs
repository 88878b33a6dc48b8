/*
 * Groups several IAsyncInitializables into one step that starts all of them at once and waits for
 * every one to finish. Its progress is the equally weighted progress of the members.
 */
using System.Linq;
using System.Threading.Tasks;
using UniRx;

namespace Evdarel.AsyncLoading
{
    public sealed class ParallelAsyncInitializable : IAsyncInitializable
    {
        private readonly IAsyncInitializable[] _initializables;
        public IReadOnlyReactiveProperty< float > Progress { get; }

        public ParallelAsyncInitializable(params IAsyncInitializable[] initializables)
        {
            _initializables = initializables;
            Progress = new ProgressReactiveProperty(initializables);
        }
        
        public async Task<Result> InitializeAsync()
        {
            Result[] results = await Task.WhenAll((from i in _initializables select i.InitializeAsync()).ToArray());
            
            for (int i = 0; i < results.Length; i++)
            {
                Result result = results[i];
                
                // Any status other than Ok counts as failure; the first such result in array order
                // is returned, not the first to finish.
                if (result.Status != Data.PersistentData.IO.Status.Ok)
                    return result;
            }

            return Result.CreateOk();
        }
    }
}
