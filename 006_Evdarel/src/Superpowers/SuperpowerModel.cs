/*
 * Holds one superpower's state as reactive properties and persists it through a named list of
 * property serializers. The short constructor creates the empty property holders and registers
 * their data streams. The injected constructor chains to it, then sets starting values, creates
 * the effects blackboard and grudge list, and fills SerializationStrategy. Each entry in that list
 * pairs a property name with a byte writer and a reader that assigns the property back. When the
 * model is disposed, its effects blackboard is disposed with it.
 */
using System;
using System.Collections.Generic;
using Ralvevik.MVRP.Model;
using Evdarel.Bots.Grudges;
using Evdarel.Nations;
using Evdarel.Research.Effects;
using Evdarel.Rockets;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Superpowers
{
    [UsedImplicitly]
    public class SuperpowerModel : SerializableModel<SuperpowerModel>, ISuperpower
    {
        public ISuperpowerData StaticData { get; private set; }
        
        private ModelCollectionProperty<INation> _nations;
        public IList<INation> Nations { get => _nations.Collection; set => _nations = new ModelCollectionProperty<INation>(_nations.Collection, value);  }
        
        private readonly SingleModelProperty<INation> _capital;
        public INation Capital { get => _capital.Value; set => _capital.Value = value; }
        
        private readonly SingleProperty<bool> _isAlive;
        public bool IsAlive { get => _isAlive.Value; set => _isAlive.Value = value; }
        
        private readonly SingleProperty<int> _siloCapacity;
        public int SiloCapacity { get => _siloCapacity.Value; set => _siloCapacity.Value = value; }
        
        private readonly SingleProperty<int> _cruiseLevel;
        public int CruiseLevel { get => _cruiseLevel.Value; set => _cruiseLevel.Value = value; }
        
        private readonly SingleProperty<int> _iRBMLevel;
        public int IRBMLevel { get => _iRBMLevel.Value; set => _iRBMLevel.Value = value; }
        
        private readonly SingleProperty<int> _iCBMLevel;
        public int ICBMLevel { get => _iCBMLevel.Value; set => _iCBMLevel.Value = value; }

        private readonly HitPointsBonusWatcher _hpBonusWatcher;

        public IList<WeaponType> Superweapons { get; private set; }
        
        /// <summary>
        /// Starts empty; the injected constructor appends one entry per persisted property.
        /// </summary>
        protected sealed override List<PropertySerialization> SerializationStrategy { get; } = new List<PropertySerialization>();
        
        /// <summary>
        /// This constructor alone leaves Effects and Grudges null and SerializationStrategy empty;
        /// the injected constructor below completes the model.
        /// </summary>
        public SuperpowerModel(int id, ISuperpowerData staticData, IList<WeaponType> superweapons) : base(id)
        {
            StaticData = staticData;
            _nations = new ModelCollectionProperty<INation>();
            _capital = new SingleModelProperty<INation>();
            _isAlive = new SingleProperty<bool>();
            _siloCapacity = new SingleProperty<int>();
            _cruiseLevel = new SingleProperty<int>();
            _iRBMLevel = new SingleProperty<int>();
            _iCBMLevel = new SingleProperty<int>();
            Superweapons = superweapons;
            // Runs after every property holder above has been created.
            RegisterDataStreams(this);
        }
        
        public IList<IGrudge> Grudges { get; }
        public Ralvevik.MVRP.Command.ICommand<int> NegotiateCommand { get; set; }
        public Ralvevik.MVRP.Command.ICommand LeavePactCommand { get; set; }
        public EffectsBlackboard Effects { get; }
        public Evdarel.Superpowers.Abilities.ISuperpowerAbilities Abilities { get; set; }
        public SuperpowerAttack LastAttack { get; set; }


        [Inject]
        public SuperpowerModel(int id, ISuperpowerData data, IList<WeaponType> superweapons, EffectsBlackboard.Factory factory, Serialization.SerializationUtility utility, NationPropertySerializationFactory nationPropFactory, Bots.Grudges.GrudgePropertySerializationFactory grudgePropFactory, Abilities.SuperpowerAbilitiesPropertySerializationFactory superpowerAbilitiesPropFactory) : this(id, data, superweapons)
        {
            IsAlive = true;
            // Effects must exist before the strategy list is built, because the Effects entry
            // binds directly to this instance's Serialize and Deserialize.
            Effects = factory.Create();
            // The grudge serializer below receives this same list instance.
            Grudges = new List<IGrudge>();
            LastAttack = SuperpowerAttack.Empty;
            _hpBonusWatcher = new HitPointsBonusWatcher(this);
            Disposing += OnDisposing;
            // StaticData is stored only as its SuperpowerId (4 bytes) and restored by looking up
            // the static data for that id. IsAlive takes 1 byte, and each int level takes 4.
            SerializationStrategy.AddRange(new PropertySerialization[]
            {
                new PropertySerialization
                (
                    nameof(StaticData),
                    () => BitConverter.GetBytes(StaticData.SuperpowerId),
                    c => StaticData = utility.GetSuperpowerStaticDataBySuperpowerId(c.ReadInt())
                ),


                nationPropFactory.Create(nameof(Nations), Nations),
                nationPropFactory.Create(nameof(Capital), () => Capital, n => Capital = n),



                new PropertySerialization
                (
                    nameof(IsAlive),
                    () => BitConverter.GetBytes(IsAlive),
                    c => IsAlive = c.ReadBool()
                ),



                new PropertySerialization
                (
                    nameof(SiloCapacity),
                    () => BitConverter.GetBytes(SiloCapacity),
                    c => SiloCapacity = c.ReadInt()
                ),



                new PropertySerialization
                (
                    nameof(CruiseLevel),
                    () => BitConverter.GetBytes(CruiseLevel),
                    c => CruiseLevel = c.ReadInt()
                ),



                new PropertySerialization
                (
                    nameof(IRBMLevel),
                    () => BitConverter.GetBytes(IRBMLevel),
                    c => IRBMLevel = c.ReadInt()
                ),



                new PropertySerialization
                (
                    nameof(ICBMLevel),
                    () => BitConverter.GetBytes(ICBMLevel),
                    c => ICBMLevel = c.ReadInt()
                ),


                grudgePropFactory.Create(nameof(Grudges), Grudges),
                superpowerAbilitiesPropFactory.Create(nameof(Abilities), () => Abilities, a => Abilities = a),
                new PropertySerialization
                (
                    nameof(Effects),
                    Effects.Serialize,
                    Effects.Deserialize
                ),
                new PropertySerialization
                (
                    nameof(Superweapons),
                    SerializeWeapons,
                    DeserializeWeapons
                ),
            });
        }

        /// <summary>
        /// Writes a fixed 8 bytes: the first weapon's int value in bytes 0 to 3 and the second's in
        /// bytes 4 to 7, in the machine's byte order. The list needs at least two entries, and any
        /// entries past the second are not written.
        /// </summary>
        private byte[] SerializeWeapons()
        {
            var bytes = new byte[sizeof(int) * 2];
            Array.Copy(BitConverter.GetBytes((int)Superweapons[0]), 0, bytes, 0, sizeof(int));
            Array.Copy(BitConverter.GetBytes((int)Superweapons[1]), 0, bytes, sizeof(int), sizeof(int));
            return bytes;
        }

        /// <summary>
        /// Reads the two ints back in the order they were written and replaces Superweapons with a
        /// new list. The previously assigned list is not changed.
        /// </summary>
        private void DeserializeWeapons(ByteArrayConverter converter)
        {
            var list = new List<WeaponType>();
            list.Add((WeaponType)converter.ReadInt());
            list.Add((WeaponType)converter.ReadInt());
            Superweapons = list;
        }

        /// <summary>
        /// Effects is created only by the injected constructor, which is also the constructor that
        /// subscribes this handler.
        /// </summary>
        private void OnDisposing(IModel a)
        {
            Effects.Dispose();
        }

        /// <summary>
        /// Produces text such as "Name (3), IsAlive: True", where the number is the count of
        /// nations.
        /// </summary>
        public override string ToString()
        {
            return $"{StaticData.Name} ({Nations.Count}), IsAlive: {IsAlive}";
        }
    }
}
