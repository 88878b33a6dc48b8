/*
 * Category label strings for grouping scriptable data: game data, movement and weapon data.
 */
namespace Evdarel.Data.ScriptableData
{
    public static class ScriptableCategories
    {
        public const string DATA        = "Game Data";
        public const string MOVEMENT    = "Movement";
        public const string WEAPON_DATA = "Weapon Data";
    }
}
