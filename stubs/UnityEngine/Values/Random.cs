// Stand-in for Unity 4's UnityEngine.Random: one seeded generator for the whole game.
namespace UnityEngine
{
    public static class Random
    {
        private static int currentSeed = System.Environment.TickCount;
        private static System.Random generator = new System.Random(currentSeed);

        // Setting the seed restarts the sequence, so the same seed gives the same draws.
        public static int seed
        {
            get { return currentSeed; }
            set
            {
                currentSeed = value;
                generator = new System.Random(value);
            }
        }

        // 0..1, both ends included.
        public static float value
        {
            get { return (float)(generator.Next() / (double)(int.MaxValue - 1)); }
        }

        // min included, max excluded (min when they are equal); bounds in either order.
        public static int Range(int min, int max)
        {
            if (min > max)
            {
                int t = min;
                min = max;
                max = t;
            }
            return min == max ? min : generator.Next(min, max);
        }

        // Both ends included; bounds in either order.
        public static float Range(float min, float max)
        {
            if (min > max)
            {
                float t = min;
                min = max;
                max = t;
            }
            return Mathf.Min(max, min + (max - min) * value);
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (Vector3.Dot(v, v) <= 1f)
                    {
                        return v;
                    }
                }
            }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    Vector2 v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                    if (v.x * v.x + v.y * v.y <= 1f)
                    {
                        return v;
                    }
                }
            }
        }
    }
}
