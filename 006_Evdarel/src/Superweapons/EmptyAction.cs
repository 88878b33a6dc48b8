/*
 * Null-object game action that is already finished: Completed state, progress 1, active, with
 * pause, interrupt and storage hooks doing nothing. Instances are made only through Create with an
 * owner id. Observing the State property emits Completed once; every other property label gives an
 * empty stream.
 */
using System;
using System.Collections.Generic;
using Evdarel.Application;
using Evdarel.GameActions;

namespace Evdarel.Superweapons
{
    public sealed class EmptyAction : NullModel, IGameAction
    {
        public static IGameAction Create(int owner)
        {
            return new EmptyAction(owner);
        }

        private EmptyAction(int owner)
        {
            Owner = owner;
        }

        public int   Owner   { get; }
        public float Duration => 1;

        public GameActionType Type => GameActionType.None;

        public float            SpeedMultiplier { get; set; } = 1;
        public float            Progress        { get; set; } = 1;
        public bool             IsActive        { get; set; } = true;
        public bool             IsParent        => false;
        public bool             IsChild         => false;
        public GameActionState  State           { get; set; } = GameActionState.Completed;
        public IList<IGameAction> InnerActions  { get; } = new List<IGameAction>();


        /// <summary>
        /// Returns itself for any requested type, so callers never get null here.
        /// </summary>
        public IGameAction WhenType(GameActionType type) => this;
        public void        Pause(bool                   isPaused)        { }
        public void        Interrupt()                  { }
        public void        OnAddedToStorage()           { }
        
        public override IObservable<T> GetProperty<T>(string label)
        {
            // The double cast assumes the caller asks for T as GameActionState; any other T with
            // the "State" label fails at the cast.
            if (label == nameof(State)) return (IObservable<T>)(object)UniRx.Observable.Return(State);
            return UniRx.Observable.Empty<T>();
        }
    }
}
