/*
 * Serializable country model. It holds hit points, destruction and blocking flags, selection and
 * busy state, the current and last CountryState, and a stun action; DealDamage is the model's own
 * damage entry point.
 */
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Model;
using Evdarel.GameActions;
using UnityEngine;

namespace Evdarel.Countries
{
    public interface ICountry : ISerializableModel
    {
        int GraphId { get; }
        Vector3 Position { get; }

        [InitExplicitly]
        [PutToStub]
        float MaxHitPoints { get; set; }

        [PutToStub]
        float HitPoints { get; set; }

        [PutToStub]
        bool WasDestroyed { get; set; }

        /// <summary>
        /// Read-only, unlike the settable WasDestroyed, so this interface cannot write the current
        /// destruction state directly.
        /// </summary>
        [PutToStub]
        [DoNotInit]
        bool IsDestroyed { get; }

        [PutToStub]
        bool PermanentlyBlocked { get; set; }

        IGameAction StunAction { get; set; }

        bool IsSelected { get; set; }

        bool IsBusy { get; set; }

        [PutToStub]
        [DoNotInit]
        CountryState LastState { get; }

        [PutToStub]
        CountryState State { get; set; }

        void DealDamage(float damage);
    }
}
