/*
 * Provides static 2D geometry routines: point and value comparison, direction and inter-segment
 * angles, line coefficients and intersections, and polygon area, centroid, perimeter and bounding
 * box. It also has point-in-polygon tests, offsets, rotation and mirroring. Nearly every
 * comparison reads the shared static tolerances delprec, delang and delgeoint, so changing them
 * through the setters affects all callers at once. Lines are carried as coefficients a·x + b·y + c
 * = 0 built by Geocoe, solved by Geoint and reused by projection, distance and the polygon tests,
 * with istat 0 meaning success or inside and 1 failure or outside. Mirroring is split between
 * Geoespini and Geoespcor, which share the glb_ fields, so Geoespini must run first.
 */
using System;



namespace VALDEVIK.GeomCS
{
    public class CGeom
    {
        #region geometria

        /// <summary>
        /// Coordinate tolerance used throughout the class; Geopre changes it for every caller in
        /// the process.
        /// </summary>
        public static double delprec = 1e-2;
        /// <summary>
        /// Angle tolerance in radians for the near-horizontal case in Geoa2p; Geonrmang also
        /// compares its degree values against it.
        /// </summary>
        public static double delang = 1e-3;
        /// <summary>
        /// Tolerance on unit-normal components that Geoint uses to treat two lines as parallel.
        /// </summary>
        public static double delgeoint = 1e-2;

        public static double PI = Math.PI;
        /// <summary>
        /// Mirror state written by Geoespini and read by Geoespcor: glb_a, glb_b and glb_c hold the
        /// line, and glb_d and glb_e hold its perpendicular direction.
        /// </summary>
        public static double glb_a, glb_b, glb_c, glb_d, glb_e;

        #region Pegar Informações de Geometria

        public static void Geopre(double precisao)
        {
            delprec = precisao;
        }

        public static void Geolerpre(out double precisao)
        {
            precisao = delprec;
        }

        /// <summary>
        /// Returns 1 when both coordinates differ by less than delprec, else 0; the test is per
        /// axis, so it uses a square window rather than a circle.
        /// </summary>
        public static int Geoigual(double x1, double y1, double x2, double y2)
        {
            if (Math.Abs(x1 - x2) < delprec && Math.Abs(y1 - y2) < delprec)
                return 1;
            else
                return 0;
        }
        public static void Geodefdelang(double del)
        {
            delang = del;
        }

        public static void Geolerdelang(out double del)
        {
            del = delang;
        }

        public static void geodefdelgeoint(double del)
        {
            delgeoint = del;
        }

        public static void geolerdelgeoint(out double del)
        {
            del = delgeoint;
        }

        /// <summary>
        /// Returns the direction of p1→p2 in radians, counterclockwise from +x, within [0, 2π);
        /// coincident points give 0.
        /// </summary>
        public static double Geoa2p(double x1, double y1, double x2, double y2)
        {
            double a;

            // Coincidence here uses the sum of the absolute differences, not the Euclidean
            // distance.
            if (Math.Abs(x2 - x1) + Math.Abs(y2 - y1) < delprec)
                return 0.0;

            if (Math.Abs(x2 - x1) > delprec)
            {
                // Atan only yields (-π/2, π/2); the block below moves the result into the right
                // quadrant from the signs of the differences.
                a = Math.Atan((y2 - y1) / (x2 - x1));
            }
            else
            {
                if (y2 > y1)
                {
                    a = PI / 2.0;
                }
                else
                {
                    a = -PI / 2.0;
                }
            }

            // Example: (0,0)→(-1,1) gives atan(-1) = -π/4, which is below -delang with y rising,
            // so π is added to give 3π/4. For (0,0)→(1,-1), -π/4 is kept here and wrapped to 7π/4
            // below.
            if (a < -delang)
            {
                if (y2 > y1)
                    a = a + PI;
            }
            else if (a > delang)
            {
                if (y2 < y1)
                    a = a + PI;
            }
            else
            {
                // Near-horizontal directions: only the x direction separates 0 from π.
                if (x2 < x1)
                    a = a + PI;
            }

            if (a < 0)
            {
                a = a + 2.0 * PI;
            }
            else if (a > 2.0 * PI)
            {
                a = a - 2.0 * PI;
            }
            return a;
        }

