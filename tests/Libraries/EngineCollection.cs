using Xunit;

namespace Tests.Libraries
{
    /// <summary>
    /// Tests that step the engine stand-in share its static frame loop, so they never run in parallel.
    /// </summary>
    [CollectionDefinition(NAME, DisableParallelization = true)]
    public class EngineCollection
    {
        public const string NAME = "Engine loop";
    }
}
