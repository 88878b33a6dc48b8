/*
 * Serializable model of one nation: its country, silos, owner id and the commands acting on it,
 * which are settable so they can be assigned after the model exists.
 */
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Command;
using Ralvevik.MVRP.Model;
using Evdarel.Constructions;
using Evdarel.Countries;
using Evdarel.Expanding;
using Evdarel.GameActions;
using Evdarel.Rockets.Offenders;

namespace Evdarel.Nations
{
    public interface INation : ISerializableModel
    {
        ICountry Country { get; }
        NationSilos Silos { get; }
        int Owner { get; }

        IGameAction Activity { get; set; }
        IExpandCommand ExpandCommand { get; set; }
        Rockets.IAttackCommand AttackCommand { get; set; }
        IBuildCommand BuildCommand { get; set; }
        IValidatingCommand QuickDefendCommand { get; set; }
        ICommand<IOffender> ManualDefendCommand { get; set; }
        ICommand DeconstructCommand { get; set; }

        /// <summary>
        /// GraphId and SiloCapacity are read-only here; capacity changes go through
        /// SetSiloCapacity.
        /// </summary>
        [PutToStub] [DoNotInit] int GraphId { get; }
        [PutToStub] [DoNotInit] int SiloCapacity { get; }

        void SetSiloCapacity(int value);
        int GetMaxSiloCapacity();
        bool IsCapital();
    }
}
