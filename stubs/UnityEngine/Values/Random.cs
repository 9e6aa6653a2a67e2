// Stand-in for the Unity engine's Random (UnityEngine); see README.
using System;

namespace UnityEngine
{
    public static class Random
    {
        // GAME_RANDOM_SEED, when set, fixes the initial seed (runs repeat); else the clock seeds it
        static int _seed = InitialSeed();
        static System.Random _rng = new System.Random(_seed);

        public static int seed
        {
            get { return _seed; }
            set { _seed = value; _rng = new System.Random(value); }
        }

        static int InitialSeed()
        {
            int fixedSeed;
            return int.TryParse(Environment.GetEnvironmentVariable("GAME_RANDOM_SEED"), out fixedSeed) ? fixedSeed : Environment.TickCount;
        }

        // max exclusive; returns min when the range is empty
        public static int Range(int min, int max) { return max > min ? _rng.Next(min, max) : min; }

        // both ends inclusive
        public static float Range(float min, float max) { return min + (max - min) * value; }

        public static float value { get { return (float)(_rng.Next(0, 0x1000001) / (double)0x1000000); } }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double a = _rng.NextDouble() * 2 * Math.PI, r = Math.Sqrt(_rng.NextDouble());
                return new Vector2((float)(Math.Cos(a) * r), (float)(Math.Sin(a) * r));
            }
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do { v = new Vector3((float)(_rng.NextDouble() * 2 - 1), (float)(_rng.NextDouble() * 2 - 1), (float)(_rng.NextDouble() * 2 - 1)); }
                while (v.sqrMagnitude > 1f);
                return v;
            }
        }
    }
}
