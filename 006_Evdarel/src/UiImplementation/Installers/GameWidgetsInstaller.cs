/*
 * Zenject installer that binds DoomsdayClockPresenter as one eagerly created instance under its
 * interfaces and its own type. It also binds the cross-promo animation assigned in the inspector.
 */
using Evdarel.CrossPromotion;
using Evdarel.UiImplementation.Widgets;
using UnityEngine;
using Zenject;

namespace Evdarel.UiImplementation.Installers
{
    public class GameWidgetsInstaller : MonoInstaller
    {
        [SerializeField]
        private GameEndCrossPromoAnimation _crossPromoAnimation;
        
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<DoomsdayClockPresenter>().AsSingle().NonLazy();
            Container.BindInstance(_crossPromoAnimation).AsSingle();
        }
    }
}
