// Stand-in do Revit Structure 2009: níveis, famílias, instâncias, lajes, furos e tipos.
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Revit.Geometry;
using Autodesk.Revit.Parameters;
using Autodesk.Revit.Structural;
using Autodesk.Revit.Structural.Enums;
using Autodesk.Revit.Symbols;

namespace Autodesk.Revit.Elements
{
    public class Level : Autodesk.Revit.Element
    {
        internal Level(double elevacao)
        {
            Elevation = elevacao;
            m_parametros.Add(new Parameter("Name", StorageType.String, () => Name, v => Name = (string)v));
            m_parametros.Add(new Parameter("Elevation", StorageType.Double, () => Elevation, v => Elevation = (double)v));
        }
        public double Elevation { get; private set; }
        public override Category Category { get { return m_documento == null ? null : m_documento.Categoria("Levels"); } }
    }

    public class View : Autodesk.Revit.Element
    {
        internal View(string nome)
        {
            Name = nome;
        }
    }

    public class ProjectInfo : Autodesk.Revit.Element
    {
        internal ProjectInfo(Category categoria)
        {
            Category = categoria;
            Name = "Project Information";
            m_parametros.Add(new Parameter("Project Name", StorageType.String, ""));
            m_parametros.Add(new Parameter("Client Name", StorageType.String, ""));
        }
    }

    public class Family : Autodesk.Revit.Element
    {
        internal Family(string nome, Category categoria)
        {
            Name = nome;
            Category = categoria;
            Symbols = new FamilySymbolSet();
        }
        public FamilySymbolSet Symbols { get; private set; }
    }

    /// <summary>
    /// Viga (por curva), pilar ou fundação (por ponto). Nome e categoria vêm do tipo.
    /// </summary>
    public class FamilyInstance : Autodesk.Revit.Element
    {
        private Level m_nivel;
        private Location m_local;

        internal FamilyInstance(FamilySymbol tipo, Level nivel, StructuralType tipoestr, Location local)
        {
            Symbol = tipo;
            m_nivel = nivel;
            StructuralType = tipoestr;
            m_local = local;
            ElementId idnivel = nivel.Id;
            // Each structural type gets only the few parameters added below, and Brace or
            // NonStructural instances get none; Revit instances carry many more, so any other
            // parameter name is simply absent in this stub.
            if (tipoestr == StructuralType.Beam)
            {
                m_parametros.Add(new Parameter("Reference Level", StorageType.ElementId, idnivel));
                m_parametros.Add(new Parameter("Start Level Offset", StorageType.Double, 0.0));
                m_parametros.Add(new Parameter("End Level Offset", StorageType.Double, 0.0));
                m_parametros.Add(new Parameter("z-Direction Justification", StorageType.Integer, 0));
                m_parametros.Add(new Parameter("z-Direction Offset Value", StorageType.Double, 0.0));
            }
            else if (tipoestr == StructuralType.Column)
            {
                m_parametros.Add(new Parameter("Base Level", StorageType.ElementId, idnivel));
                m_parametros.Add(new Parameter("Top Level", StorageType.ElementId, idnivel));
                m_parametros.Add(new Parameter("Base Offset", StorageType.Double, 0.0));
                m_parametros.Add(new Parameter("Top Offset", StorageType.Double, 0.0));
            }
            else if (tipoestr == StructuralType.Footing)
            {
                m_parametros.Add(new Parameter("Offset", StorageType.Double, 0.0));
            }
        }

        public FamilySymbol Symbol { get; set; }
        public StructuralType StructuralType { get; private set; }
        /// <summary>
        /// Always Concrete in this stub, whatever the type, unlike Revit, where the value follows
        /// the instance's structural material.
        /// </summary>
        public Material Material { get { return Material.Concrete; } }
        public override string Name { get { return Symbol.Name; } }
        public override Category Category { get { return Symbol.Category; } }
        public override Level Level { get { return m_nivel; } }
        public override Location Location { get { return m_local; } }

        /// <summary>
        /// Vigas e pilares: o eixo e a seção do tipo, centrada na origem em Z 0.
        /// </summary>
        public AnalyticalModel AnalyticalModel
        {
            get
            {
                // Braces get null here, unlike Revit, which also gives braces an analytical frame.
                if (StructuralType != StructuralType.Beam && StructuralType != StructuralType.Column)
                    return null;
                CurveArray eixo = new CurveArray();
                LocationCurve lc = m_local as LocationCurve;
                LocationPoint lp = m_local as LocationPoint;
                if (lc != null)
                    eixo.Append(lc.Curve);
                else if (lp != null)
                {
                    XYZ p = lp.Point;
                    double zbase = CotaNivel("Base Level") + ParamDouble("Base Offset");
                    double ztopo = CotaNivel("Top Level") + ParamDouble("Top Offset");
                    eixo.Append(new Line(new XYZ(p.X, p.Y, zbase), new XYZ(p.X, p.Y, ztopo), true));
                }
                return new AnalyticalModelFrame(eixo, new AnalyticalModelProfile(new Profile(SecaoDoTipo())));
            }
        }

