/*
 * Fails an input or passes it a signal; TSignal is contravariant.
 */
namespace Evdarel.GlobeInput
{
    public interface IControllableInput<in TSignal>
    {
        void Fail();
        void Pass(TSignal signal);
    }
}
