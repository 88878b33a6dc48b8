/*
 * Shows a dome for each storm. When the view factory becomes available, the dome is placed at the
 * area center and scaled in, and a despawn is scheduled on the storm's action. Each time the
 * area's "Action" property changes, the weapon effects are set up again. Views and subscriptions
 * live in Subscriptions, so they are released with the presenter.
 */
using System;
using Evdarel.GameActions;
using Evdarel.Rockets;
using Evdarel.Rockets.Effects;
using Evdarel.Utilities;
using JetBrains.Annotations;
using UniRx;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Presenter;
using UnityEngine;
using Zenject;

namespace Evdarel.Superweapons.KaliStorm
{
[UsedImplicitly]
public sealed class KaliStormReactivePresenterFactory : ReactivePresenterFactory<KaliStormModel, KaliStormReactivePresenter> { }

[UsedImplicitly]
public class KaliStormReactivePresenter : ReactivePresenter<KaliStormModel>
{
    /// <summary>
    /// Spawn and despawn each take this share of the storm's duration, e.g. a 20-second storm
    /// scales over 2 seconds.
    /// </summary>
    private const float ANIMATION_TIME_RATIO = 0.1f;

    private readonly IActionCallbacksInput _callbacksInput;
    private readonly WeaponViewRepository _viewRepository;
        
    public KaliStormReactivePresenter(KaliStormModel model) : base(model) {  }

    [Inject]
    public KaliStormReactivePresenter(KaliStormModel model, WeaponViewRepository viewRepository, IActionCallbacksInput callbacksInput) : base(model)
    {
        _callbacksInput = callbacksInput.AssertNotNull();
        _viewRepository = viewRepository.AssertNotNull();
    }
        
    protected override void BindDataSourceImpl(KaliStormModel model)
    {
        _viewRepository.Subscribe(factory =>
            {
                KaliStormView view = MakeView(factory, model.Aoe.Center);

                float animationTime = ANIMATION_TIME_RATIO * model.Aoe.Action.Duration;
                view.PlaySpawnAnimation(animationTime);
                // The despawn is tied to the storm action at 0.9 and uses the same animation time
                // as the spawn.
                _callbacksInput.AddCallback(model.Aoe.Action, 0.9f, () => view.PlayDespawnAnimation(animationTime));
                    
                model.Aoe.GetProperty<IGameAction>("Action")
                    .Subscribe(action => EffectsHelper.SetupSuperweaponEffects(view, action, Subscriptions))
                    .AddTo(Subscriptions);
            })
            .AddTo(Subscriptions);
    }

    private KaliStormView MakeView(IFactory<WeaponTypeLevel, MonoDisposablePoolItem> factory, Vector3 aoeCenter)
    {
        MonoDisposablePoolItem view = factory.Create(new WeaponTypeLevel(WeaponType.KaliStormDome, 0));

        Transform t = view.transform;
        // Aligns the dome's up axis with the surface normal at the center before placing it there.
        t.up = aoeCenter.normalized;
        t.position = aoeCenter;
            
        // Adding the pooled view to Subscriptions releases it when the presenter's subscriptions
        // are disposed.
        Subscriptions.Add(view);
            
        return view.GetComponent<KaliStormView>();
    }
}
}
