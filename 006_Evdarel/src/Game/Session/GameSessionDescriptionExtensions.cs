/*
 * Converts a session description to and from bytes with BinaryWriter and BinaryReader. The layout
 * is superpower id, two superweapons as Int32, the hardcore flag, the bot count, then each bot's
 * bytes, and both methods must keep that order. GameSave, BonusResearch and CameraPosition are not
 * written, so they are left untouched when reading.
 */
using System;
using System.IO;
using Evdarel.Rockets;

namespace Evdarel.Game.Session
{
    public static class GameSessionDescriptionExtensions
    {
        public static byte[] GetDescriptionBytes(this IGameSessionDescription description)
        {
            using (var memoryStream = new MemoryStream())
            using (var writer = new BinaryWriter(memoryStream))
            {
                writer.Write(description.SelectedSuperpower);
                // Only the first two superweapons are written, so the array needs at least two
                // entries.
                writer.Write((Int32) description.SelectedSuperweapons[0]);
                writer.Write((Int32) description.SelectedSuperweapons[1]);
                writer.Write(description.HardcoreMode);

                writer.Write(description.BotsSetup.Length);
                for (int i = 0, iMax = description.BotsSetup.Length; i < iMax; i++)
                {
                    // Each bot's bytes come from RemotePlayerSetup.GetBytes and must match what
                    // RemotePlayerSetup.Deserialize reads back.
                    writer.Write(description.BotsSetup[i].GetBytes());
                }

                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// Fields are read in write order. With no bots the read consumes 4 + 4 + 4 + 1 + 4 = 17
        /// bytes, since BinaryReader uses 4 bytes per Int32 and 1 per bool, so index advances by
        /// 17.
        /// </summary>
        public static void SetDescriptionBytes(this IGameSessionDescription description, Byte[] buffer, ref int index)
        {
            // The stream starts at index within the buffer; index is only
            // advanced by the bytes consumed.
            using (var memoryStream = new MemoryStream(buffer, index, buffer.Length - index))
            using (var reader = new BinaryReader(memoryStream))
            {
                description.SelectedSuperpower = reader.ReadInt32();
                description.SelectedSuperweapons = new[] {(WeaponType) reader.ReadInt32(), (WeaponType) reader.ReadInt32()};
                
                description.HardcoreMode = reader.ReadBoolean();
                description.BotsSetup = new RemotePlayerSetup[reader.ReadInt32()];
                for (int i = 0, iMax = description.BotsSetup.Length; i < iMax; i++)
                {
                    description.BotsSetup[i] = RemotePlayerSetup.Deserialize(reader);
                }

                index += (Int32) memoryStream.Position;
            }
        }
    }
}
