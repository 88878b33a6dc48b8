/*
 * Game data as a single string, storable through IPersistentDataAccess.
 */
using System;

namespace Evdarel.Data.PersistentData
{
    [Serializable]
    public struct PersistentGameSave : IPersistentData
    {
        public string Base64GameData;
    }
}
