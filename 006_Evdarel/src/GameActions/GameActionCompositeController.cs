/*
 * Watches the action storage for parent actions and disposes each one on a later loop update after
 * its state becomes Completed or Cancelled. The storage Added and Removed events create and drop a
 * state subscription for each action, and the constructor also runs the add path for actions that
 * are already stored. The state callbacks only fill a queue, and OnUpdate disposes the queued
 * actions. Disposal is therefore deferred to the update tick instead of running inside the state
 * notification.
 */
using System;
using System.Collections.Generic;
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.MVRP.Storage;
using JetBrains.Annotations;
using UniRx;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;

namespace Evdarel.GameActions
{
	[UsedImplicitly]
	public sealed class GameActionCompositeController : IDisposable, IUpdateable
	{
		private readonly IEntitiesStorage<IGameAction> _actionsStorage;
		private readonly ILoopManager _loopManager;
		private readonly DictionaryDisposable<IGameAction, CompositeDisposable> _subscriptions;

		private readonly Queue<IGameAction> _disposalQueue;
		public int UpdatePriority => 0;

		public GameActionCompositeController(IEntitiesStorage<IGameAction> actionsStorage, ILoopManager loopManager)
		{
			_subscriptions = new DictionaryDisposable<IGameAction, CompositeDisposable>();
			_actionsStorage = actionsStorage.AssertNotNull();
			_loopManager = loopManager.AssertNotNull();

			_actionsStorage.Added += OnActionAdded;
			_actionsStorage.Removed += OnActionRemoved;

			_loopManager.Subscribe(this);

			// Created before the loop over existing actions: an action already Completed or
			// Cancelled there is queued at once, because the property subscription fires at once.
			_disposalQueue = new Queue<IGameAction>();

			for (var i = 0; i < _actionsStorage.Entities.Count; i++)
			{
				OnActionAdded(_actionsStorage.Entities[i]);
			}
		}


		public void Dispose()
		{
			_subscriptions.Dispose();
			_actionsStorage.Added -= OnActionAdded;
			_actionsStorage.Removed -= OnActionRemoved;
			_loopManager.Unsubscribe(this);
		}

		private void OnActionAdded(IGameAction actionComposite)
		{
			// Only parent actions are tracked. Child actions get no subscription and no
			// OnAddedToStorage call from this controller.
			if (!actionComposite.IsParent)
			{
				return;
			}

			var subscriptions = new CompositeDisposable();
			actionComposite.Model.GetProperty<GameActionState>(GameActionModel.StatePropertyName)
				.Where(state => state == GameActionState.Completed || state == GameActionState.Cancelled)
				.Subscribe(_ => { _disposalQueue.Enqueue(actionComposite); })
				.AddTo(subscriptions);

			_subscriptions.Add(actionComposite, subscriptions);

			// The action is told it was added only after its state subscription is in place, so a
			// state change it makes here is already observed.
			actionComposite.OnAddedToStorage();
		}

		private void OnActionRemoved(IGameAction actionComposite)
		{
			// UniRx DictionaryDisposable.Remove disposes the stored subscriptions, so an action
			// removed from storage before finishing is never queued.
			_subscriptions.Remove(actionComposite);
		}

		public void OnUpdate(float deltaTime)
		{
			// The whole queue is emptied on each tick, so actions that finished since the previous
			// update are all disposed together.
			while (_disposalQueue.Count > 0)
			{
				_disposalQueue.Dequeue().Dispose();
			}
		}
	}
}
