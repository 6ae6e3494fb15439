namespace Util
{
    /// <summary>
    /// Three-dimensional gradient (Perlin) noise: smooth, the same for the same input, in 0..1.
    /// </summary>
    public static class Noise
    {
        static readonly int[] perm = BuildPermutation();

        static int[] BuildPermutation()
        {
            int[] p = new int[512];
            for (int i = 0; i < 256; i++) p[i] = i;
            // A fixed linear congruential shuffle, so the table is the same on every run.
            uint seed = 12345;
            for (int i = 255; i > 0; i--)
            {
                seed = seed * 1664525u + 1013904223u;
                int j = (int)(seed % (uint)(i + 1));
                int t = p[i]; p[i] = p[j]; p[j] = t;
            }
            for (int i = 0; i < 256; i++) p[256 + i] = p[i];
            return p;
        }

        static double Fade(double t) => t * t * t * (t * (t * 6 - 15) + 10);

        static double Lerp(double t, double a, double b) => a + t * (b - a);

        // Dot product of the offset with one of the twelve edge gradients of a cube.
        static double Grad(int hash, double x, double y, double z)
        {
            int h = hash & 15;
            double u = h < 8 ? x : y;
            double v = h < 4 ? y : (h == 12 || h == 14 ? x : z);
            return ((h & 1) == 0 ? u : -u) + ((h & 2) == 0 ? v : -v);
        }

        public static float GetNoise(double x, double y, double z)
        {
            // The lattice is shifted off whole coordinates: there the noise is always 0, so a line
            // along one axis at whole coordinates (as PerlinShake samples) could stay flat.
            x += 0.31; y += 0.47; z += 0.73;
            double fx = System.Math.Floor(x), fy = System.Math.Floor(y), fz = System.Math.Floor(z);
            int X = (int)fx & 255, Y = (int)fy & 255, Z = (int)fz & 255;
            x -= fx; y -= fy; z -= fz;
            double u = Fade(x), v = Fade(y), w = Fade(z);
            int A = perm[X] + Y, AA = perm[A] + Z, AB = perm[A + 1] + Z;
            int B = perm[X + 1] + Y, BA = perm[B] + Z, BB = perm[B + 1] + Z;
            double n = Lerp(w,
                Lerp(v, Lerp(u, Grad(perm[AA], x, y, z), Grad(perm[BA], x - 1, y, z)),
                        Lerp(u, Grad(perm[AB], x, y - 1, z), Grad(perm[BB], x - 1, y - 1, z))),
                Lerp(v, Lerp(u, Grad(perm[AA + 1], x, y, z - 1), Grad(perm[BA + 1], x - 1, y, z - 1)),
                        Lerp(u, Grad(perm[AB + 1], x, y - 1, z - 1), Grad(perm[BB + 1], x - 1, y - 1, z - 1))));
            double r = (n + 1) / 2;
            return (float)(r < 0 ? 0 : r > 1 ? 1 : r);
        }
    }
}
