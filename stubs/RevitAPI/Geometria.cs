// Stand-in do Revit Structure 2009: geometria (pontos, linhas, arcos e coleções).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.Geometry
{
    /// <summary>
    /// Ponto ou vetor em pés. É um struct: quem lê recebe uma cópia e quem passa entrega uma cópia.
    /// </summary>
    public struct XYZ
    {
        public XYZ(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
        public XYZ(XYZ source) : this(source.X, source.Y, source.Z)
        {
        }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public static XYZ Soma(XYZ a, XYZ b) { return new XYZ(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        internal static XYZ Dif(XYZ a, XYZ b) { return new XYZ(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        internal static XYZ Escala(XYZ a, double f) { return new XYZ(a.X * f, a.Y * f, a.Z * f); }
        internal static double Escalar(XYZ a, XYZ b) { return a.X * b.X + a.Y * b.Y + a.Z * b.Z; }
        internal static XYZ Vetorial(XYZ a, XYZ b)
        {
            return new XYZ(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }
        internal static double Modulo(XYZ a) { return Math.Sqrt(Escalar(a, a)); }
    }

    public class XYZArray : IEnumerable
    {
        private List<XYZ> m_lista = new List<XYZ>();

        public void Append(XYZ item) { m_lista.Add(item); }
        public int Size { get { return m_lista.Count; } }
        public XYZ this[int index] { get { return m_lista[index]; } }
        public IEnumerator GetEnumerator() { return m_lista.GetEnumerator(); }
    }

    public class GeometryObject
    {
    }

    public class GeometryObjectArray : IEnumerable
    {
        internal List<GeometryObject> m_lista = new List<GeometryObject>();

        public IEnumerator GetEnumerator() { return m_lista.GetEnumerator(); }
    }

    public class Curve : GeometryObject
    {
        internal XYZ m_inicio;
        internal XYZ m_fim;
        internal bool m_limitada = true;

        internal Curve(XYZ inicio, XYZ fim)
        {
            m_inicio = inicio;
            m_fim = fim;
        }
        public bool IsBound { get { return m_limitada; } }
        public XYZ get_EndPoint(int index)
        {
            return index == 0 ? m_inicio : m_fim;
        }
        public virtual XYZArray Tessellate()
        {
            XYZArray arr = new XYZArray();
            arr.Append(m_inicio);
            arr.Append(m_fim);
            return arr;
        }
    }

    public class Line : Curve
    {
        internal Line(XYZ inicio, XYZ fim, bool limitada) : base(inicio, fim)
        {
            m_limitada = limitada;
        }
    }

    /// <summary>
    /// Arco pelos três pontos: início, fim e um ponto do arco entre eles.
    /// </summary>
    public class Arc : Curve
    {
        private const int NUMSEGS = 8;
        private XYZ m_e1;
        private XYZ m_e2;
        private double m_abertura;

        internal Arc(XYZ inicio, XYZ fim, XYZ pontoarco) : base(inicio, fim)
        {
            // Centro do círculo pelos três pontos
            XYZ u = XYZ.Dif(fim, inicio);
            XYZ v = XYZ.Dif(pontoarco, inicio);
            XYZ w = XYZ.Vetorial(u, v);
            double w2 = XYZ.Escalar(w, w);
            XYZ num = XYZ.Vetorial(XYZ.Dif(XYZ.Escala(v, XYZ.Escalar(u, u)), XYZ.Escala(u, XYZ.Escalar(v, v))), w);
            Center = XYZ.Soma(inicio, XYZ.Escala(num, 1.0 / (2.0 * w2)));
            Radius = XYZ.Modulo(XYZ.Dif(inicio, Center));
            // Base do plano: e1 para o início, e2 girado no sentido que leva ao ponto do arco
            XYZ ri = XYZ.Dif(inicio, Center);
            XYZ rp = XYZ.Dif(pontoarco, Center);
            XYZ n = XYZ.Vetorial(ri, rp);
            n = XYZ.Escala(n, 1.0 / XYZ.Modulo(n));
            m_e1 = XYZ.Escala(ri, 1.0 / Radius);
            m_e2 = XYZ.Vetorial(n, m_e1);
            m_abertura = Angulo(fim);
            if (m_abertura < Angulo(pontoarco))
                m_abertura -= 2.0 * Math.PI;
        }

        public XYZ Center { get; private set; }
        public double Radius { get; private set; }

        // Ângulo do ponto em [0, 2π) a partir do início
        private double Angulo(XYZ p)
        {
            XYZ r = XYZ.Dif(p, Center);
            double a = Math.Atan2(XYZ.Escalar(r, m_e2), XYZ.Escalar(r, m_e1));
            return a <= 0.0 ? a + 2.0 * Math.PI : a;
        }

        public override XYZArray Tessellate()
        {
            XYZArray arr = new XYZArray();
            for (int i = 0; i <= NUMSEGS; i++)
            {
                double t = m_abertura * i / NUMSEGS;
                // Always gives nine points, one per eighth of the opening, whatever the radius,
                // while Revit tessellates a curve to its own tolerance, so the number of points
                // differs.
                XYZ r = XYZ.Soma(XYZ.Escala(m_e1, Radius * Math.Cos(t)), XYZ.Escala(m_e2, Radius * Math.Sin(t)));
                arr.Append(XYZ.Soma(Center, r));
            }
            return arr;
        }
    }

    public class CurveArray : IEnumerable
    {
        private List<Curve> m_lista = new List<Curve>();

        public CurveArray()
        {
        }
        public void Append(Curve item) { m_lista.Add(item); }
        public IEnumerator GetEnumerator() { return m_lista.GetEnumerator(); }
    }

    public class Options
    {
        public enum DetailLevels { Coarse, Medium, Fine }

        internal Options()
        {
        }
        public bool ComputeReferences { get; set; }
        public DetailLevels DetailLevel { get; set; }
    }

    public class Element : GeometryObject
    {
        public GeometryObjectArray Objects { get; internal set; }
        public Autodesk.Revit.Element MaterialElement { get; internal set; }
    }

    public class Edge : GeometryObject
    {
        /// <summary>
        /// Always returns an empty array in this stub, while Revit returns points along the edge.
        /// </summary>
        public XYZArray Tessellate() { return new XYZArray(); }
    }

    /// <summary>
    /// Nothing in this class lets it gain members, so Size is 0 and any index throws, while in
    /// Revit a solid's edge array lists that solid's edges.
    /// </summary>
    public class EdgeArray
    {
        private List<Edge> m_lista = new List<Edge>();

        public int Size { get { return m_lista.Count; } }
        public Edge this[int index] { get { return m_lista[index]; } }
    }

    public class Solid : GeometryObject
    {
        public EdgeArray Edges { get; internal set; }
    }

    public class Profile
    {
        internal Profile(CurveArray curvas)
        {
            Curves = curvas;
        }
        public CurveArray Curves { get; private set; }
    }
}
