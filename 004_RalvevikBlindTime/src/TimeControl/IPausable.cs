/*
 * Holds a settable pause flag that pausing code reads and writes.
 */
namespace Ralvevik.BlindTime.TimeControl {
    public interface IPausable {
        bool IsPaused { get; set; }
    }
}
