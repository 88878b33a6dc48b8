/*
 * Serializable model of a Semey launcher with a fixed start, target and owner, plus a
 * launched-children counter and a game action held in observable properties. The injected
 * constructor copies SemeyData into the properties. It then fills SerializationStrategy with one
 * entry per property, each pairing a byte writer with a reader that assigns the value back through
 * the setter. Disposing the model also disposes its action.
 */
using System;
using System.Collections.Generic;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Serialization;
using Evdarel.Serialization;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Evdarel.Superweapons.SemeyLauncher
{
    [UsedImplicitly]
    public class SemeyModel : SerializableModel<SemeyModel>, ISemey
    {
        #region Properties

        public Vector3 Start { get; private set; }

        public Vector3 Target { get; private set; }

        public Int32 Owner { get; private set; }

        /// <summary>
        /// Kept in a SingleProperty so presenters can observe it by property name;
        /// SemeyReactivePresenter watches it to play shot animations.
        /// </summary>
        private readonly SingleProperty<Int32> _childrenLaunched = new SingleProperty<Int32>();

        public Int32 ChildrenLaunched
        {
            get => _childrenLaunched.Value;
            set => _childrenLaunched.Value = value;
        }

        private readonly SingleModelProperty<Evdarel.GameActions.IGameAction> _action =
            new SingleModelProperty<Evdarel.GameActions.IGameAction>();

        public Evdarel.GameActions.IGameAction Action
        {
            get => _action.Value;
            // Moves the CascadeDispose hook from the old action to the new one, so only the
            // current action's Disposing event reaches this model; a null on either side is
            // skipped.
            set
            {
                if (_action.Value != null)
                    _action.Value.Disposing -= CascadeDispose;
                _action.Value = value;
                if (_action.Value != null)
                    _action.Value.Disposing += CascadeDispose;
            }
        }

        protected sealed override List<PropertySerialization> SerializationStrategy { get; } =
            new List<PropertySerialization>();

        #endregion

        public SemeyModel(Int32 id, SemeyData data) : base(id)
        {
            Disposing += _ => Action?.Dispose();

            RegisterDataStreams(this);
        }

        [Inject]
        public SemeyModel
        (
            Int32 id,
            SemeyData data,
            SerializationUtility serialization,
            Evdarel.GameActions.GameActionPropertySerializationFactory actionPropSerializationFactory
        )
            : this(id, data)
        {
            Start = data.Start;
            Target = data.Target;
            Owner = data.Owner;
            Action = data.Action;
            // Owner and ChildrenLaunched are written as the four bytes BitConverter gives in
            // machine byte order and read back with ReadInt; Action uses the serialization built
            // by the game action factory.
            SerializationStrategy.AddRange(new[]
            {
                new PropertySerialization("Start", () => serialization.SerializeVector3(() => Start),
                    c => Start = c.ReadVector3()),
                new PropertySerialization("Target", () => serialization.SerializeVector3(() => Target),
                    c => Target = c.ReadVector3()),
                new PropertySerialization("Owner", () => BitConverter.GetBytes(Owner), c => Owner = c.ReadInt()),
                new PropertySerialization("ChildrenLaunched", () => BitConverter.GetBytes(ChildrenLaunched),
                    c => ChildrenLaunched = c.ReadInt()),
                actionPropSerializationFactory.Create("Action", () => Action, a => Action = a)
            });
        }
    }
}
