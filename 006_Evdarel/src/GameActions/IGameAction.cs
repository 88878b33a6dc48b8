/*
 * Serializable timed game action with an owner, duration, speed multiplier, progress and state. It
 * can hold inner actions as a parent or be a child, and it can be paused or interrupted.
 */
using System;
using System.Collections.Generic;
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Model;

namespace Evdarel.GameActions
{
    public interface IGameAction : ISerializableModel
    {
        int Owner { get; }
        float Duration { get; }
        float SpeedMultiplier { get; set; }
        GameActionType Type { get; }
        /// <summary>
        /// Default member that returns the action itself, typed as IModel.
        /// </summary>
        IModel Model => this;

        [PutToStub] float Progress { get; set; }


        bool IsActive { get; set; }

        [PutToStub]
        GameActionState State { get; set; }

        IList<IGameAction> InnerActions { get; }

        [PutToStub]
        [DoNotInit]
        bool IsParent { get; }
        
        bool IsChild { get; }

        IGameAction WhenType(GameActionType type);

        void Pause(bool isPaused);

        void Interrupt();
        
        void OnAddedToStorage();
    }
}
