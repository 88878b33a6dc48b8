/*
 * Drives an Iron Dome's firing from the game loop. The handler joins the loop while the dome's
 * area of effect reports IsActive as true and leaves it on later false values. On each update it
 * counts the dome's cooldown down. When the cooldown has run out and OffendersInRange is not
 * empty, it assigns one target per SAM and resets the cooldown to a value read from the data
 * repository. OffendersInRange is public and is not filled here.
 */
using System;
using System.Collections.Generic;
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.BlindUtilities.Science;
using Ralvevik.DataManagement;
using Ralvevik.MVRP.Model;
using Evdarel.Rockets.Offenders;
using Evdarel.Utilities;
using JetBrains.Annotations;
using UniRx;
using Zenject;

namespace Evdarel.Superweapons.IronDome
{
    [UsedImplicitly]
    public sealed class IronDomeHandler : IDisposable, IUpdateable
    {
        [UsedImplicitly]
        public sealed class Factory : PlaceholderFactory<IIronDome, IronDomeHandler>
        {
        }

        private readonly IIronDome _ironDome;
        private readonly ILoopManager _loopManager;
        private readonly CompositeDisposable _subscriptions;
        public readonly List<IOffender> OffendersInRange;
        private readonly float _baseCooldown;

        public int UpdatePriority => 5;

        public IronDomeHandler(IIronDome ironDome, ILoopManager loopManager, IronDomeShootCommand.Factory shootCommandFactory, IDataRepositoryReader repositoryReader)
        {
            _ironDome = ironDome;
            // Gives the dome model a new shoot command for each handler that is created.
            _ironDome.ShootCommand = shootCommandFactory.Create();
            _subscriptions = new CompositeDisposable();
            _loopManager = loopManager.AssertNotNull();
            var isActiveDataStream = _ironDome.AreaOfEffect.Action.WhenType(GameActions.GameActionType.Spawn)
                                                                    .GetProperty<bool>("IsActive");
            isActiveDataStream.IsTrue()
                                .Subscribe(_ => _loopManager.SubscribeTimeDependant(this)).AddTo(_subscriptions);
            // Skip(1) drops the first false value from the stream; only later false values remove
            // the handler from the loop.
            isActiveDataStream.IsFalse()
                                .Skip(1)
                                .Subscribe(_ => _loopManager.UnsubscribeTimeDependant(this)).AddTo(_subscriptions);

            OffendersInRange = new List<IOffender>();
            // Read once. Every distribution of targets resets the dome's Cooldown to this value.
            _baseCooldown = repositoryReader.Read(" IronDome", "ShotCooldown").GetFloat();
        }

        public void Dispose()
        {
            _subscriptions.Dispose();
            // Also runs when the handler never joined the loop, such as when IsActive was never
            // true.
            _loopManager.UnsubscribeTimeDependant(this);
        }

        public void OnUpdate(float deltaTime)
        {
            // The cooldown keeps falling while no offenders are in range, so it can go negative.
            // The next offender is then handled on the first update after it appears. For example,
            // with a base of 2 and a deltaTime of 0.5, four updates pass between distributions.
            _ironDome.Cooldown -= deltaTime;
            if (_ironDome.Cooldown > 0 || OffendersInRange.Count == 0) return;
            DistributeTargets();
            _ironDome.Cooldown = _baseCooldown;
        }

        private void DistributeTargets()
        {
            // Targets are rebuilt from scratch each time, so offenders from an earlier
            // distribution do not carry over.
            _ironDome.Targets.Clear();
            var offendersCount = OffendersInRange.Count;
            // Leaves Targets empty and keeps Mod from receiving a zero count.
            if (offendersCount == 0) return;
            // Adds one target per SAM and picks offenders by i.Mod(offendersCount). With 3 SAMs
            // and 2 offenders, the indices are 0 mod 2, 1 mod 2 and 2 mod 2, which gives offenders
            // 0, 1, 0.
            for (var i = 0; i < _ironDome.SamsCount; i++)
            {
                _ironDome.Targets.Add(OffendersInRange[i.Mod(offendersCount)]);
            }
        }
    }
}
