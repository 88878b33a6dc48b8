/*
 * Presents a SemeyModel in the scene. Once the weapon view repository supplies a view factory, it
 * spawns a level-one SemeyLauncher view at the model's start, turned toward its target, and wires
 * model changes to animations. Everything it creates is added to Subscriptions, so it lives as
 * long as the presenter's bindings. A Deconstruct action becoming active plays the end animation,
 * and each change of ChildrenLaunched plays a shot.
 */
using System;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Presenter;
using Evdarel.GameActions;
using Evdarel.Rockets;
using Evdarel.Rockets.Effects;
using Evdarel.Utilities;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using Zenject;

namespace Evdarel.Superweapons.SemeyLauncher
{
    [UsedImplicitly]
    public sealed class SemeyReactivePresenter : ReactivePresenter<SemeyModel>
    {
        private readonly WeaponViewRepository _weaponRepository;
        /// <summary>
        /// Holds the last ChildrenLaunched value that triggered a shot, so a repeat of the same
        /// count is ignored.
        /// </summary>
        private int _previousChildLaunched;

        public SemeyReactivePresenter(SemeyModel model) : base(model)
        {
        }

        [Inject]
        public SemeyReactivePresenter
        (
            SemeyModel model,
            WeaponViewRepository weaponRepository
        ) : this(model)
        {
            _weaponRepository = weaponRepository.AssertNotNull();
        }

        protected override void BindDataSourceImpl(SemeyModel model)
        {
            _weaponRepository.Subscribe(viewFactory =>
            {
                var semeyView = viewFactory.Create(new WeaponTypeLevel(WeaponType.SemeyLauncher, Level.One)).Also(v => v
                    .AddTo(Subscriptions));
                var viewTransform = semeyView.transform;
                viewTransform.position = model.Start;
                var rotation = SemeyUtility.FaceTargetWithUpPrimary(model.Target, model.Start);
                viewTransform.rotation = rotation;

                new EffectsSubPresenter(model.Action, semeyView.GetComponent<IEffectsTrigger>())
                    .AddTo(Subscriptions);

                var animationView = semeyView.GetComponentInChildren<SemeyView>();
                animationView.OnSemeyStart();

                model.Action.WhenType(GameActionType.Deconstruct)
                    .GetProperty<bool>(nameof(IGameAction.IsActive))
                    .IsTrue()
                    .Subscribe(_ => animationView.OnSemeyEnd())
                    .AddTo(Subscriptions);

                // Seeded with the current count, so that if the property emits its present value
                // on subscription, no shot is played for it.
                _previousChildLaunched = model.ChildrenLaunched;
                var missileView = semeyView.GetComponentInChildren<SemeyMissileView>();
                model.GetProperty<Int32>(nameof(SemeyModel.ChildrenLaunched))
                    .Where(childrenLaunched => childrenLaunched != _previousChildLaunched)
                    .Subscribe(childrenLaunched =>
                    {
                        _previousChildLaunched = childrenLaunched;
                        animationView.OnSemeyShoot();
                        // Counts start at one for the first shot, so the missile index is
                        // zero-based: going from 0 to 1 launched children fires missile 0.
                        missileView.OnSemeyShoot(childrenLaunched - 1);
                    })
                    .AddTo(Subscriptions);
            });
        }
    }
}
