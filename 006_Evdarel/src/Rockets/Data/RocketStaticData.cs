/*
 * Immutable per-weapon row from the Rockets table, built by RocketsRepository. It holds the type,
 * localization key, build-time array and cooldown.
 */
namespace Evdarel.Rockets.Data
{
    public sealed class RocketStaticData : IRocketData
    {
        public WeaponType Type { get; }

        public string LocKey { get; }

        public float[] BuildTime { get; }
        public float Cooldown { get; }


        public RocketStaticData(WeaponType type, string locKey, float[] buildTime, float cooldown)
        {
            Type = type;
            BuildTime = buildTime;
            Cooldown = cooldown;
            LocKey = locKey;
        }
    }
}
