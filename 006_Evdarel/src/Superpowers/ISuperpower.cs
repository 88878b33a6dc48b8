/*
 * Defines a superpower's mutable game state as a serializable model, and its static description:
 * id, starting countries, capital, name, icon, day and night colors, difficulty text and initial
 * research levels.
 */
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Command;
using Ralvevik.MVRP.Model;
using Evdarel.Bots.Grudges;
using Evdarel.Nations;
using Evdarel.Research.Effects;
using Evdarel.Rockets;
using Evdarel.Superpowers.Abilities;
using System.Collections.Generic;
using UnityEngine;
using ICommand = Ralvevik.MVRP.Command.ICommand;

namespace Evdarel.Superpowers
{
    public interface ISuperpower : ISerializableModel
    {
        ISuperpowerData StaticData { get; }

        IList<INation> Nations { get; set; }
        INation Capital { get; set; }
        bool IsAlive { get; set; }
        int SiloCapacity { get; set; }
        /// <summary>
        /// One level per base missile type, matching Cruise, IRBM and ICBM in WeaponType.
        /// </summary>
        int CruiseLevel { get; set; }
        int IRBMLevel { get; set; }
        int ICBMLevel { get; set; }

        IList<WeaponType> Superweapons { get; }
        
        [PutToStub, DoNotInit] IList<IGrudge> Grudges { get; }
        [PutToStub, DoNotInit] ICommand<int> NegotiateCommand { get; set; }
        [PutToStub, DoNotInit] ICommand LeavePactCommand { get; set; }
        [PutToStub, DoNotInit] EffectsBlackboard Effects { get; }
        [PutToStub, DoNotInit] ISuperpowerAbilities Abilities { get; set; }
        [PutToStub, DoNotInit] SuperpowerAttack LastAttack { get; set; }
    }

    public interface ISuperpowerData
    {
        int SuperpowerId { get; }
        IReadOnlyList<SuperpowerNationData> InitialCountries { get; }
        int CapitalCountry { get; }

        string Name { get; }
        Sprite Icon { get; }
        Color Color { get; }
        Color NightColor { get; }
        I2.Loc.LocalizedString Difficulty { get; }

        /// <summary>
        /// Returns nothing, so materials built from the base material stay inside the data object.
        /// </summary>
        void MakeMaterials(Material baseMaterial);
        int GetInitialResearchLevel(Research.ResearchType type);
    }
}
