namespace Ralvevik.BlindUtilities.Science.Coordinates
{
    /// <summary>
    /// Radius and Angle in radians from +X toward +Y.
    /// </summary>
    public readonly struct Polar
    {
        public readonly float Radius;
        public readonly float Angle;

        public Polar(float radius, float angle)
        {
            Radius = radius;
            Angle = angle;
        }
    }
}
