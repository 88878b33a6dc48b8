namespace Evdarel.Rockets
{
    /// <summary>
    /// Weapon levels as the level indices of WeaponTypeLevel (the first visual level is 0).
    /// </summary>
    public static class Level
    {
        public const int One = 0;
    }
}
