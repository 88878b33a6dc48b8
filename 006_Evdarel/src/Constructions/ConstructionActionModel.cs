/*
 * Holds a construction order as a serializable model: weapon type, amount, target nation and the
 * game action behind it, with the model's lifetime tied to that nation and action. The plain
 * constructor sets the fields and wires up disposal. The injected constructor chains to it first
 * so the serialization list exists, then adds one entry per property so a restored model can
 * rebuild its references.
 */
using System;
using Ralvevik.MVRP.Model;
using Evdarel.GameActions;
using Evdarel.Nations;
using Evdarel.Rockets;
using JetBrains.Annotations;

namespace Evdarel.Constructions
{
    [UsedImplicitly]
    public class ConstructionActionModel : SerializableModel<ConstructionActionModel>, IConstructionAction
    {
        protected sealed override System.Collections.Generic.List<PropertySerialization> SerializationStrategy { get; }

        
        [Zenject.InjectAttribute]
        public ConstructionActionModel(int id, Evdarel.Rockets.WeaponType weapon, Evdarel.Nations.INation nation,
            int amount, Evdarel.GameActions.IGameAction action, NationPropertySerializationFactory nationPropertySerializationFactory,
            GameActionPropertySerializationFactory gameActionPropSerializationFactory)
            : this(id, weapon, nation, amount, action)
        {
            SerializationStrategy.AddRange(new PropertySerialization[]
            {
                new PropertySerialization("Weapon", () => BitConverter.GetBytes((int) Weapon),
                    c => Weapon = (WeaponType) c.ReadInt()),
                new PropertySerialization("Amount", () => BitConverter.GetBytes(Amount),
                    c => Amount = c.ReadInt()),    
                nationPropertySerializationFactory.Create("Nation", () => Nation, c =>
                {
                    // A restored nation disposes this model when the nation itself is disposed.
                    Nation = c;
                    if (Nation != null)
                        Nation.Disposing += _ => Dispose();
                }),  
                gameActionPropSerializationFactory.Create("Action", () => Action, c =>
                {
                    // A restored action and this model are linked both ways, so disposing either
                    // one also disposes the other.
                    Action = c;
                    if (Action != null)
                    {
                        Action.Disposing += _ => Dispose();
                        Disposing += _ => Action.Dispose();
                    }
                }) 
            });
        }
            
        public Evdarel.Rockets.WeaponType Weapon { get; private set; }
        public Evdarel.Nations.INation    Nation { get; private set; }
        public int    Amount { get; private set; }
        public Evdarel.GameActions.IGameAction Action { get; private set; }

        public ConstructionActionModel(int id, WeaponType weapon, INation nation, int amount, IGameAction action)
            : base(id)
        {
            SerializationStrategy = new System.Collections.Generic.List<PropertySerialization>();
            Weapon                = weapon;
            Nation                = nation;
            Amount                = amount;
            Action = action;

            if (Action != null)
            {
                Action.Disposing += CascadeDispose;
            }

            // The lambda reads Action only when disposal happens, so it disposes whichever action
            // is set then, including one assigned during deserialization.
            Disposing += _ => Action?.Dispose();
            
            RegisterDataStreams(this);
        }
    }
}
