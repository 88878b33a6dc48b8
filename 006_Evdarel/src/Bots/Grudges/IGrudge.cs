/*
 * Serializable model pairing a superpower with one opponent id. It holds two float damage totals
 * and an OnRocketHit hook that receives the attacking offender.
 */
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Model;
using Evdarel.Rockets.Offenders;
using Evdarel.Superpowers;

namespace Evdarel.Bots.Grudges
{
    public interface IGrudge : ISerializableModel
    {
        [PutToStub]
        ISuperpower Self { get; }

        [PutToStub]
        int OpponentId { get; }

        [PutToStub]
        [DoNotInit]
        float DamageLaunched { get; }

        [PutToStub]
        [DoNotInit]
        float DamageDealt { get; }

        void OnRocketHit(IOffender attacker);
    }
}
