/*
 * Sends analytics events to the Adjust SDK, mapping each AnalyticsEventID to a token entry from
 * AdjustTokenData. StartSession starts Adjust with the injected config and sets HandlerActive.
 * StopSession disables Adjust and clears HandlerActive. Event calls are dropped without notice
 * while the handler is inactive or when an ID has no token. SDK exceptions thrown while tracking
 * are logged and not rethrown.
 */
using System;
using com.adjust.sdk;
using Evdarel.Analytics.API;
using Evdarel.Analytics.AdjustAnalytics;
using Evdarel.Utilities.Logging;

namespace Evdarel.Analytics
{
    public sealed class AdjustAnalyticsHandler : IAnalyticsHandler
    {
        /// <summary>
        /// Lookup table from event IDs to token entries; IDs missing from it are never tracked.
        /// </summary>
        private readonly AdjustTokenData _adjustTokenData;
        private readonly AdjustConfig _adjustConfig;

        private bool HandlerActive { get; set; }
        private bool HandlerInitialized { get; set; }

        public AdjustAnalyticsHandler(AdjustTokenData adjustTokenData, AdjustConfig adjustConfig)
        {
            _adjustTokenData = adjustTokenData;
            _adjustConfig = adjustConfig;
            HandlerInitialized = true;
        }

        public void TriggerEvent(AnalyticsEventID eventID)
        {
            // The token lookup runs before the active check, so an unmapped ID returns early in
            // either state.
            if (!_adjustTokenData.TryGetValue(eventID, out AdjustEventToken adjustEvent))
                return;
            
            if(!HandlerActive)
                return;
        
            string eventToken = adjustEvent.EventToken;
            
            try
            {
                Adjust.trackEvent(new AdjustEvent(eventToken));
            }
            catch(Exception e)
            {
                BlindLog.Error(e.ToString());
            }
        }

        public void TriggerEventWithGameData(AnalyticsEventID eventID, GameEventData gameEventData)
        {
            if (!_adjustTokenData.TryGetValue(eventID, out AdjustEventToken adjustEvent))
                return;
            
            if(!HandlerActive)
                return;
            
            string eventToken = adjustEvent.EventToken;
            // The second token is picked by the event's superpower id, so one call records both
            // the generic event and a superpower-specific one.
            string sectorToken = adjustEvent.GetSuperPowerToken(gameEventData.SuperpowerId);

            try
            {
                // The two events go out in order; if the first call throws, the second is skipped
                // and only the error is logged.
                Adjust.trackEvent(new AdjustEvent(eventToken));
                Adjust.trackEvent(new AdjustEvent(sectorToken));
            }
            catch(Exception e)
            {
                BlindLog.Error(e.ToString());
            }
        }

        public void SetOptOut(bool optOut)
        {
        }

        public void StartSession()
        {
            // A session starts only after initialization (the installer hands in the config).
            if(!HandlerInitialized)
                return;
            
            Adjust.start(_adjustConfig);
            Adjust.setEnabled(true);
            // Set only after start and enable return; if Adjust.start throws, the handler stays
            // inactive.
            HandlerActive = true;
        }

        public void StopSession()
        {
            if(!HandlerInitialized)
                return;
            
            Adjust.setEnabled(false);
            HandlerActive = false;
        }
    }
}
