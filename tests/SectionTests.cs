using System;
using System.Globalization;
using System.IO;
using System.Linq;
using AutoCAD;
using Xunit;

namespace Tests
{
    // The sections are read from the AutoCAD stand-in, started on a drawing that each test writes.
    public class SectionTests : Folder
    {
        private AcadApplication cad;

        private void Draw(params string[] regions)
        {
            File.WriteAllLines("section.txt", regions);
            cad = new AcadApplication("section.txt");
        }

        private static double[] Values(string answer)
        {
            return answer.Split(',').Take(9).Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
        }

        private static string Picture(string answer)
        {
            return answer.Split(',')[9];
        }

        [Fact]
        public void GetValReadsAPlainSection()
        {
            // 60 wide, 100 high, away from the origin.
            Draw("100,50 160,50 160,150 100,150");
            string answer = Answer(Control.GetVal);
            double[] v = Values(answer);
            // For a 60 x 100 mm rectangle, Ix = 60·100³/12 = 5,000,000 mm⁴ = 500 cm⁴ and Iy =
            // 100·60³/12 = 180 cm⁴. The moduli divide by half the depth, 5 cm and 3 cm. Half the
            // area times its lever gives the static moment, for example 60·50·25 = 75,000 mm³ = 75
            // cm³.
            double ix = 60 * Math.Pow(100, 3) / 12 / 1e4, iy = 100 * Math.Pow(60, 3) / 12 / 1e4;
            Assert.Equal(new[]
            {
                ix, iy, ix / 5, ix / 5, iy / 3, iy / 3,
                60 * 50 * 25 / 1000.0, 100 * 30 * 15 / 1000.0, 6000
            }, v, new Close());
            // The picture starts with the placeable-metafile key that the stub's Export writes as
            // the little-endian words 0xCDD7 and 0x9AC6.
            Assert.Equal(new byte[] { 0xD7, 0xCD, 0xC6, 0x9A }, Convert.FromBase64String(Picture(answer)).Take(4));
            // The exported file must not be left at this path after it is read.
            Assert.False(File.Exists("D:\\facadeTemp.wmf"));
        }

        [Fact]
        public void GetVal2AndGetVal3ReadAThermalBreakSection()
        {
            // Bottom part 60 x 40, strip 20 x 10, top part 60 x 30, stacked.
            Draw("0,0 60,0 60,40 0,40", "20,40 40,40 40,50 20,50", "0,50 60,50 60,80 0,80");
            double L = 5000, c = 80;
            // Part areas 2400, 200 and 1800 mm² sit at heights 20, 45 and 65, so cen = 174,000 /
            // 4400 ≈ 39.55 mm.
            double cen = (2400 * 20 + 200 * 45 + 1800 * 65) / 4400.0;
            double h = (65 - cen) / 10, p = (cen - 20) / 10;
            double pp = 60 * Math.Pow(30, 3) / 12 / 1e4 + 60 * Math.Pow(40, 3) / 12 / 1e4 + 18 * h * h + 24 * p * p;
            double w = (18 * h * h + 24 * p * p) / pp;
            double e = c * Math.Pow(h + p, 2) * Math.Pow(L / 10, 2) / 70000 / pp / w / (1 - w);
            double r = e / (3.14 * 3.14 + e);
            double ix = pp * (1 - w) / (1 - w * r);
            double iy = (40 * Math.Pow(60, 3) + 10 * Math.Pow(20, 3) + 30 * Math.Pow(60, 3)) / 12 / 1e4;
            double wx1 = ix / (cen / 10), wx2 = ix / ((80 - cen) / 10), wy = iy / 3;
            double sx = (1800 * (65 - cen) + 200 * (45 - cen) + 60 * Math.Pow(40 - cen, 2) / 2) / 1000;
            double sy = (1200 * 15 + 100 * 5 + 900 * 15) / 1000.0;

            double[] v2 = Values(Answer(() => Control.GetVal2(L, c)));
            Assert.Equal(new[] { ix, iy, wx2, wx1, wy, wy, sx, sy, 4400 }, v2, new Close());
            // GetVal3 gives the same values as GetVal2 with the x and y entry of each pair
            // swapped.
            double[] v3 = Values(Answer(() => Control.GetVal3(L, c)));
            Assert.Equal(new[] { iy, ix, wy, wy, wx2, wx1, sy, sx, 4400 }, v3, new Close());
        }

        [Fact]
        public void WithoutOneOrThreeRegionsOrWithoutAutoCADTheAnswerIsZeros()
        {
            // No drawing is open yet. Two regions then suit neither GetVal, which expects one, nor
            // GetVal2, which expects three.
            string notStarted = Answer(Control.GetVal);
            Draw("0,0 10,0 10,10 0,10", "20,0 30,0 30,10 20,10");
            string plain = Answer(Control.GetVal);
            string composite = Answer(() => Control.GetVal2(5000, 80));
            Assert.All(new[] { notStarted, plain, composite }, a =>
            {
                Assert.Equal(new double[9], Values(a));
                Assert.StartsWith("183GmgAAAAAAAPh/9EqAOgAAAACdWAEACQ", Picture(a));
            });
        }

        public override void Dispose()
        {
            // cad is null when the test never drew. Quit takes the application out of the stub's
            // Running list.
            if (cad != null)
                cad.Quit();
            base.Dispose();
        }

        private class Close : System.Collections.Generic.IEqualityComparer<double>
        {
            public bool Equals(double x, double y)
            {
                return Math.Abs(x - y) <= 0.0011;
            }

            public int GetHashCode(double x)
            {
                return 0;
            }
        }
    }
}
