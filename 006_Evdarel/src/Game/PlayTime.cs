/*
 * Holds a helper for measuring play-time progress and RemotePlayerSetup. RemotePlayerSetup is a
 * value carrying a superpower id, two superweapons and two random rolls, and it is written and
 * read as five 32-bit integers in a fixed order.
 */
using System;
using System.IO;
using Evdarel.Game.PlayTime;
using Evdarel.GameActions;
using Evdarel.Rockets;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Game
{
    public static class PlayTimeExtensions
    {
        /// <summary>
        /// For example, PlayTime 30 against a target of 60 gives 0.5, and PlayTime 90 is clamped to
        /// 1. A target below Mathf.Epsilon, including zero or a negative value, returns 1 without
        /// dividing.
        /// </summary>
        public static float GetProgressTowardGameTime(this IPlayTime playTime, float targetGameTime)
        {
            if (targetGameTime >= Mathf.Epsilon)
            {
                return Mathf.Clamp01(playTime.PlayTime / targetGameTime);
            }

            return 1f;
        }
    }


    public readonly struct RemotePlayerSetup
    {
        public readonly int SuperpowerId;
        public readonly WeaponType Superweapon1;
        public readonly WeaponType Superweapon2;
        public readonly int PersonalityRoll;
        public readonly int StrategyRoll;

        /// <summary>
        /// Both rolls come from the integer Random.Range, whose upper bound is exclusive, so each
        /// lies between 0 and int.MaxValue minus 1.
        /// </summary>
        public RemotePlayerSetup(int superpowerId, WeaponType superweapon1, WeaponType superweapon2)
        {
            SuperpowerId = superpowerId;
            Superweapon1 = superweapon1;
            Superweapon2 = superweapon2;
            PersonalityRoll = UnityEngine.Random.Range(0, int.MaxValue);
            StrategyRoll = UnityEngine.Random.Range(0, int.MaxValue);
        }
        
        public RemotePlayerSetup(int superpowerId, WeaponType superweapon1, WeaponType superweapon2, int personalityRoll, int strategyRoll)
        {
            SuperpowerId = superpowerId;
            Superweapon1 = superweapon1;
            Superweapon2 = superweapon2;
            PersonalityRoll = personalityRoll;
            StrategyRoll = strategyRoll;
        }

        /// <summary>
        /// Produces 20 bytes: five Int32 values, each written little-endian by BinaryWriter. The
        /// field order must match Deserialize.
        /// </summary>
        public byte[] GetBytes()
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write(SuperpowerId);
                writer.Write((int)Superweapon1);
                writer.Write((int)Superweapon2);
                writer.Write(PersonalityRoll);
                writer.Write(StrategyRoll);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Reads the five integers in the same order GetBytes writes them. It uses the
        /// five-argument constructor, so the stored rolls are kept rather than drawn again.
        /// </summary>
        public static RemotePlayerSetup Deserialize(BinaryReader reader)
        {
            return new RemotePlayerSetup(
                reader.ReadInt32(),
                (WeaponType)reader.ReadInt32(),
                (WeaponType)reader.ReadInt32(), 
                reader.ReadInt32(), 
                reader.ReadInt32()
            );
        }
    }
}
