/*
 * Passes analytics calls to every injected handler, in array order. Consent read from the options
 * at construction sets each handler's opt-out and starts or stops its session. Game-data events
 * carry the selected superpower id.
 */
using Evdarel.Analytics.API;
using Evdarel.Data.PersistentData;
using Evdarel.Game;
using Evdarel.Game.Session;
using JetBrains.Annotations;
using Ralvevik.BlindUtilities.DebugUtilities;

namespace Evdarel.Analytics
{
    /// <summary>
    /// Hands every event on to each analytics handler; the player's consent in the options starts
    /// and stops their sessions.
    /// </summary>
    [UsedImplicitly]
    public sealed class AnalyticsManager : IAnalyticsApi
    {
        private readonly IAnalyticsHandler[] _handlers;

        public AnalyticsManager(IAnalyticsHandler[] handlers, IOptionsContainer optionsContainer)
        {
            _handlers = handlers.AssertNotNull();
            // Applied once here, so handlers begin in the saved consent state. Any later change
            // has to come through SetAnalyticsActive.
            SetAnalyticsActive(optionsContainer.AssertNotNull().AnalyticsActive);
        }

        public void SetAnalyticsActive(bool active)
        {
            foreach (IAnalyticsHandler handler in _handlers)
            {
                // Opt-out is set before the session call, so a session that starts already sees
                // the consent state.
                handler.SetOptOut(!active);
                if (active)
                    handler.StartSession();
                else
                    handler.StopSession();
            }
        }

        public void TriggerEvent(AnalyticsEventID eventID)
        {
            foreach (IAnalyticsHandler handler in _handlers)
                handler.TriggerEvent(eventID);
        }

        public void TriggerEventWithGameData(AnalyticsEventID eventID, IGameSessionDescription description)
        {
            // Only the selected superpower is taken from the description.
            var data = new GameEventData(description.SelectedSuperpower);
            foreach (IAnalyticsHandler handler in _handlers)
                handler.TriggerEventWithGameData(eventID, data);
        }

        /// <summary>
        /// The match result is not passed on; only MatchEnd is sent, with the game data.
        /// </summary>
        public void TriggerGameOverEvent(MatchResult result, IGameSessionDescription description) =>
            TriggerEventWithGameData(AnalyticsEventID.MatchEnd, description);
    }
}
