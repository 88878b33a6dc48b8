/*
 * A saved expansion of one nation into one country for one superpower, holding the nation, the
 * timing action and both ids. Link ties lifetimes together: disposing the nation or the action
 * disposes this model, and disposing this model disposes the action. The injected constructor adds
 * serialization for the four properties; the plain constructor leaves that list empty.
 */
using System;
using System.Collections.Generic;
using Ralvevik.MVRP.Model;
using Evdarel.GameActions;
using Evdarel.Nations;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Expanding
{
    /// <summary>
    /// A nation's expansion into a country; it ends with its action, and with the nation.
    /// </summary>
    [UsedImplicitly]
    public class ExpansionModel : SerializableModel<ExpansionModel>, IExpansion
    {
        /// <summary>
        /// A model built through this constructor alone keeps an empty serialization list, so none
        /// of its properties are written.
        /// </summary>
        public ExpansionModel(int id, INation expandingNation, IGameAction action, int targetCountryId, int superpowerId) : base(id)
        {
            TargetCountryId = targetCountryId;
            SuperpowerId = superpowerId;
            Link(expandingNation, action);
            RegisterDataStreams(this);
        }

        [Inject]
        public ExpansionModel(int id, INation expandingNation, IGameAction action, int targetCountryId, int superpowerId,
                              NationPropertySerializationFactory nationPropSerializationFactory,
                              GameActionPropertySerializationFactory actionPropSerializationFactory)
            : this(id, expandingNation, action, targetCountryId, superpowerId)
        {
            // Each id is written as four bytes from BitConverter and read back with ReadInt. The
            // nation and the action are restored through Link, which leaves the other reference as
            // it is.
            SerializationStrategy.AddRange(new[]
            {
                new PropertySerialization(nameof(TargetCountryId), () => BitConverter.GetBytes(TargetCountryId), c => TargetCountryId = c.ReadInt()),
                new PropertySerialization(nameof(SuperpowerId), () => BitConverter.GetBytes(SuperpowerId), c => SuperpowerId = c.ReadInt()),
                nationPropSerializationFactory.Create(nameof(ExpandingNation), () => ExpandingNation, n => Link(n, Action)),
                actionPropSerializationFactory.Create(nameof(Action), () => Action, a => Link(ExpandingNation, a))
            });
        }

        public INation ExpandingNation { get; private set; }
        public IGameAction Action { get; private set; }
        public int TargetCountryId { get; private set; }
        public int SuperpowerId { get; private set; }

        protected sealed override List<PropertySerialization> SerializationStrategy { get; } = new List<PropertySerialization>();

        private void Link(INation nation, IGameAction action)
        {
            // Subscribes only to a new, non-null object, so linking the same nation or action
            // again, as loading can, adds no second handler.
            if (nation != null && nation != ExpandingNation)
            {
                nation.Disposing += CascadeDispose;
            }

            if (action != null && action != Action)
            {
                action.Disposing += CascadeDispose;
                Disposing += _ => action.Dispose();
            }

            ExpandingNation = nation;
            Action = action;
        }
    }
}
