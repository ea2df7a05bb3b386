using System;

namespace TelraNix.Bastille
{
    public static class RNG {
        static readonly Random _random = new Random();

        /// <summary>
        /// A random number from 0 to max, both included.
        /// </summary>
        public static int RandomMax(int max) {
            return RandomNumber(0, max);
        }
        /// <summary>
        /// A random number from min to max, both included.
        /// </summary>
        public static int RandomNumber(int min, int max) {
            lock(_random) {
                return _random.Next(min, max + 1);
            }
        }
    }
}
