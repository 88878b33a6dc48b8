/*
 * Builds commands that show an ad. Plain commands come straight from the injected WatchAdsCommand
 * factory. The overload that takes an event ID wraps that command so its analytics event fires
 * just before a permitted execution. The wrapper forwards readiness checks and change
 * subscriptions to the inner command, so listeners see the inner command's state.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Command;
using JetBrains.Annotations;
using Evdarel.Analytics.API;

namespace Evdarel.Ads
{
    [UsedImplicitly]
    public sealed class AdsCommandsFactory : IAdsCommandFactory
    {
        private readonly WatchAdsCommand.Factory _factory;
        private readonly IAnalyticsApi _analyticsApi;

        public AdsCommandsFactory(WatchAdsCommand.Factory factory, IAnalyticsApi analyticsApi)
        {
            _factory = factory.AssertNotNull();
            _analyticsApi = analyticsApi.AssertNotNull();
        }

        public ICommand Create(AdsCallbacks callbacks)
        {
            return _factory.Create(callbacks);
        }

        public ICommand Create(AnalyticsEventID eventID, AdsCallbacks callbacks)
        {
            return new AnalyticsDecorator(Create(callbacks), eventID, _analyticsApi);
        }

        private class AnalyticsDecorator : ICommand
        {
            private readonly ICommand _command;
            private readonly AnalyticsEventID _eventID;
            private readonly IAnalyticsApi _analyticsApi;

            public event CommandChangeNotification CanExecuteChanged
            {
                // Subscribers are attached directly to the inner command, so a later removal
                // reaches the same invocation list.
                add => _command.CanExecuteChanged += value;
                remove => _command.CanExecuteChanged -= value;
            }

            public AnalyticsDecorator(ICommand command, AnalyticsEventID eventID, IAnalyticsApi analyticsApi)
            {
                _command = command;
                _eventID = eventID;
                _analyticsApi = analyticsApi;
            }

            public bool CanExecute()
            {
                return _command.CanExecute();
            }

            public void Execute()
            {
                // Checking first keeps the event from being reported when the inner command would
                // not run.
                if (!CanExecute())
                {
                    return;
                }

                _analyticsApi.TriggerEvent(_eventID);
                _command.Execute();
            }
        }
    }
}
