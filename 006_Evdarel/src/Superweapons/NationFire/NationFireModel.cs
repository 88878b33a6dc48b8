/*
 * Holds the serializable state of one burning nation: the nation and the game action for its
 * current burn phase. The controller treats a null BurningAction as a finished phase. The model
 * hooks CascadeDispose to the nation's Disposing event, both on construction and whenever
 * deserialization assigns a nation. The plain constructor leaves the serialization list empty. The
 * injected constructor runs it first and then adds entries for BurningAction and Nation.
 */
using System.Collections.Generic;
using Ralvevik.MVRP.Model;
using Evdarel.GameActions;
using Evdarel.Nations;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Superweapons.NationFire
{
    [UsedImplicitly]
    public class NationFireModel : SerializableModel<NationFireModel>, INationFire
    {
        private readonly SingleModelProperty<IGameAction> _burningAction;

        protected sealed override List<PropertySerialization> SerializationStrategy { get; }

        public INation Nation { get; private set; }

        public IGameAction BurningAction
        {
            get => _burningAction.Value;
            set => _burningAction.Value = value;
        }

        public NationFireModel(int id, INation nation) : base(id)
        {
            Nation = nation;
            // Guarded because the nation may be null, in which case no cascade hook is attached
            // until SetNation assigns one.
            if (Nation != null) Nation.Disposing += CascadeDispose;

            _burningAction = new SingleModelProperty<IGameAction>();

            // Created empty here so the injected constructor, which chains to this one, can append
            // its entries afterwards.
            SerializationStrategy = new List<PropertySerialization>();
            RegisterDataStreams(this);
        }

        [Inject]
        public NationFireModel(int id, INation nation,
                               NationPropertySerializationFactory nationSerializationFactory,
                               GameActionPropertySerializationFactory gameActionSerializationFactory) : this(id, nation)
        {
            // Nation is restored through SetNation rather than a plain setter, so a loaded model
            // also gets the cascade subscription.
            SerializationStrategy.AddRange(new PropertySerialization[]
            {
                gameActionSerializationFactory.Create(nameof(BurningAction), 
                    () => BurningAction, serializedAction => BurningAction = serializedAction),

                nationSerializationFactory.Create(nameof(Nation), 
                    () => Nation, SetNation),
            });
        }

        private void SetNation(INation serializedNation)
        {
            Nation = serializedNation;
            if (Nation != null) Nation.Disposing += CascadeDispose;
        }
    }
}
