/*
 * Pauses or resumes a managed set of pausable objects together.
 */
namespace Ralvevik.BlindTime.TimeControl {
    public interface IPause {
        void Pause();
        void Unpause();
        void AddPausable(IPausable pausable);
        void RemovePausable(IPausable pausable);
    }
}
