/*
 * Serializable holder for a superpower's four abilities, set together by Initialize.
 */
using System;
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Model;
using Evdarel.Ability;
using Evdarel.Research;
using Evdarel.Research.Data;

namespace Evdarel.Superpowers.Abilities
{
    public interface ISuperpowerAbilities : ISerializableModel
    {
        event Action<ISuperpowerAbilities> Initialized;
        
        int SuperpowerId { get; }
        
        [DoNotInit] [PutToStub] IAbility FirstStrike { get; }
        [DoNotInit] [PutToStub] IAbility Scan { get; }
        [DoNotInit] [PutToStub] IAbility Superweapon1 { get; }
        [DoNotInit] [PutToStub] IAbility Superweapon2 { get; }

        /// <summary>
        /// An event doesn't replay, so a listener added after initialization should check
        /// IsInitialized rather than wait for Initialized.
        /// </summary>
        [DoNotInit] bool IsInitialized { get; }

        void Initialize(IAbility firstStrike, IAbility scan, IAbility weapon1, IAbility weapon2);
    }
}
