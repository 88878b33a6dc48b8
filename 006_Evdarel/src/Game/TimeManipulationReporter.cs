/*
 * Turns time-scale events into the game window's fast-forward indicator. A FastForward event shows
 * the indicator, SlowDown and Reset hide it, and any other event value leaves it as it is.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.UiImplementation.Windows;

namespace Evdarel.Game
{
    public class TimeManipulationReporter : ITimeManipulationReporter
    {
        private readonly GameWindow _gameWindow;

        public TimeManipulationReporter(GameWindow gameWindow)
        {
            _gameWindow = BlindAssertions.AssertNotNull(gameWindow);
        }

        public void OnTimeScaleChanged(TimeEventType timeEvent)
        {
            switch (timeEvent)
            {
                case TimeEventType.FastForward:
                    _gameWindow.ShowFastForwardView(true);
                    break;
                // Slowing down counts as leaving fast-forward, so the indicator is hidden just as
                // on Reset.
                case TimeEventType.SlowDown:
                case TimeEventType.Reset:
                    _gameWindow.ShowFastForwardView(false);
                    break;
            }
        }
    }
}
