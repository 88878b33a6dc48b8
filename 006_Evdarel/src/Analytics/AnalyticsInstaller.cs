using com.adjust.sdk;
using Evdarel.Analytics.AdjustAnalytics;
using UnityEngine;
using Zenject;

namespace Evdarel.Analytics
{
    /// <summary>
    /// Binds the analytics manager (also as IAnalyticsApi for ads) and its Adjust handler.
    /// </summary>
    public sealed class AnalyticsInstaller : MonoInstaller
    {
        [SerializeField] private AdjustTokenData _adjustTokenData;

        public override void InstallBindings()
        {
            Container.Bind<IAnalyticsHandler>().To<AdjustAnalyticsHandler>().AsSingle().WithArguments(_adjustTokenData,
                new AdjustConfig(_adjustTokenData.AppToken, AdjustEnvironment.Production));
            Container.BindInterfacesAndSelfTo<AnalyticsManager>().AsSingle();
        }
    }
}
