/*
 * Fits a polynomial of degree order−1 through order sample points and plots it on a panel. The
 * constructor fills the sample arrays x_k and y_k. Each Calc click loads the Vandermonde system
 * into the shared TMatrix m, lets TGauss triangularise it with Givens rotations and
 * back-substitute the coefficients into m.x, evaluates the polynomial into xp and yp with
 * Interpolate, and plots the curve with the samples as red dots in DrawGraph. Because the form and
 * gauss share m and solving overwrites it, the system must be reloaded before every solve.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

namespace WindowsFormsApplication1
{
    public partial class MainWin : Form
    {
        /// <summary>
        /// Number of samples and of polynomial coefficients, so the fitted polynomial has degree
        /// 29.
        /// </summary>
        public const int order = 30;
        public const int datapoints = 1000;
        public const double deltaX = 0.5;

        /// <summary>
        /// Holds a square system: coefficient matrix a, right-hand side y and solution x, each
        /// sized by size.
        /// </summary>
        public class TMatrix                                                    //Description of Single-Value-Matrix,
                                                                                //  vector X_k and vector Y_k 
        {
            public int size;
            public double[,] a;
            public double[] y;
            public double[] x;
            public double[] t;
            public TMatrix(int sizeM)
            {
                size = sizeM;
                a = new double[size, size];
                y = new double[size];
                x = new double[size];
            }
            /// <summary>
            /// Replaces a with m1.a × a and y with m1.a × y, where c[i,j] is the sum over k of
            /// m1.a[i,k]·a[k,j]. Results go into temporaries first because a and y are still being
            /// read while the product is built.
            /// </summary>
            public void MultMatrix(TMatrix m1)
            {
                int i, j, k;
                double[,] c = new double[size, size];
                double[] yc = new double[size];

                for (i = 0; i < size; i++)
                {
                    yc[i] = 0;
                    for (j = 0; j < size; j++)
                    {
                        yc[i] = yc[i] + y[j] * m1.a[i, j];
                        c[i, j] = 0;
                        for (k = 0; k < size; k++)
                            c[i, j] = c[i, j] + a[k, j] * m1.a[i, k];
                    }
                }
                for (i = 0; i < size; i++)
                {
                    y[i] = yc[i];
                    for (j = 0; j < size; j++)
                        a[i, j] = c[i, j];
                }
            }
            
            /// <summary>
            /// Same left-multiplication, but only rows p and q are recomputed and every other row
            /// is copied. This equals the full product when m1.a is the identity outside rows p and
            /// q, as a rotation from CalcR is. It costs 2·size² multiply-adds instead of size³.
            /// </summary>
            public void MultMatrix(TMatrix m1, int p, int q)
            {
                int i, j, k;
                double[,] c = new double[size, size];
                double[] yc = new double[size];

                for (i = 0; i < size; i++)
                {
                    if (i == p || i == q)
                    {
                        yc[i] = 0;
                        for (j = 0; j < size; j++)
                        {
                            yc[i] = yc[i] + y[j] * m1.a[i,j];
                            c[i, j] = 0;
                            for (k = 0; k < size; k++)
                                c[i, j] = c[i, j] + a[k, j] * m1.a[i, k];
                        }
                    }
                    else
                    {
                        yc[i] = y[i];
                        for (j = 0; j < size; j++)
                            c[i, j] = a[i, j];
                    }
                }
                for (i = 0; i < size; i++)
                {
                    y[i] = yc[i];
                    for (j = 0; j < size; j++)
                        a[i, j] = c[i, j];
                }
            }
            
        }



        /// <summary>
        /// Solves the system in the shared TMatrix in place: SolveGivens or Eliminate turns a into
        /// an upper triangle and updates y alongside, then Solve back-substitutes into x. r is a
        /// scratch rotation matrix that CalcR rebuilds for each pair of rows.
        /// </summary>
        public class TGauss
        {
            
            public int maxOrder = MainWin.order;
            public bool calcError = false;
            private TMatrix m;
            private TMatrix r;

            /// <summary>
            /// Keeps a reference to mi, so every operation changes the caller's matrix. size
            /// becomes maxOrder, which bounds all loops except those in CalcR, which use m.size.
            /// </summary>
            public TGauss(int size, MainWin.TMatrix mi)
            {
                maxOrder = size;
                r = new TMatrix(size);
                m = mi;
            }

            /// <summary>
            /// Builds in r a Givens rotation that zeroes m.a[q,p] when applied to rows p and q.
            /// With c = a[p,p]/s and sn = a[q,p]/s, row p of r holds c and sn, and row q holds −sn
            /// and c. Example: a[p,p]=3 and a[q,p]=4 give s=5, c=0.6, sn=0.8, so the new a[p,p] is
            /// 0.6·3+0.8·4 = 5 and the new a[q,p] is −0.8·3+0.6·4 = 0. When s is zero both entries
            /// are already zero and r stays the identity.
            /// </summary>
            public void CalcR(int p, int q)
            {
                int i, j;
                double s;

                s = Math.Sqrt((m.a[p, p] * m.a[p, p]) + (m.a[q, p] * m.a[q, p]));

                // r is reset to the identity each time because the previous call left rotation
                // entries in other rows.
                for (i = 0; i < m.size; i++)
                {
                    for (j = 0; j < m.size; j++)
                        r.a[i, j] = 0;
                    r.a[i, i] = 1;
                }
                if (s != 0)
                {
                    // With a zero diagonal the rotation becomes an exchange of rows p and q, with
                    // a sign change on the new row q.
                    if (m.a[p, p] == 0)
                    {
                        r.a[p, p] = 0;
                        r.a[p, q] = 1;
                    }
                    else
                    {
                        r.a[p, p] = m.a[p, p] / s;
                        r.a[p, q] = m.a[q, p] / s;
                    }
                    r.a[q, q] = r.a[p, p];
                    r.a[q, p] = -r.a[p, q];
                }
            }
            /// <summary>
            /// Applies the rotation last built by CalcR, so CalcR must run first on the current m.
            /// </summary>
            public void Mult(int p, int q)
            {
                m.MultMatrix(r, p, q);
            }
            
            /// <summary>
            /// Moves row n and y[n] to the last row by adjacent swaps, shifting the following rows
            /// up by one: rows A,B,C,D with n=1 become A,C,D,B.
            /// </summary>
            private void SwitchRows(int n)          //Move line N to the end
            {
                double buffer;

                for (int k = n; k <= maxOrder - 2; k++)
                {
                    for (int i = 0; i <= maxOrder - 1; i++)
                    {
                        buffer = m.a[k, i];
                        m.a[k, i] = m.a[k + 1, i];
                        m.a[k + 1, i] = buffer;
                    }
                    buffer=m.y[k];
                    m.y[k] = m.y[k+1];
                    m.y[k+1] = buffer;
                }
            }

            /// <summary>
            /// Fraction-free elimination: for each pivot column k, each lower row becomes
            /// row·a[k,k] − row k·a[row,k]. This zeroes column k without division but lets
            /// magnitudes grow. Example in columns k and k+1: row k = [2, 3] and row = [4, 5] give
            /// [0, 5·2 − 3·4] = [0, −2]. Returns false when calcError was set.
            /// </summary>
            public bool Eliminate()                 //Calculate to a Triangle-Matrix
            {
                calcError = false;
                
                for (int k = 0; k <= maxOrder - 2; k++)
                {
                    for (int n = k; n <= maxOrder - 2; n++)
                    {

                        // A near-zero entry below the diagonal sends that row to the bottom before
                        // it is combined.
                        if (Math.Abs(m.a[n + 1, n]) < 0.00000001) SwitchRows(n+1);//swap neib rows
                        if (m.a[n + 1, k] != 0)             //multiply line N+1 to ratio
                        {
                            for (int i = k+1; i <= maxOrder - 1; i++)
                                if (!calcError)
                                {
                                    m.a[n + 1, i] = m.a[n + 1, i] * m.a[k, k] - m.a[k, i] * m.a[n + 1, k];
                                    // Once an updated entry grows above 1E+261, calcError is set.
                                    // The remaining entries of this row and of every later row are
                                    // then left unchanged because of the !calcError guard, while
                                    // the y update and the zeroing of column k still run.
                                    if (m.a[n + 1, i] > 1E+261)
                                    {
                                        m.a[n + 1, k] = 0;
                                        calcError = true;
                                    }
                                }
                            m.y[n + 1] = m.y[n + 1] * m.a[k, k] - m.y[k] * m.a[n + 1, k];
                            m.a[n + 1, k] = 0;
                        }
                    }
                }
                return !calcError;
            }
            
            /// <summary>
            /// Works column by column from left to right, rotating row p with each lower row q that
            /// has a nonzero entry in column p. Earlier zeros survive because rows p and q both
            /// already hold zeros in every column before p, and a rotation mixes only those two
            /// rows. Afterwards a is upper triangular and y holds the rotated right-hand side.
            /// </summary>
            public void SolveGivens()
            {
                for (int p = 0; p < maxOrder; p++)
                    for (int q = p + 1; q < maxOrder; q++)
                        if (m.a[q, p] != 0)
                        {
                            CalcR(p, q);
                            m.MultMatrix(r, p, q);
                        }
            }
                
            /// <summary>
            /// Back substitution from the last row upward: each x[g] with g &gt; n is already known
            /// when row n is reached, so its share is subtracted from y[n] before dividing by the
            /// diagonal. A zero diagonal gives x[n] = 0. y is overwritten, so the system must be
            /// reloaded before another solve.
            /// </summary>
            public void Solve()
            {
                for (int n = maxOrder - 1; n >= 0; n--)
                {
                    for (int g = maxOrder - 1; g >= n + 1; g--)
                        m.y[n] = m.y[n] - m.x[g] * m.a[n, g];
                    if (m.a[n, n] != 0)
                        m.x[n] = m.y[n] / m.a[n, n];
                    else m.x[n] = 0;
                }
            }
            
        };

        /// <summary>
        /// The same object that gauss holds; m.x receives the polynomial coefficients in ascending
        /// powers.
        /// </summary>
        TMatrix m;
        TGauss  gauss;

        Stopwatch timer = new Stopwatch();

        /// <summary>
        /// Evaluated curve points: xp holds the abscissas and yp the polynomial values.
        /// </summary>
        double[] yp = new double[datapoints];
        double[] xp = new double[datapoints];

        double[] y_k = new double[MainWin.order];
        double[] x_k = new double[MainWin.order];

        public MainWin()
        {
            m = new TMatrix(MainWin.order);
            gauss = new TGauss(MainWin.order, m);

            InitializeComponent();
            // Samples at x = 0.5, 1.0, …, 15.0 with y = 1 + 10/(k+1)², which gives 11 at x=0.5,
            // 3.5 at x=1.0 and about 1.011 at x=15.
            for (int k = 0; k < order; k++)
            {
                x_k[k] = (k + 1) * deltaX;
                y_k[k] = 1.0 + 10.0 / (k + 1) / (k + 1);
            }
        }

        /// <summary>
        /// Fills maxPoints points starting at 0 with step maxTime/maxPoints, so the last abscissa
        /// stays below maxTime: 15 with 1000 points gives step 0.015 and a last x of 14.985. Each y
        /// sums m.x[k2]·x^k2, and since Math.Pow(0, 0) is 1 the constant term counts at x = 0.
        /// </summary>
        public void Interpolate(int maxPoints, double maxTime)
        {
            for (int k1 = 0; k1 < maxPoints; k1++)
            {
                yp[k1] = 0;
                xp[k1] = k1 * maxTime / maxPoints;
                for (int k2 = 0; k2 < order; k2++)
                    yp[k1] = yp[k1] + m.x[k2] * Math.Pow(xp[k1], k2);
            }
        }

        /// <summary>
        /// Plots the curve points whose x lies in [minX, maxX], then the sample dots. The first
        /// pass finds the largest x and the y range of those points. Index maxPoints−1 is left out
        /// of both passes because each segment also reads point k+1. A point's x maps to
        /// Width·x/maxT and its y to a pixel offset scaled by scaleY.
        /// </summary>
        public void DrawGraph(int maxPoints, double minX, double maxX, bool doClear)
        {
            Point p1 = new Point(), p2 = new Point();
            int k;
            double maxT = -1, maxY = -1, minY = 1, scaleY;
            bool drawZeroLine;

            for (k = 0; k < maxPoints - 1; k++)
                if (xp[k] >= minX && xp[k] <= maxX)
                {
                    if (maxT < xp[k]) maxT = xp[k];
                    if (maxY < yp[k]) maxY = yp[k];
                    if (minY > yp[k]) minY = yp[k];
                }

            // The two factors widen the x range by 10.25%: a largest x of 14.985 makes the full
            // panel width span about 16.52.
            maxT = maxT * 1.05;
            maxT = maxT * 1.05;

            // With negative values the zero line sits at mid-height and the larger of maxY and
            // |minY| is scaled to Height/2.2, leaving a 10% margin. If no value is positive, a
            // fixed 5 pixels per unit is used.
            if (minY < 0)
            {
                if (maxY > 0)
                {
                    if (maxY > Math.Abs(minY)) scaleY = this.pGraph.Height / maxY / 2.2;
                    else scaleY = this.pGraph.Height / Math.Abs(minY) / 2.2;
                }
                else
                    scaleY = 5;
                drawZeroLine = true;
            }
            else
            {
                // The baseline is the panel bottom and maxY maps to Height/1.1: maxY 11 in a
                // 400-pixel panel gives scaleY ≈ 33.06, so 11 plots 36 pixels below the top.
                scaleY = this.pGraph.Height / maxY / 1.1;
                drawZeroLine = false;
            }

            p1 = new Point();
            p2 = new Point();

            using Graphics g = pGraph.CreateGraphics();
            if (doClear) g.Clear(Color.White);

            
            using Pen curvePen = new Pen(Color.Blue, 2);
            using Pen samplePen = new Pen(Color.Red, 2);
            using Pen zeroLinePen = new Pen(Color.Black, 2);

            if (drawZeroLine)
            {
                p1.X = 0;
                p1.Y = this.pGraph.Height / 2;
                p2.X = this.pGraph.Width;
                p2.Y = this.pGraph.Height / 2;
                g.DrawLine(zeroLinePen, p1, p2);
            }

            curvePen.Width = 1;

            // maxT is positive only when an in-range point has x above 0. Otherwise nothing is
            // drawn, and the divisions below are never made.
            if (maxT > 0)
            {
                for (k = 0; k < maxPoints - 1; k++)
                    if (xp[k] >= minX && xp[k] <= maxX)
                    {
                        // Convert.ToInt32 rounds to the nearest integer and throws
                        // OverflowException when a scaled value lies outside the Int32 range.
                        p1.X = Convert.ToInt32(xp[k] * this.pGraph.Width / maxT);
                        p2.X = Convert.ToInt32(xp[k + 1] * this.pGraph.Width / maxT);

                        if (drawZeroLine)
                        {
                            p1.Y = this.pGraph.Height / 2 - Convert.ToInt32(Math.Round(yp[k] * scaleY));
                            p2.Y = this.pGraph.Height / 2 - Convert.ToInt32(Math.Round(yp[k + 1] * scaleY));
                        }
                        else
                        {
                            p1.Y = this.pGraph.Height - Convert.ToInt32(Math.Round(yp[k] * scaleY));
                            p2.Y = this.pGraph.Height - Convert.ToInt32(Math.Round(yp[k + 1] * scaleY));
                        }
                        // Segments running leftwards are skipped.
                        if (p2.X >= p1.X) g.DrawLine(curvePen, p1, p2);
                    }

                // Sample dots use the same mapping as the curve and are drawn as 2-pixel circles
                // around each point.
                for (k = 0; k < order; k++)
                {
                    p1.X = Convert.ToInt32(x_k[k] * this.pGraph.Width / maxT);
                    if (drawZeroLine) p1.Y = this.pGraph.Height / 2 - Convert.ToInt32(Math.Round(y_k[k] * scaleY));
                    else p1.Y = this.pGraph.Height - Convert.ToInt32(Math.Round(y_k[k] * scaleY));
                    g.DrawEllipse(samplePen, p1.X - 1, p1.Y - 1, 2, 2);
                }
            }
        }

        /// <summary>
        /// Redraws on each Paint without clearing, so the last calculated curve reappears whenever
        /// the panel is repainted.
        /// </summary>
        private void pGraph_Paint(object sender, PaintEventArgs e)
        {
            // Before the first calculation every xp is 0, below minX, so nothing is drawn.
            DrawGraph(datapoints, x_k[0], x_k[order - 1], false);
        }

        /// <summary>
        /// Reloads the Vandermonde system, a[k1,k2] = x_k[k1]^k2 with y = y_k, because the previous
        /// solve overwrote m.a and m.y. Its entries reach from 0.5^29 ≈ 1.9e−9 up to 15^29 ≈
        /// 1.3e34. The handler then solves with Givens rotations, evaluates the polynomial over [0,
        /// 15] and draws only within [0.5, 15], clearing first. The time shown covers loading,
        /// solving and drawing.
        /// </summary>
        private void btCalc_Click(object sender, EventArgs e)
        {
            int k1, k2;

            timer.Restart();

            for (k1 = 0; k1 < order; k1++)
            {
                m.y[k1] = y_k[k1];
                for (k2 = 0; k2 < order; k2++)
                    m.a[k1, k2] = Math.Pow(x_k[k1], k2);
            }
            gauss.SolveGivens();
            gauss.Solve();
            Interpolate(datapoints, x_k[order - 1]);
            DrawGraph(datapoints, x_k[0], x_k[order - 1], true);

            timer.Stop();
            this.tbTime.Text = timer.ElapsedMilliseconds.ToString() + " ms";
        }
    }
}
