/*
 * Decides whether to run a subclass's Override when it calls Apply, using serialized build-symbol
 * flags and a platform list. None runs only when no chosen symbol is defined and the current
 * platform is unlisted. Any runs when no symbols are chosen, when any chosen symbol is defined, or
 * when the platform is listed. All needs every chosen symbol and a listed platform.
 */
using System.Linq;
using Evdarel.Utilities.Logging;
using UnityEngine;

namespace Evdarel.PlatformUtils
{
    public abstract class PlatformDependent : MonoBehaviour
    {
        [SerializeField] private Validate _validateMode;
        [SerializeField] private PreprocessorSymbols _symbols;
        [SerializeField] private RuntimePlatform[] _platforms;

        private enum Validate
        {
            None,
            Any,
            All
        }

        protected abstract void Override();

        protected void Apply()
        {
            var perform = false;

            switch (_validateMode)
            {
                case Validate.None:
                    perform = (_symbols & Preprocessor.CurrentFlags) is 0 &&
                              !_platforms.Contains(UnityEngine.Application.platform);
                    break;

                case Validate.Any:
                    perform = _symbols is 0 ||
                              (_symbols & Preprocessor.CurrentFlags) is not 0 ||
                              _platforms.Contains(UnityEngine.Application.platform);
                    break;

                case Validate.All:
                    // With no symbols chosen, the flag test is trivially true, so only the
                    // platform list decides.
                    perform = (_symbols & Preprocessor.CurrentFlags) == _symbols &&
                              _platforms.Contains(UnityEngine.Application.platform);
                    break;

                default:
                    BlindLog.Error($"Unknown validation mode: {_validateMode}!");
                    break;
            }

            if (perform)
            {
                Override();
            }
        }

        protected virtual void OverrideEditor() => Override();
    }
}
