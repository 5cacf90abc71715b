/*
 * Tests for MainWin in two groups. The UI tests show the real window, press the calc button and
 * count strongly red and strongly blue pixels copied from the screen over the graph panel. The
 * solver tests build a linear system from a chosen solution, run TGauss on it and compare m.x with
 * that solution. A hand-traced rotation and an overflow case are also checked.
 */
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace WindowsFormsApplication1.Tests
{
    // The window as Program.Main builds it, shown on the display (xvfb-run) and clicked.
    public class MainWinTests
    {
        static Control Find(Form win, string name)
        {
            // The search covers only the form's direct children, and indexing [0] throws if no
            // control has that name.
            return win.Controls.Find(name, false)[0];
        }

        // Counts the red (sample) and blue (curve) pixels of the panel as it stands on the screen.
        static void CountColours(Control graph, out int red, out int blue)
        {
            // Lets pending paint messages run first, so the screen copy shows what the panel has
            // just drawn.
            Application.DoEvents();
            Rectangle r = graph.RectangleToScreen(graph.ClientRectangle);
            red = blue = 0;
            using (var shot = new Bitmap(r.Width, r.Height))
            {
                using (Graphics g = Graphics.FromImage(shot))
                    g.CopyFromScreen(r.Location, Point.Empty, r.Size);
                for (int x = 0; x < r.Width; x++)
                    for (int y = 0; y < r.Height; y++)
                    {
                        Color c = shot.GetPixel(x, y);
                        // The thresholds count only near-pure colours: white, grey and blended
                        // edge pixels fall into neither count.
                        if (c.R > 200 && c.G < 80 && c.B < 80) red++;
                        if (c.B > 200 && c.R < 80 && c.G < 80) blue++;
                    }
            }
        }

        [Fact]
        public void Calc_DrawsCurveThroughSamplesAndShowsTime()
        {
            using (var win = new MainWin())
            {
                win.Show();
                Control graph = Find(win, "pGraph");
                int red, blue;
                CountColours(graph, out red, out blue);
                // Before any calculation the panel shows neither samples nor curve.
                Assert.Equal(0, red);
                Assert.Equal(0, blue);

                ((Button)Find(win, "btCalc")).PerformClick();

                // The time box must hold only whole digits followed by " ms", such as "12 ms".
                Assert.Matches(@"^\d+ ms$", Find(win, "tbTime").Text);
                CountColours(graph, out red, out blue);
                Assert.True(red > 0, "no sample points");
                Assert.True(blue > 0, "no curve");

                // A second press shows its own time, not the total of both.
                var outer = Stopwatch.StartNew();
                ((Button)Find(win, "btCalc")).PerformClick();
                outer.Stop();
                // If the box showed the sum of both runs, it could exceed the wall time measured
                // around this second click alone and fail the range check.
                Assert.InRange(int.Parse(Find(win, "tbTime").Text.Split(' ')[0]), 0, outer.ElapsedMilliseconds);
            }
        }

        [Fact]
        public void Paint_DrawsCurveAndSamplesAgain()
        {
            using (var win = new MainWin())
            {
                win.Show();
                Control graph = Find(win, "pGraph");
                ((Button)Find(win, "btCalc")).PerformClick();
                Application.DoEvents();
                // Drawing through CreateGraphics wipes the pixels without marking the panel for
                // repaint, so the panel's own output is erased.
                using (Graphics g = graph.CreateGraphics())
                    g.Clear(Color.White);
                int red, blue;
                CountColours(graph, out red, out blue);
                Assert.Equal(0, red + blue);

                // Invalidate followed by Update runs the panel's paint handler at once, so the
                // next count shows what Paint itself redraws after the calculation.
                graph.Invalidate();
                graph.Update();

                CountColours(graph, out red, out blue);
                Assert.True(red > 0, "no sample points");
                Assert.True(blue > 0, "no curve");
            }
        }
    }

    public class TGaussTests
    {
        // A matrix a with y = a·x for the given solution x.
        static MainWin.TMatrix System(double[,] a, double[] x)
        {
            int n = x.Length;
            var m = new MainWin.TMatrix(n);
            for (int i = 0; i < n; i++)
                for (int j = 0; j < n; j++)
                {
                    m.a[i, j] = a[i, j];
                    // y is built with +=, so this relies on a new TMatrix starting with y at zero.
                    // For the first system, row 0 gives 4·1.5 + 1·(−2) + (−2)·3 = −2.
                    m.y[i] += a[i, j] * x[j];
                }
            return m;
        }

        static void AssertSolution(double[] want, MainWin.TMatrix m)
        {
            for (int i = 0; i < want.Length; i++)
                Assert.Equal(want[i], m.x[i], 9);
        }

        [Fact]
        public void Givens_SolvesKnownSystems()
        {
            double[] x = { 1.5, -2, 3 };
            var m = System(new double[,] { { 4, 1, -2 }, { 3, 6, 1 }, { -1, 2, 5 } }, x);
            var gauss = new MainWin.TGauss(3, m);
            gauss.SolveGivens();
            gauss.Solve();
            AssertSolution(x, m);

            // A zero pivot: CalcR exchanges the rows instead of rotating them.
            double[] x2 = { 1, 2 };
            // The first column starts with 0 in row 0, so the rotation cannot use it as a pivot.
            var m2 = System(new double[,] { { 0, 1 }, { 2, 3 } }, x2);
            var gauss2 = new MainWin.TGauss(2, m2);
            gauss2.SolveGivens();
            gauss2.Solve();
            AssertSolution(x2, m2);
        }

        [Fact]
        public void CalcR_RotatesByCosineAndSine()
        {
            var m = new MainWin.TMatrix(2);
            m.a[0, 0] = 3; m.a[1, 0] = 4; m.a[1, 1] = 1;
            var gauss = new MainWin.TGauss(2, m);
            // For the entries 3 and 4 the radius is 5, giving cos 0.6 and sin 0.8. Row 0 becomes
            // 0.6·(3 0) + 0.8·(4 1) = (5 0.8), and row 1 becomes −0.8·(3 0) + 0.6·(4 1) = (0 0.6).
            gauss.CalcR(0, 1);
            gauss.Mult(0, 1);
            // Rows (3 0) and (4 1) turn into (5 sin) and (0 cos).
            Assert.Equal(5, m.a[0, 0], 12);
            Assert.Equal(0.8, m.a[0, 1], 12);
            Assert.Equal(0, m.a[1, 0], 12);
            Assert.Equal(0.6, m.a[1, 1], 12);
        }

        [Fact]
        public void Eliminate_SolvesWithRowMovedToEnd()
        {
            // a[1,0] is 0, so Eliminate moves row 1 to the end.
            double[] x = { 1, 2, 3 };
            var m = System(new double[,] { { 2, 1, 1 }, { 0, 3, 1 }, { 4, 1, 2 } }, x);
            var gauss = new MainWin.TGauss(3, m);
            // A successful elimination must both return true and leave calcError false.
            Assert.True(gauss.Eliminate());
            Assert.False(gauss.calcError);
            gauss.Solve();
            AssertSolution(x, m);
        }

        [Fact]
        public void Eliminate_ReportsOverflow()
        {
            // Entries as large as 1e150 are meant to drive the elimination past the double range.
            var m = System(new double[,] { { 1e150, 1 }, { 1, 1e150 } }, new double[] { 1, 1 });
            var gauss = new MainWin.TGauss(2, m);
            // Failure must show both in the return value and in calcError.
            Assert.False(gauss.Eliminate());
            Assert.True(gauss.calcError);
        }
    }
}