        /// <summary>
        /// Returns the unsigned angle in [0, π] between directions p1→p2 and p3→p4 from the
        /// normalised dot product; either segment shorter than delprec yields π. For example, (1,0)
        /// against (0,1) gives cos 0 and π/2.
        /// </summary>
        public static double Geoa2r(double x1, double y1, double x2, double y2,
                                    double x3, double y3, double x4, double y4)
        {
            double dx21, dy21, s, dx43, dy43, s43, cs;
            double ret = PI;

            dx21 = x2 - x1;
            dy21 = y2 - y1;
            s = Geodis(x1, y1, x2, y2);
            if (Math.Abs(s) < delprec)
                return ret;

            dx43 = x4 - x3;
            dy43 = y4 - y3;
            s43 = Geodis(x3, y3, x4, y4);
            if (Math.Abs(s43) < delprec)
                return ret;

            cs = (dx21 * dx43 + dy21 * dy43) / (s * s43);
            // Rounding can push the cosine slightly past ±1, which would make Math.Acos return
            // NaN.
            if (cs > 1.0)
                cs = 1.0;
            if (cs < -1.0)
                cs = -1.0;
            ret = Math.Acos(cs);
            return ret;
        }


        /// <summary>
        /// Signed area by the trapezoid rule over the closed ring: each edge adds (yj + yi)(xj −
        /// xi), and the last vertex wraps to the first. A counterclockwise unit square
        /// (0,0),(1,0),(1,1),(0,1) yields -1 and a clockwise one +1. A repeated closing point adds
        /// a zero term.
        /// </summary>
        public static void Geoare(double[,]/*2*/ xy, int npt, out double area)
        {
            area = 0.0;
            if (npt == 0)
                return;
            double xi, yi, xj, yj, parc;
            int i, j;

            xi = xy[0, 0];
            yi = xy[0, 1];
            for (i = 0; i < npt; i++)
            {
                j = i + 1;
                if (j >= npt)
                    j = 0;
                xj = xy[j, 0];
                yj = xy[j, 1];
                parc = xj - xi;
                area = area + ((yj + yi) * (parc));
                xi = xj;
                yi = yj;
            }
            area = area / 2.0;
        }

        /// <summary>
        /// Same computation as Geoare with x and y in separate arrays.
        /// </summary>
        public static void Geoare2(double[] x, double[] y, int npt, out double area)
        {
            area = 0.0;
            if (npt == 0)
                return;
            double xi, yi, xj, yj;
            int i, j;

            xi = x[0];
            yi = y[0];
            for (i = 0; i < npt; i++)
            {
                j = i + 1;
                if (j >= npt)
                    j = 0;
                xj = x[j];
                yj = y[j];
                area = area + ((yj + yi) * (xj - xi));
                xi = xj;
                yi = yj;
            }
            area = area / 2.0;
        }

        /// <summary>
        /// Centroid and signed area of the closed ring. Each edge is split into the rectangle below
        /// its start point and the right triangle up to its end point. Their first moments are
        /// summed and divided by the signed area, so the centroid does not depend on winding. For
        /// the counterclockwise unit square, areac is -1 and the centroid is (0.5, 0.5); a total
        /// area under delprec leaves all outputs at 0.
        /// </summary>
        public static void Geocga(double[,]/*2*/ xy, int npt, out double xgg, out double ygg,
                                   out double areac)
        {
            double sx, sy, ss;
            double hi, vi, ht, vt, ap, xi, yi;
            double areat;
            int i, j;

            sx = 0.0;
            sy = 0.0;
            ss = 0.0;
            xgg = 0.0;
            ygg = 0.0;
            areac = 0.0;

            if (npt == 0)
                return;

            xi = xy[0, 0];
            yi = xy[0, 1];

            for (i = 0; i < npt; i++)
            {
                j = i + 1;
                if (j >= npt)
                    j = 0;
                hi = xy[j, 0];
                vi = xy[j, 1];

                // Repeated points form a zero-length edge and are skipped; xi, yi stay on the
                // earlier point, which lies within delprec of the skipped one.
                if (Math.Abs(xi - hi) < delprec &&
                        Math.Abs(yi - vi) < delprec)
                    continue;

                ht = hi - xi;
                vt = vi - yi;

                // areat is half the rectangle area yi·ht, so multiplying it by (xi + hi), twice
                // the middle x, gives the rectangle's x moment; yi·areat is its y moment about
                // yi/2.
                areat = yi * ht * 0.5;
                // The triangle's centroid lies two thirds of ht along x and one third of vt along
                // y from the start point.
                ap = vt * ht * 0.5;
                ss = ss + (vi + yi) * ht;
                sx = sx + (xi + hi) * areat + (xi + (2.0 / 3.0) * ht) * ap;
                sy = sy + yi * areat + (yi + (1.0 / 3.0) * vt) * ap;
                xi = hi;
                yi = vi;
            }
            ss = ss / 2.0;
            if (Math.Abs(ss) < delprec)
                return;
            sx = sx / ss;
            sy = sy / ss;
            areac = ss;
            xgg = sx;
            ygg = sy;
            return;
        }

