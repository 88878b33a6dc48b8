/*
 * Designer-edited superweapon display data in which each entry ties a weapon type to a name, a
 * description, and normal and locked sprites; the repository asset looks entries up by weapon
 * type.
 */
using System;
using System.Linq;
using Evdarel.Localization;
using Evdarel.Rockets;
using I2.Loc;
using UnityEngine;

namespace Evdarel.UiImplementation.Windows
{
    [Serializable]
    public class SuperweaponUiData
    {
        [SerializeField]
        private WeaponType _weapon;
        [SerializeField]
        private string _name;
        [SerializeField]
        private string _description;
        [SerializeField]
        private Sprite _sprite;
        [SerializeField]
        private Sprite _spriteLocked;

        public WeaponType Weapon => _weapon;
        public string Name => _name;
        public string Description => _description;
        public Sprite Sprite => _sprite;
        public Sprite SpriteLocked => _spriteLocked;
    }
    
    [CreateAssetMenu(menuName = "FS/UI/SuperweaponDataRepository")]
    public class SuperweaponUiDataRepository : ScriptableObject
    {
        [SerializeField]
        private SuperweaponUiData[] _superweaponUiData;

        public int SuperweaponsCount => _superweaponUiData.Length;
        
        /// <summary>
        /// Returns the first entry for that weapon; Enumerable.First throws
        /// InvalidOperationException when none matches, so every weapon shown needs an entry, and
        /// later duplicates are ignored.
        /// </summary>
        public SuperweaponUiData GetSuperweaponUiData(WeaponType superweapon)
        {
            return _superweaponUiData.First(a => a.Weapon == superweapon);
        }
    }
}
