// Stand-in do Revit Structure 2009: criação de geometria e de elementos.
using System;
using Autodesk.Revit.Elements;
using Autodesk.Revit.Enums;
using Autodesk.Revit.Geometry;
using Autodesk.Revit.Parameters;
using Autodesk.Revit.Structural.Enums;
using Autodesk.Revit.Symbols;

namespace Autodesk.Revit.Creation
{
    public class Application
    {
        internal Application()
        {
        }
        public Options NewGeometryOptions() { return new Options(); }
        public Line NewLine(XYZ startPoint, XYZ endPoint, bool bound) { return new Line(startPoint, endPoint, bound); }
        public Line NewLineBound(XYZ startPoint, XYZ endPoint) { return new Line(startPoint, endPoint, true); }
        public Line NewLineUnbound(XYZ origin, XYZ direction) { return new Line(origin, XYZ.Soma(origin, direction), false); }
        public Arc NewArc(XYZ start, XYZ end, XYZ pointOnArc) { return new Arc(start, end, pointOnArc); }
        public CurveArray NewCurveArray() { return new CurveArray(); }
        public CategorySet NewCategorySet() { return new CategorySet(); }
        public InstanceBinding NewInstanceBinding(CategorySet categorySet) { return new InstanceBinding(categorySet); }
    }

    public class Document
    {
        public enum eRefFace { CenterLeftRight, CenterFrontBack, CenterElevation, CenterY }

        private Autodesk.Revit.Document m_documento;

        internal Document(Autodesk.Revit.Document documento)
        {
            m_documento = documento;
        }

        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            return m_documento.Adicionar(new FamilyInstance(symbol, level, structuralType, new LocationPoint(location)));
        }

        public FamilyInstance NewFamilyInstance(Curve curve, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            return m_documento.Adicionar(new FamilyInstance(symbol, level, structuralType, new LocationCurve(curve)));
        }

        /// <summary>
        /// iFace is ignored in this stub, unlike Revit, which places the opening on that reference
        /// face of the instance.
        /// </summary>
        public Opening NewOpening(Autodesk.Revit.Element famInstElement, CurveArray profile, eRefFace iFace)
        {
            return m_documento.Adicionar(new Opening(famInstElement, profile));
        }

        /// <summary>
        /// bPerpendicularFace is ignored here, whereas in Revit it chooses between a cut
        /// perpendicular to the face and a vertical one.
        /// </summary>
        public Opening NewOpening(Autodesk.Revit.Element hostElement, CurveArray profile, bool bPerpendicularFace)
        {
            return m_documento.Adicionar(new Opening(hostElement, profile));
        }

        /// <summary>
        /// structural is ignored in this stub, unlike Revit, which makes the floor structural when
        /// it is true.
        /// </summary>
        public Floor NewFloor(CurveArray profile, FloorType floorType, Level level, bool structural)
        {
            return m_documento.Adicionar(new Floor(profile, floorType, level));
        }

        // Laje inclinada com o primeiro tipo de laje e a seta de inclinação que ela hospeda.
        public Floor NewSlab(CurveArray profile, Level level, Line slopedArrow, double slope, bool isStructural)
        {
            // isStructural is ignored here, unlike Revit.
            FloorType tipo = null;
            foreach (Autodesk.Revit.Element e in m_documento.m_elementos)
            {
                tipo = e as FloorType;
                if (tipo != null)
                    break;
            }
            Floor laje = m_documento.Adicionar(new Floor(profile, tipo, level));
            ModelLine seta = new ModelLine("Slope Arrow", slopedArrow, laje);
            seta.m_parametros.Add(new Parameter("Slope", StorageType.Double, slope));
            seta.m_parametros.Add(new Parameter("Height Offset at Tail", StorageType.Double, 0.0));
            seta.m_parametros.Add(new Parameter("Height Offset at Head", StorageType.Double, 0.0));
            m_documento.Adicionar(seta);
            return laje;
        }

        public Level NewLevel(double elevation)
        {
            int n = 1;
            while (NomeUsado("Level " + n))
                n++;
            Level nivel = new Level(elevation);
            nivel.Name = "Level " + n;
            return m_documento.Adicionar(nivel);
        }

        public View NewViewPlan(string pViewName, Level pLevel, ViewType viewType)
        {
            // The level and view type are ignored in this stub, so the view is only a named
            // element, whereas Revit creates a plan view of that level.
            return m_documento.Adicionar(new View(pViewName));
        }

        private bool NomeUsado(string nome)
        {
            foreach (Autodesk.Revit.Element e in m_documento.m_elementos)
                if (e is Level && e.Name == nome)
                    return true;
            return false;
        }
    }
}