        /// <summary>
        /// Same as Geocga with separate coordinate arrays.
        /// </summary>
        public static void Geocga2(double[] x, double[] y, int npt, out double xgg, out double ygg,
                                   out double areac)
        {
            double sx, sy, ss;
            double hi, vi, ht, vt, ap, xi, yi;
            double areat;
            int i, j;

            sx = 0.0;
            sy = 0.0;
            ss = 0.0;
            xgg = 0.0;
            ygg = 0.0;
            areac = 0.0;

            if (npt == 0)
                return;

            xi = x[0];
            yi = y[0];

            for (i = 0; i < npt; i++)
            {
                j = i + 1;
                if (j >= npt)
                    j = 0;
                hi = x[j];
                vi = y[j];

                if (Math.Abs(xi - hi) < delprec &&
                        Math.Abs(yi - vi) < delprec)
                    continue;

                ht = hi - xi;
                vt = vi - yi;

                areat = yi * ht * 0.5;
                ap = vt * ht * 0.5;
                ss = ss + (vi + yi) * ht;
                sx = sx + (xi + hi) * areat + (xi + (2.0 / 3.0) * ht) * ap;
                sy = sy + yi * areat + (yi + (1.0 / 3.0) * vt) * ap;
                xi = hi;
                yi = vi;
            }
            ss = ss / 2.0;
            if (Math.Abs(ss) < delprec)
                return;
            sx = sx / ss;
            sy = sy / ss;
            areac = ss;
            xgg = sx;
            ygg = sy;
            return;
        }


        /// <summary>
        /// Line through (x,y) with direction ang in radians, written as a·x + b·y + c = 0 with a
        /// unit normal (a² + b² = 1).
        /// </summary>
        public static void Geocoa(double x, double y, double ang, out double a, out double b,
                                   out double c)
        {
            a = Math.Sin(ang);
            b = -Math.Cos(ang);
            c = -a * x - b * y;
            return;
        }


        /// <summary>
        /// Line through two points; (a, b) is the edge vector turned a quarter, not normalised, and
        /// all three are 0 when the points coincide. Example: (0,0),(1,0) gives a=0, b=-1, c=0,
        /// that is y = 0.
        /// </summary>
        public static void Geocoe(double x1, double y1, double x2, double y2, out double a,
                                   out double b, out double c)
        {
            a = y2 - y1;
            b = x1 - x2;
            c = x2 * y1 - x1 * y2;
            return;
        }

        public static double Geodis(double x1, double y1, double x2, double y2)
        {
            double dis;
            dis = Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
            return dis;
        }