        private double CotaNivel(string nomeparam)
        {
            Parameter p = Param(nomeparam);
            if (p == null)
                return 0.0;
            ElementId id = p.AsElementId();
            Level nivel = m_documento.get_Element(ref id) as Level;
            return nivel == null ? 0.0 : nivel.Elevation;
        }

        // Contorno da seção pelos parâmetros do tipo: lados L/A, retângulo b x h ou círculo de diâmetro b.
        private CurveArray SecaoDoTipo()
        {
            CurveArray curvas = new CurveArray();
            List<XYZ> pontos = new List<XYZ>();
            if (Symbol.Param("L1") != null)
            {
                XYZ p = new XYZ();
                double direcao = 0.0;
                pontos.Add(p);
                for (int i = 1; Symbol.Param("L" + i) != null; i++)
                {
                    double lado = Symbol.ParamDouble("L" + i);
                    p = new XYZ(p.X + lado * Math.Cos(direcao), p.Y + lado * Math.Sin(direcao), 0.0);
                    pontos.Add(p);
                    direcao += Symbol.ParamDouble("A" + i);
                }
            }
            else
            {
                double b = Symbol.ParamDouble("b");
                double h = Symbol.ParamDouble("h");
                if (b == 0.0)
                    return curvas;
                if (h == 0.0)
                {
                    double r = 0.5 * b;
                    curvas.Append(new Arc(new XYZ(-r, 0, 0), new XYZ(r, 0, 0), new XYZ(0, r, 0)));
                    curvas.Append(new Arc(new XYZ(r, 0, 0), new XYZ(-r, 0, 0), new XYZ(0, -r, 0)));
                    return curvas;
                }
                pontos.Add(new XYZ(0, h, 0));
                pontos.Add(new XYZ(b, h, 0));
                pontos.Add(new XYZ(b, 0, 0));
                pontos.Add(new XYZ(0, 0, 0));
            }
            // Centra na origem pelo retângulo envolvente
            double xmin = 1e99, ymin = 1e99, xmax = -1e99, ymax = -1e99;
            foreach (XYZ p in pontos)
            {
                xmin = Math.Min(xmin, p.X);
                ymin = Math.Min(ymin, p.Y);
                xmax = Math.Max(xmax, p.X);
                ymax = Math.Max(ymax, p.Y);
            }
            XYZ centro = new XYZ(0.5 * (xmin + xmax), 0.5 * (ymin + ymax), 0.0);
            for (int i = 0; i < pontos.Count; i++)
                curvas.Append(new Line(XYZ.Dif(pontos[i], centro), XYZ.Dif(pontos[(i + 1) % pontos.Count], centro), true));
            return curvas;
        }
    }

    public class Floor : Autodesk.Revit.Element
    {
        private Level m_nivel;
        private CurveArray m_contorno;

        internal Floor(CurveArray contorno, FloorType tipo, Level nivel)
        {
            m_contorno = contorno;
            FloorType = tipo;
            m_nivel = nivel;
            m_parametros.Add(new Parameter("Thickness", StorageType.Double, () => Espessura(), null));
            m_parametros.Add(new Parameter("Height Offset From Level", StorageType.Double, 0.0));
        }

        public FloorType FloorType { get; set; }
        public override string Name { get { return FloorType.Name; } }
        public override Category Category { get { return FloorType.Category; } }
        public override Level Level { get { return m_nivel; } }

        // O contorno e depois o de cada furo que a laje hospeda, cada um fechado.
        public AnalyticalModel AnalyticalModel
        {
            get
            {
                CurveArray curvas = new CurveArray();
                foreach (Curve c in m_contorno)
                    curvas.Append(c);
                foreach (Autodesk.Revit.Element e in m_documento.m_elementos)
                {
                    Opening furo = e as Opening;
                    if (furo == null || furo.Host != this)
                        continue;
                    foreach (Curve c in furo.BoundaryCurves)
                        curvas.Append(c);
                }
                return new AnalyticalModelFloor(curvas);
            }
        }

        private double Espessura()
        {
            double soma = 0.0;
            foreach (CompoundStructureLayer camada in FloorType.CompoundStructure.Layers)
                soma += camada.Thickness;
            return soma;
        }
    }

