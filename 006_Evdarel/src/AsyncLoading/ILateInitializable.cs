/*
 * Exposes a single parameterless, synchronous Initialize method.
 */
namespace Evdarel.AsyncLoading
{
	public interface ILateInitializable
    {
		void Initialize();
	}
}
