/*
 * Tests intersections between spheres and rays in 3D. Two spheres meet in a disc, found with the
 * same chord construction used for circles, while a ray is tested against a sphere only for a
 * yes-or-no answer.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Ralvevik.BlindUtilities.Science.Shapes3D
{
    public class Intersections3D
    {
        public struct SphereSphereIntersectResult
        {
            public bool Intersects;
            public Disc Intersection;
        }
        
        [PublicAPI, Pure]
        public static SphereSphereIntersectResult
            SphereSphereIntersection(Sphere sphereA, Sphere sphereB)
        {
            var intersection =
                new SphereSphereIntersectResult {Intersects = false};

            Vector3 distanceSrc = sphereB.Position - sphereA.Position;
            var distanceMag = distanceSrc.magnitude;
            if (distanceMag > sphereA.Radius + sphereB.Radius) return intersection;
            if (distanceMag < Mathf.Abs(sphereA.Radius - sphereB.Radius)) return intersection;
            intersection.Intersects = true;
            var distanceMagInverse = 1 / distanceMag;
            // a is the distance from A's centre along the normal to the disc's centre, and h is
            // the disc's radius.
            var a = (sphereA.RadiusSqr - sphereB.RadiusSqr + distanceMag *
                     distanceMag) * 0.5f * distanceMagInverse;
            var p2 = sphereA.Position + distanceSrc * a * distanceMagInverse;
            var h = Mathf.Sqrt(sphereA.RadiusSqr - a * a);
            var normal = distanceSrc * distanceMagInverse;
            intersection.Intersection = new Disc(p2, normal, h);
            return intersection;
        }
        
        [PublicAPI, Pure]
        public static bool SphereRayIntersectionCheck(Sphere sphere, Ray ray)
        {
            var distanceSrc = sphere.Position - ray.origin;
            var distanceMag = distanceSrc.sqrMagnitude;
            var tangent = Vector3.Dot(distanceSrc, ray.direction);
            var rSqr = sphere.RadiusSqr;
            // Unity keeps a ray's direction normalized, so tangent is the centre's distance along
            // the ray; a centre behind an origin that lies outside the sphere cannot be hit.
            if (tangent < 0 && distanceMag > rSqr) return false;
            var tanMag = tangent * tangent;
            // This is the squared distance from the centre to the ray's line, by Pythagoras.
            var offsetMag = distanceMag - tanMag;
            return (offsetMag <= rSqr);
        }
    }
}
