using System;

namespace Belvovo
{
    /// <summary>
    /// Easing curves: t runs from 0 to 1 (or from 0 to the duration d, when one is given), b is the
    /// start value and c the change, so t = 0 gives b and the end gives b + c.
    /// </summary>
    public static class Easing
    {
        public static float SineEaseOut(float t, float b, float c, float d = 0f)
        {
            return c * (float)Math.Sin(Normalize(t, d) * (Math.PI / 2)) + b;
        }

        public static float QuartEaseIn(float t, float b, float c, float d = 0f)
        {
            t = Normalize(t, d);
            return c * t * t * t * t + b;
        }

        public static float QuartEaseOut(float t, float b, float c, float d = 0f)
        {
            t = Normalize(t, d) - 1f;
            return -c * (t * t * t * t - 1f) + b;
        }

        private static float Normalize(float t, float d)
        {
            return d > 0f ? t / d : t;
        }
    }
}
