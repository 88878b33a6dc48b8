/*
 * Analytics entry points: fire an event with or without game data, set opt-out, and start or stop
 * a session.
 */
using Evdarel.Analytics.API;

namespace Evdarel.Analytics
{
	public interface IAnalyticsHandler
	{
		void TriggerEvent(AnalyticsEventID eventID);

		void TriggerEventWithGameData(AnalyticsEventID eventID, GameEventData gameEventData);

		void SetOptOut(bool optOut);

		void StartSession();

		void StopSession();
	}
}
