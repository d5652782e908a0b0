/*
 * Wraps one float of radians behind a private constructor, so angles come only from the constants,
 * Degrees, VectorAngle, randomCircle or arithmetic on other angles. Nothing wraps values into a
 * range, so sums and scaled angles may exceed a full circle. The field is serialized, so the
 * engine can store and copy it. Add changes the struct it is called on, while the operators return
 * new angles.
 */
using System;
using UnityEngine;

namespace Talnofen.Math
{
    /// <summary>
    /// An angle kept in radians, with conversions and the arithmetic the game uses.
    /// </summary>
    [Serializable]
    public struct Angle
    {
        [SerializeField]
        private float _radians;

        public static Angle zero { get { return new Angle(0.0f); } }
        public static Angle pi { get { return new Angle(Mathf.PI); } }
        public static Angle fullCircle { get { return new Angle(Mathf.PI * 2.0f); } }

        /// <summary>
        /// An angle drawn uniformly over the whole circle.
        /// </summary>
        public static Angle randomCircle { get { return new Angle(UnityEngine.Random.value * Mathf.PI * 2.0f); } }

        public float radians { get { return _radians; } }
        public float degrees { get { return _radians * Mathf.Rad2Deg; } }
        public float cosine { get { return Mathf.Cos(_radians); } }
        public float sine { get { return Mathf.Sin(_radians); } }

        private Angle(float radians)
        {
            _radians = radians;
        }

        public static Angle Degrees(float degrees)
        {
            return new Angle(degrees * Mathf.Deg2Rad);
        }

        /// <summary>
        /// The angle of the vector measured from +X toward +Y.
        /// </summary>
        public static Angle VectorAngle(Vector2 vector)
        {
            // Atan2 takes y first and returns -π to π: (0, 1) gives π/2 and (-1, 0) gives π.
            return new Angle(Mathf.Atan2(vector.y, vector.x));
        }

        public static Angle Lerp(Angle a, Angle b, float t)
        {
            // Interpolates raw radians with no wrapping: halfway from 170° to -170° is 0°, not
            // 180°.
            return new Angle(Mathf.Lerp(a._radians, b._radians, t));
        }

        public void Add(Angle other)
        {
            _radians += other._radians;
        }

        public static Angle operator -(Angle a, Angle b)
        {
            return new Angle(a._radians - b._radians);
        }

        public static Angle operator *(Angle a, float f)
        {
            return new Angle(a._radians * f);
        }

        public static Angle operator /(Angle a, float f)
        {
            return new Angle(a._radians / f);
        }
    }
}