        public static double Geodis3d(double x1, double y1, double z1, double x2, double y2, double z2)
        {
            double dis;
            dis = Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1) + (z2 - z1) * (z2 - z1));
            return dis;
        }

        /// <summary>
        /// Perpendicular distance from (x,y) to the infinite line through p1 and p2; sqrt(a²+b²)
        /// equals the segment length, so a too-short segment returns 0.
        /// </summary>
        public static double Geodpr(double x1, double y1, double x2, double y2,
                                     double x, double y)
        {
            double dis;
            double a, b, c;
            Geocoe(x1, y1, x2, y2, out a, out b, out c);

            dis = Math.Sqrt(a * a + b * b);
            if (Math.Abs(dis) < delprec)
                return 0.0;

            dis = Math.Abs(a * x + b * y + c) / dis;
            return dis;
        }


        /// <summary>
        /// Prepares a mirror about the line through p1 and p2 for later Geoespcor calls, storing
        /// the line and its perpendicular direction in the glb_ fields. ango is the line direction
        /// from Geoa2p. ang is π + 2·ango, reduced to [0, 2π) through Geonrmang, which works in
        /// degrees; a horizontal line gives ang = π.
        /// </summary>
        public static void Geoespini(double x1, double y1, double x2, double y2, out double ango,
                                     out double ang)
        {
            Geocoe(x1, y1, x2, y2, out glb_a, out glb_b, out glb_c);
            glb_d = -glb_b;
            glb_e = glb_a;

            ango = Geoa2p(x1, y1, x2, y2);
            ang = PI + 2.0 * ango;
            ang = ang * (180.0 / PI);
            Geonrmang(ref ang);
            ang = ang * (PI / 180.0);
            return;
        }

        /// <summary>
        /// Reflects the point in place about the line stored by the last Geoespini. A perpendicular
        /// through the point is intersected with that line to find the foot (h, v), and the point
        /// is moved twice that far. Example: for the line through (0,0),(1,0) and point (2,3), the
        /// foot is (2,0) and the result is (2,-3).
        /// </summary>
        public static void Geoespcor(ref double xe, ref double ye)
        {
            double h, v, v3, hi;
            double xx, yy;
            int i;

            xx = xe;
            yy = ye;

            // This constant forces the perpendicular d·x + e·y + v3 = 0 to pass through the point.
            v3 = -(glb_d * xx + glb_e * yy);

            Geoint(glb_a, glb_b, glb_c, glb_d, glb_e, v3, out h, out v, out i);

            hi = xx + 2 * (h - xx);
            xe = hi;

            hi = yy + 2 * (v - yy);
            ye = hi;

            return;
        }

        /// <summary>
        /// Point-in-polygon test by summed angles: istat is 0 when (x,y) is inside or within
        /// delprec of a vertex or edge, and 1 when outside. The bounding box passed in rejects far
        /// points early, so it must enclose the polygon.
        /// </summary>
        public static void Geoino(double[] xc, double[] yc, int npc,
                                  double xmin, double ymin, double xmax, double ymax, double x, double y,
                                  out int istat)
        {
            double xci1, yci1, xci2, yci2, xpi, ypi, ang, somang;
            int iptd, i;

            double del = delprec;
            istat = 1;

            if (x < (xmin - del)) return;
            if (x > (xmax + del)) return;
            if (y < (ymin - del)) return;
            if (y > (ymax + del)) return;

            // Edge count: a ring whose last point repeats the first uses npc-1 edges; otherwise a
            // closing edge back to point 0 is added.
            iptd = npc - 1;
            if (Math.Abs(xc[0] - xc[iptd]) > del ||
                    Math.Abs(yc[0] - yc[iptd]) > del) iptd++;

            somang = 0.0;

            for (i = 0; i < iptd; i++)
            {
                xci1 = xc[i];
                yci1 = yc[i];
                if (i < npc - 1)
                {
                    xci2 = xc[i + 1];
                    yci2 = yc[i + 1];
                }
                else
                {
                    xci2 = xc[0];
                    yci2 = yc[0];
                }
                if (Math.Abs(x - xci1) < del &&
                        Math.Abs(y - yci1) < del)
                {
                    istat = 0;             // significa que o ponto está na origem do retângulo
                    return;                // entende-se que o ponto está "borda"
                }

                // ponto projetado na reta que define um dos lados do retângulo
                Geopro(xci1, yci1, xci2, yci2, x, y, out xpi, out ypi);
                if (Geodis(x, y, xpi, ypi) < del)
                {
                    // Geopro puts the foot on the infinite line, so Geoppr decides whether it
                    // falls within this edge.
                    Geoppr(xpi, ypi, xci1, yci1, xci2, yci2, out istat);
                    if (istat == 0)
                    {
                        istat = 0;             // significa que o ponto está na origem do retângulo
                        return;                // entende-se que o ponto está "borda"
                    }
                }
                // Geoa2r gives the angle between v1→P and P→v2, so π minus it is the angle the
                // edge subtends at P, oriented by the cross-product sign. Around an inside point
                // these add to ±2π, and around an outside point to about 0.
                ang = PI - Geoa2r(xci1, yci1, x, y, x, y, xci2, yci2);
                if (Geopvr(xci1, yci1, x, y, x, y, xci2, yci2) > 0.0)
                    ang = -ang;
                somang = somang + ang;
            }

            if (Math.Abs(Math.Abs(somang) - 2 * PI) < del)
            {
                istat = 0;                              // dentro da figura. entendido por "borda"
            }
            else
            {
                istat = 1;                              // fora da figura
            }
            return;
        }

        /// <summary>
        /// Extends Geoino with a caller-chosen tolerance del. A point Geoino calls outside still
        /// gets istat 0 when within del of a vertex, or when its projection on an edge is within
        /// del and Geoppr places it inside that edge. No bounding-box test is done here, so points
        /// beyond the box still reach this loop.
        /// </summary>
        public static void Geoinodel(double[] xc, double[] yc, int npc, double xmin, double ymin,
                                     double xmax, double ymax, double x, double y, double del,
                                     out int istat)
        {
            double xcii, ycii, xcii1, ycii1, xpi, ypi;
            int i, next;

            Geoino(xc, yc, npc, xmin, ymin, xmax, ymax, x, y, out istat);
            if (istat == 0)
                return;

            next = npc - 1;
            if (Math.Abs(xc[0] - xc[next]) > del ||
                   Math.Abs(yc[0] - yc[next]) > del) next++;

            for (i = 0; i < next; i++)
            {
                xcii = xc[i];
                ycii = yc[i];

                if (Math.Abs(x - xcii) < del &&
                        Math.Abs(y - ycii) < del)
                {
                    istat = 0;             // significa que o ponto está na origem do retângulo
                    return;                // entende-se que o ponto está "borda"
                }

                if (i < npc - 1)
                {
                    xcii1 = xc[i + 1];
                    ycii1 = yc[i + 1];
                }
                else
                {
                    xcii1 = xc[0];
                    ycii1 = yc[0];
                }

                if (Math.Abs(x - xcii1) < del &&
                        Math.Abs(y - ycii1) < del)
                {
                    istat = 0;             // significa que o ponto está na origem do retângulo
                    return;                // entende-se que o ponto está "borda"
                }

                // ponto projetado na reta que define um dos lados do retângulo
                Geopro(xcii, ycii, xcii1, ycii1, x, y, out xpi, out ypi);

                if (Math.Abs(x - xpi) < del &&
                        Math.Abs(y - ypi) < del)
                {
                    // Geoppr still uses delprec at the segment ends, not del.
                    Geoppr(xpi, ypi, xcii, ycii, xcii1, ycii1, out istat);
                    if (istat == 0)
                        return;
                }
            }
        }

        /// <summary>
        /// Same angle-sum test as Geoino on a two-column array, with the 2π match widened to
        /// 2·delprec.
        /// </summary>
        public static void Geoinoextgra(double[,] xyc, int npc,
                                          double xmin, double ymin, double xmax, double ymax, double x,
                                          double y, out int istat)
        {
            double xci1, yci1, xci2, yci2, xpi, ypi, ang, somang;
            int iptd, i;

            double del = delprec;
            istat = 1;

            if (x < (xmin - del)) return;
            if (x > (xmax + del)) return;
            if (y < (ymin - del)) return;
            if (y > (ymax + del)) return;

            iptd = npc - 1;
            if (Math.Abs(xyc[0, 0] - xyc[iptd, 0]) > del ||
                    Math.Abs(xyc[0, 1] - xyc[iptd, 1]) > del) iptd++;

            somang = 0.0;

            for (i = 0; i < iptd; i++)
            {
                xci1 = xyc[i, 0];
                yci1 = xyc[i, 1];
                if (i < npc - 1)
                {
                    xci2 = xyc[i + 1, 0];
                    yci2 = xyc[i + 1, 1];
                }
                else
                {
                    xci2 = xyc[0, 0];
                    yci2 = xyc[0, 1];
                }
                if (Math.Abs(x - xci1) < del &&
                        Math.Abs(y - yci1) < del)
                {
                    istat = 0;             // significa que o ponto está na origem do retângulo
                    return;                // entende-se que o ponto está "borda"
                }

                Geopro(xci1, yci1, xci2, yci2, x, y, out xpi, out ypi);

                if (Geodis(x, y, xpi, ypi) < del)
                {
                    Geoppr(xpi, ypi, xci1, yci1, xci2, yci2, out istat);
                    if (istat == 0)
                    {
                        istat = 0;             // significa que o ponto está na origem do retângulo
                        return;                // entende-se que o ponto está "borda"
                    }
                }
                ang = PI - Geoa2r(xci1, yci1, x, y, x, y, xci2, yci2);
                if (Geopvr(xci1, yci1, x, y, x, y, xci2, yci2) > 0.0)
                    ang = -ang;
                somang = somang + ang;
            }

            if (Math.Abs(Math.Abs(somang) - 2 * PI) < 2.0 * del)
            {
                istat = 0;                          // dentro da figura. entendido por "borda"
            }
            else
            {
                istat = 1;                          // fora da figura
            }
        }

        /// <summary>
        /// Same widening as Geoinodel, built on Geoinoextgra.
        /// </summary>
        public static void Geoinoextgradel(double[,] xyc, int npc, double xmin, double ymin, double xmax,
                                             double ymax, double x, double y, double del, out int istat)
        {
            double xcii, ycii, xcii1, ycii1, xpi, ypi;
            int i, next;

            Geoinoextgra(xyc, npc, xmin, ymin, xmax, ymax, x, y, out istat);
            if (istat == 0)
                return;

            next = npc - 1;
            if (Math.Abs(xyc[0, 0] - xyc[next, 0]) > del ||
                   Math.Abs(xyc[0, 1] - xyc[next, 1]) > del) next++;

            for (i = 0; i < next; i++)
            {
                xcii = xyc[i, 0];
                ycii = xyc[i, 1];

                if (Math.Abs(x - xcii) < del &&
                        Math.Abs(y - ycii) < del)
                {
                    istat = 0;             // significa que o ponto está na origem do retângulo
                    return;                // entende-se que o ponto está "borda"
                }

                if (i < npc - 1)
                {
                    xcii1 = xyc[i + 1, 0];
                    ycii1 = xyc[i + 1, 1];
                }
                else
                {
                    xcii1 = xyc[0, 0];
                    ycii1 = xyc[0, 1];
                }

                if (Math.Abs(x - xcii1) < del &&
                        Math.Abs(y - ycii1) < del)
                {
                    istat = 0;             // significa que o ponto está na origem do retângulo
                    return;                // entende-se que o ponto está "borda"
                }

                Geopro(xcii, ycii, xcii1, ycii1, x, y, out xpi, out ypi);

                if (Math.Abs(x - xpi) < del &&
                        Math.Abs(y - ypi) < del)
                {
                    Geoppr(xpi, ypi, xcii, ycii, xcii1, ycii1, out istat);
                    if (istat == 0)
                        return;
                }
            }
        }

        /// <summary>
        /// Solves a·x + b·y + c = 0 and d·x + e·y + f = 0 by Cramer's rule and sets istat 0 on
        /// success. istat stays 1 with x = y = 0 when either line has a zero normal, or the lines
        /// are parallel within delgeoint on their unit normals. Example: y = 0 (0,1,0) and x = 2
        /// (1,0,-2) give dw = -1 and the point (2,0).
        /// </summary>
        public static void Geoint(double a, double b, double c, double d, double e, double f,
                                   out double x, out double y, out int istat)
        {
            istat = 1;

            double l1, l2, ca1, ca2, sa1, sa2, dw;
            l1 = Math.Sqrt(a * a + b * b);
            l2 = Math.Sqrt(d * d + e * e);

            x = 0.0;
            y = 0.0;
            istat = 1;

            if (l1 == 0.0 || l2 == 0.0) return;
            sa1 = b / l1;
            ca1 = a / l1;

            sa2 = e / l2;
            ca2 = d / l2;

            if (Math.Abs(sa1 - sa2) < delgeoint &&
                    Math.Abs(ca1 - ca2) < delgeoint) return;

            // Opposite normals describe the same direction, so this catches parallel lines written
            // with reversed signs.
            if (Math.Abs(sa1 + sa2) < delgeoint &&
                    Math.Abs(ca1 + ca2) < delgeoint) return;

            dw = e * a - d * b;

            // Exact zero check after the tolerance tests, guarding the division below.
            if (dw == 0.0) return;

            x = (f * b - c * e) / dw;
            y = (d * c - f * a) / dw;
            istat = 0;
            return;
        }

        /// <summary>
        /// Intersection of the infinite lines through p1,p2 and p3,p4; the point may lie outside
        /// both segments.
        /// </summary>
        public static void Geoinx(double x1, double y1, double x2, double y2,
                                   double x3, double y3, double x4, double y4,
                                   out double x, out double y, out int istat)
        {
            double a, b, c, d, e, f;
            Geocoe(x1, y1, x2, y2, out a, out b, out c);
            Geocoe(x3, y3, x4, y4, out d, out e, out f);
            Geoint(a, b, c, d, e, f, out x, out y, out istat);
            return;
        }

        /// <summary>
        /// Segment-segment intersection: istat is 0 only when the line intersection lies within
        /// both segments according to Geoppr. This is an instance method, unlike the rest of the
        /// class.
        /// </summary>
        public void Geointtre(double x1, double y1, double x2, double y2,
                               double x3, double y3, double x4, double y4,
                               out double x, out double y, out int istat)
        {
            Geoinx(x1, y1, x2, y2, x3, y3, x4, y4, out x, out y, out istat);
            if (istat != 0)
                return;
            Geoppr(x, y, x1, y1, x2, y2, out istat);
            if (istat != 0)
                return;
            Geoppr(x, y, x3, y3, x4, y4, out istat);
            return;
        }

        /// <summary>
        /// Bounding box of the first np points; with np 0 the outputs stay at ±1e32, with min above
        /// max.
        /// </summary>
        public static void Geomax(double[,] xy, int np, out double xmin, out double ymin,
                                  out double xmax, out double ymax)
        {
            xmax = ymax = -1.0e32;
            xmin = ymin = 1.0e32;

            for (int i = 0; i < np; i++)
            {
                if (xy[i, 0] < xmin) xmin = xy[i, 0];
                if (xy[i, 1] < ymin) ymin = xy[i, 1];
                if (xy[i, 0] > xmax) xmax = xy[i, 0];
                if (xy[i, 1] > ymax) ymax = xy[i, 1];
            }
        }

        public static void Geomax2(double[] x, double[] y, int np, out double xmin, out double ymin,
                                   out double xmax, out double ymax)
        {
            xmax = ymax = -1.0e32;
            xmin = ymin = 1.0e32;

            for (int i = 0; i < np; i++)
            {
                if (x[i] < xmin) xmin = x[i];
                if (y[i] < ymin) ymin = y[i];
                if (x[i] > xmax) xmax = x[i];
                if (y[i] > ymax) ymax = y[i];
            }
        }

        /// <summary>
        /// Reduces an angle in degrees into [0, 360) and maps a value within delang of 360 to 0.
        /// For example, -90 becomes 270, and 720 becomes 360 and then 0.
        /// </summary>
        public static void Geonrmang(ref double ang)
        {
            while (ang < 0.0)
                ang = ang + 360.0;
            while (ang > 360.0)
                ang = ang - 360.0;
            if (Math.Abs(ang - 360.00) < delang)
                ang = 0.0;
        }

        /// <summary>
        /// Point at distance offset from p2, perpendicular to p1→p2; positive offsets fall to the
        /// right of the direction. Example: p1 (0,0), p2 (1,0) and offset 2 give (1,-2). A segment
        /// shorter than delprec returns p1 unchanged.
        /// </summary>
        public static void Geooff(double x1, double y1, double x2, double y2, double offset,
                                    out double px, out double py)
        {
            double ang, si, co;

            ang = Geodis(x1, y1, x2, y2);
            if (ang < delprec)
            {
                px = x1;
                py = y1;
                return;
            }

            // ang holds the segment length here; (si, co) is the unit direction turned clockwise
            // by a quarter turn.
            si = (y2 - y1) / ang;
            co = (x1 - x2) / ang;
            px = x2 + si * offset;
            py = y2 + co * offset;
            return;
        }


        /// <summary>
        /// Offsets both ends to the same side: the second call reverses the direction and negates
        /// offset. So p1 (0,0), p2 (1,0) and offset 2 give (0,-2) and (1,-2), a parallel copy.
        /// </summary>
        public static void Geoof2(double x1, double y1, double x2, double y2, double offset,
                                  out double px1, out double py1, out double px2, out double py2)
        {
            double xt, yt;

            Geooff(x1, y1, x2, y2, offset, out xt, out yt);
            px2 = xt;
            py2 = yt;
            Geooff(x2, y2, x1, y1, -offset, out xt, out yt);
            px1 = xt;
            py1 = yt;
            return;
        }

        /// <summary>
        /// Sums the npt-1 distances between consecutive points with no closing edge, so a ring
        /// needs its first point repeated at the end to get a full perimeter; npt 0 or 1 gives 0.
        /// </summary>
        public static void Geoperim(double[,] xy, int npt, out double perim)
        {
            double perim1;
            double x0, y0, x1, y1;
            int i, j;

            perim = 0.0;
            if (npt == 0)
                return;

            x0 = xy[0, 0];
            y0 = xy[0, 1];

            for (i = 0; i < npt - 1; i++)
            {
                j = i + 1;
                x1 = xy[j, 0];
                y1 = xy[j, 1];
                perim1 = Geodis(x0, y0, x1, y1);
                perim = perim + perim1;
                x0 = x1;
                y0 = y1;
            }
        }

        /// <summary>
        /// Treating (x,y) as lying on the line through p1 and p2, istat is 0 when it falls within
        /// the segment and 1 when beyond it. The test runs on the axis where the segment is longer,
        /// which avoids a near-zero span on vertical or horizontal edges. Example: for segment
        /// (0,0)-(4,1) and x = 5, (4-5)(5-0) &lt; 0, so istat is 1.
        /// </summary>
        public static void Geoppr(double x, double y, double x1, double y1, double x2, double y2,
                                    out int istat)
        {
            istat = 0;
            // Points within delprec of either end always count as on the segment, even for a
            // degenerate segment.
            if (Math.Abs(x - x1) < delprec && Math.Abs(y - y1) < delprec ||
                    Math.Abs(x - x2) < delprec && Math.Abs(y - y2) < delprec)
            {
                return;
            }
            double dx, dy;
            dx = Math.Abs(x2 - x1);
            dy = Math.Abs(y2 - y1);
            if (dx > dy)
            {
                // If both spans are under delprec, the segment is degenerate and only its
                // endpoints count.
                if (dx < delprec)
                    istat = 1;
                if ((x2 - x) * (x - x1) < 0.0)
                    istat = 1;
            }
            else
            {
                if (dy < delprec)
                    istat = 1;
                if ((y2 - y) * (y - y1) < 0.0)
                    istat = 1;
            }
        }

        /// <summary>
        /// Dot product of the vectors p1→p2 and p3→p4.
        /// </summary>
        public static double Geoppt(double x1, double y1, double x2, double y2, double x3, double y3,
                                    double x4, double y4)
        {
            double k;
            double t1, t2, t3, t4;

            t1 = x2 - x1;
            t2 = y2 - y1;
            t3 = x4 - x3;
            t4 = y4 - y3;
            k = t1 * t3 + t2 * t4;
            return k;
        }

        /// <summary>
        /// Foot of the perpendicular from (xp,yp) to the line through p1 and p2. The perpendicular
        /// d = -b, e = a is forced through the point and intersected by Geoint. If that fails, as
        /// for a degenerate segment, the point itself is returned.
        /// </summary>
        public static void Geopro(double x1, double y1, double x2, double y2, double xp, double yp,
                                  out double x, out double y)
        {
            double a, b, c;
            double d, e, f;
            int istat;

            Geocoe(x1, y1, x2, y2, out a, out b, out c);

            d = -b;
            e = a;
            f = -d * xp - e * yp;
            Geoint(a, b, c, d, e, f, out x, out y, out istat);
            if (istat != 0)
            {
                x = xp;
                y = yp;
            }
            return;
        }

        /// <summary>
        /// z component of the cross product of p1→p2 and p3→p4; it is positive when the second
        /// vector turns counterclockwise from the first, and zero when they are parallel.
        /// </summary>
        public static double Geopvr(double x1, double y1, double x2, double y2, double x3, double y3,
                                            double x4, double y4)
        {
            double p;
            double t1, t2, t3, t4;

            t1 = x2 - x1;
            t2 = y2 - y1;
            t3 = x4 - x3;
            t4 = y4 - y3;
            p = t1 * t4 - t2 * t3;
            return p;
        }

        /// <summary>
        /// Rotates the point in place about (orgx, orgy) by ang degrees counterclockwise; (1,0)
        /// about the origin by 90 becomes (0,1) up to rounding.
        /// </summary>
        public static void Georod(ref double x, ref double y, double ang, double orgx, double orgy)
        {
            double r, dx, dy, cs, sn;

            r = ang * PI / 180.0;

            dx = x - orgx;
            dy = y - orgy;

            cs = Math.Cos(r);
            sn = Math.Sin(r);

            x = orgx + dx * cs - dy * sn;
            y = orgy + dx * sn + dy * cs;
        }

        /// <summary>
        /// Zero counts as positive and returns 1.
        /// </summary>
        public static double Geosinal(double valor)
        {
            if (valor >= 0.0)
                return 1.0;
            else
                return -1.0;
        }

        /// <summary>
        /// Unit vector from p1 to p2 with istat 0; a segment shorter than delprec leaves a zero
        /// vector and istat 1.
        /// </summary>
        public static void Geover(double x1, double y1, double x2, double y2, out double vx,
                                   out double vy, out int istat)
        {
            istat = 1;
            double d = Geodis(x1, y1, x2, y2);
            vx = vy = 0;
            if (d < delprec)
                return;
            vx = (x2 - x1) / d;
            vy = (y2 - y1) / d;
            istat = 0;
        }

        //---------------------------------------------------------------------
        public static void Geosecret(double[] xc, double[] yc, int npc, out double bsec, out double hsec,
                                    out double angsec)
        {
            bsec = hsec = angsec = 0.0;
            // Reads the ring as a rectangle. It must end with its first point repeated, and each
            // corner angle between consecutive sides must be within 0.001 rad of π/2, or all
            // outputs stay 0. bsec and hsec are the first two side lengths and angsec is the first
            // side's direction in degrees; (0,0),(4,0),(4,2),(0,2),(0,0) gives 4, 2 and 0.
            if (npc != 5 && npc != 7 && npc != 9)
                return;
            int i = 0;
            int iv = 0;
            int ip, ip1;
            double ang;

            for (iv = 0; iv < npc - 1; iv++)
            {
                ip = iv + 1;
                // The closing point is index npc-1, so indices wrap to 0 there instead of reaching
                // it.
                if (ip == npc - 1) ip = 0;

                ip1 = ip + 1;
                if (ip1 == npc - 1) ip1 = 0;

                ang = Geoa2r(xc[iv], yc[iv], xc[ip], yc[ip], xc[ip], yc[ip], xc[ip1], yc[ip1]);

                if (Math.Abs(ang - PI / 2.0) > 0.001) return;
                i++;
            }

            // One corner is checked per pass, npc-1 in all, so this count of 4 is reached only
            // when npc is 5.
            if (i != 4) return;

            double x1 = xc[0];
            double y1 = yc[0];
            double x2 = xc[1];
            double y2 = yc[1];
            double x3 = xc[2];
            double y3 = yc[2];
            double x4 = xc[3];
            double y4 = yc[3];

            bsec = Geodis(x1, y1, x2, y2);
            hsec = Geodis(x2, y2, x3, y3);
            angsec = Geoa2p(x1, y1, x2, y2) * 180.0 / PI;
        }

        /// <summary>
        /// Returns 1 when all three coordinates differ by less than delprec, else 0.
        /// </summary>
        public static int Geocomparacoord3(double x1, double y1, double z1, double x2, double y2, double z2)
        {
            if ((Math.Abs(x1 - x2) < delprec &&
                Math.Abs(y1 - y2) < delprec) &&
                Math.Abs(z1 - z2) < delprec)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns 1 when the two values differ by less than delprec, else 0.
        /// </summary>
        public static int Geocomparavalor(double x1, double x2)
        {
            if (Math.Abs(x1 - x2) < delprec)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        #region Transformação de Ângulos

        /// <summary>
        /// Converte um angulo de graus para radianos
        /// </summary>
        /// <param name="anggraus"></param>
        /// <returns></returns>
        public static double DegreesToRadians(double anggraus)
        {
            return (anggraus * PI / 180.00);
        }

        /// <summary>
        /// Converte um angulo de radianos para graus
        /// </summary>
        /// <param name="angrad"></param>
        /// <returns></returns>
        public static double RadiansToDegrees(double angrad)
        {
            return (angrad * 180.00 / PI);
        }

        #endregion
        #endregion
        #endregion
    }

}