    public class Opening : Autodesk.Revit.Element
    {
        internal Opening(Autodesk.Revit.Element hospedeiro, CurveArray curvas)
        {
            Host = hospedeiro;
            BoundaryCurves = curvas;
            Name = "Opening";
        }
        public Autodesk.Revit.Element Host { get; private set; }
        public CurveArray BoundaryCurves { get; private set; }
        internal override Autodesk.Revit.Element Hospedeiro { get { return Host; } }
    }

    public class ModelLine : Autodesk.Revit.Element
    {
        private Autodesk.Revit.Element m_hospedeiro;

        internal ModelLine(string nome, Curve curva, Autodesk.Revit.Element hospedeiro)
        {
            Name = nome;
            GeometryCurve = curva;
            m_hospedeiro = hospedeiro;
        }
        public Curve GeometryCurve { get; private set; }
        internal override Autodesk.Revit.Element Hospedeiro { get { return m_hospedeiro; } }
    }
}

namespace Autodesk.Revit.Symbols
{
    public class FamilySymbol : Autodesk.Revit.Symbol
    {
        internal FamilySymbol(string nome, Autodesk.Revit.Elements.Family familia, Category categoria)
        {
            Name = nome;
            Family = familia;
            Category = categoria;
        }
        public Autodesk.Revit.Elements.Family Family { get; private set; }

        // Novo tipo da mesma família e categoria, com cópias dos parâmetros.
        public override Autodesk.Revit.Element Duplicate(string name)
        {
            FamilySymbol novo = new FamilySymbol(name, Family, Category);
            foreach (Parameter p in m_parametros)
                novo.m_parametros.Add(p.Copiar());
            m_documento.Adicionar(novo);
            Family.Symbols.m_simbolos.Add(novo);
            return novo;
        }
    }

    public class FloorType : Autodesk.Revit.Symbol
    {
        internal FloorType(string nome, Category categoria, List<CompoundStructureLayer> camadas)
        {
            Name = nome;
            Category = categoria;
            CompoundStructure = new CompoundStructure(camadas);
        }
        public CompoundStructure CompoundStructure { get; private set; }

        // Novo tipo de laje com a sua própria cópia das camadas.
        public override Autodesk.Revit.Element Duplicate(string name)
        {
            List<CompoundStructureLayer> camadas = new List<CompoundStructureLayer>();
            foreach (CompoundStructureLayer c in CompoundStructure.m_camadas)
                camadas.Add(new CompoundStructureLayer(c.Thickness));
            FloorType novo = new FloorType(name, Category, camadas);
            foreach (Parameter p in m_parametros)
                novo.m_parametros.Add(p.Copiar());
            return m_documento.Adicionar(novo);
        }
    }

    public class FamilySymbolSet : IEnumerable
    {
        internal List<FamilySymbol> m_simbolos = new List<FamilySymbol>();

        public FamilySymbolSetIterator ForwardIterator() { return new FamilySymbolSetIterator(new List<FamilySymbol>(m_simbolos)); }
        public IEnumerator GetEnumerator() { return ForwardIterator(); }
    }

    public class FamilySymbolSetIterator : Autodesk.Revit.Collections.IteradorApi<FamilySymbol>
    {
        internal FamilySymbolSetIterator(List<FamilySymbol> lista) : base(lista) { }
    }
}

namespace Autodesk.Revit.Structural
{
    public class AnalyticalModel
    {
    }

    public class AnalyticalModelFrame : AnalyticalModel
    {
        internal AnalyticalModelFrame(CurveArray curvas, AnalyticalModelProfile perfil)
        {
            Curves = curvas;
            Profile = perfil;
        }
        public CurveArray Curves { get; private set; }
        public AnalyticalModelProfile Profile { get; private set; }
    }

    public class AnalyticalModelProfile
    {
        internal AnalyticalModelProfile(Profile perfil)
        {
            SweptProfile = perfil;
        }
        public Profile SweptProfile { get; private set; }
    }

    public class AnalyticalModelFloor : AnalyticalModel
    {
        internal AnalyticalModelFloor(CurveArray curvas)
        {
            Curves = curvas;
        }
        public CurveArray Curves { get; private set; }
    }

    public class CompoundStructureLayer
    {
        internal CompoundStructureLayer(double espessura)
        {
            Thickness = espessura;
        }
        public double Thickness { get; set; }
    }

    public class CompoundStructure
    {
        internal List<CompoundStructureLayer> m_camadas;

        internal CompoundStructure(List<CompoundStructureLayer> camadas)
        {
            m_camadas = camadas;
        }
        public IEnumerable Layers { get { return m_camadas; } }
    }
}

namespace Autodesk.Revit.Structural.Enums
{
    public enum StructuralType { NonStructural, Beam, Brace, Column, Footing }

    public enum Material { Undefined, Steel, Concrete, PrecastConcrete, Wood, Other }
}
