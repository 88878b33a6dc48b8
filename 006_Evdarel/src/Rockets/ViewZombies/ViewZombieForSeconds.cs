/*
 * Keeps the object visible for a fixed time after teardown. TearDown detaches the transform,
 * creates a new completion subject, resets the timer and subscribes to the loop manager. OnUpdate
 * accumulates time and completes the subject once the timer reaches _zombieTime. Unzombify stops
 * updates and reattaches the transform.
 */
using System;
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Evdarel.Rockets.View;
using Evdarel.Utilities;
using Evdarel.VisualUtilities;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using Zenject;

namespace Evdarel.Rockets.ViewZombies
{
    public sealed class ViewZombieForSeconds : MonoBehaviour, ITearDownView, IViewZombie, IUpdateable
    {
        [SerializeField] private float _zombieTime;
        /// <summary>
        /// When set, the timer uses Unity's Time.deltaTime instead of the deltaTime passed in by
        /// the loop manager.
        /// </summary>
        [SerializeField] private bool _noTimeScaling;
        
        private float _timer;
        private AsyncSubject<Unit> _completion;
        private ILoopManager _updateManager;
        
        private DetachObject _detachObject;
        public int UpdatePriority => 0;

        public IObservable<Unit> WaitForCompletion => _completion;

        [UsedImplicitly]
        [Inject]
        public void Init(ILoopManager updateManager)
        {
            _updateManager = updateManager;
        }

        private void Awake()
        {
            _detachObject = new DetachObject(transform);
        }

        public void TearDown()
        {
            _detachObject.Detach();
            _completion = new AsyncSubject<Unit>();
            _timer = 0;
            _updateManager.SubscribeTimeDependant(this);
        }
        private void OnDestroy()
        {
            _updateManager.UnsubscribeTimeDependant(this);
        }

        public void OnUpdate(float deltaTime)
        {
            _timer += _noTimeScaling ? Time.deltaTime : deltaTime;
            // For example, with _zombieTime set to 2 and 0.5-second frames, completion fires on
            // the fourth update. A value of zero or less completes on the first update.
            if (_timer >= _zombieTime)
            {
                _completion.OnCompletedWithValue(default);
                _updateManager.UnsubscribeTimeDependant(this);
            }
        }

        public void Unzombify()
        {
            _updateManager.UnsubscribeTimeDependant(this);
            _detachObject.Reattach();
        }
    }
}
