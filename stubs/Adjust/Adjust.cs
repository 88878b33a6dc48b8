// Stand-in for the Adjust SDK (com.adjust.sdk): no analytics service; what it is asked to send goes to the log.
namespace com.adjust.sdk
{
    public enum AdjustEnvironment
    {
        Sandbox,
        Production
    }

    public class AdjustConfig
    {
        public AdjustConfig(string appToken, AdjustEnvironment environment)
        {
            AppToken = appToken;
            Environment = environment;
        }

        public string AppToken { get; }
        public AdjustEnvironment Environment { get; }
    }

    public class AdjustEvent
    {
        public AdjustEvent(string eventToken) => EventToken = eventToken;

        public string EventToken { get; }
    }

    public static class Adjust
    {
        private static bool _started;
        private static bool _enabled = true;

        public static void start(AdjustConfig adjustConfig)
        {
            _started = true;
            UnityEngine.Debug.Log($"[Adjust] start app token {adjustConfig?.AppToken} ({adjustConfig?.Environment})");
        }

        public static void setEnabled(bool enabled)
        {
            // Kept only in memory here; the real SDK remembers the setting across app launches.
            _enabled = enabled;
            UnityEngine.Debug.Log($"[Adjust] enabled: {enabled}");
        }

        public static void trackEvent(AdjustEvent adjustEvent)
        {
            if (_started && _enabled)
                UnityEngine.Debug.Log($"[Adjust] event {adjustEvent.EventToken}");
        }
    }
}
