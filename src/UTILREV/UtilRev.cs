/*
 * Static helpers that turn Revit locations, element geometry and analytical model curves into flat
 * lists of straight Line segments. Arcs and tessellated edges become chains of chords, and
 * CoordIguais drops any chord whose ends coincide. PegarPerfilInst and PegarContornoLaje walk an
 * element's analytical model and pass the resulting CurveArray to PegarListLine. Other helpers
 * read parameter values by name, scale numbers and points by the factor PCM in either direction,
 * and flatten a coordinate list into closed X and Y arrays. The lookup methods return null when
 * the element lacks the geometry or model they expect.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.Geometry;
using Autodesk.Revit.Elements;
using Autodesk.Revit.Symbols;
using Autodesk.Revit;
using VALDEVIK.BELSAVIK.InterfaceModelador;
using VALDEVIK.GeomCS;
using System.Windows.Forms;
using Autodesk.Revit.Parameters;

namespace VALDEVIK.UTILREV
{
    public class UtilRev
    {
        /// <summary>
        /// GeoPCM multiplies by this factor and GeoCMP divides by it, so applying one after the
        /// other returns the original value.
        /// </summary>
        public static double PCM = 30.48;

        /// <summary>
        /// Returns null when the location is not curve-based. A bound curve is tessellated into
        /// points. An unbound curve gives its two end points only when it is a Line; otherwise the
        /// array is empty.
        /// </summary>
        public static XYZArray PegarLocationCurve(Autodesk.Revit.Location loc)
        {
            LocationCurve curveLoc = loc as LocationCurve;
            if (curveLoc == null)
                return null;

            // Get the curve for the location and evaluate its properties.
            Curve curve = curveLoc.Curve;
            XYZArray arrlocs = new XYZArray();

            if (curve.IsBound)
            {
                arrlocs = curve.Tessellate();
            }
            else
            {
                Line line = curve as Line;
                if (line != null)
                {
                    XYZ pt = line.get_EndPoint(0);
                    arrlocs.Append(pt);
                    pt = line.get_EndPoint(1);
                    arrlocs.Append(pt);

                }
            }
            return arrlocs;
        }

        /// <summary>
        /// On false the ref arguments are left unchanged, so callers must test the result before
        /// using ptini or angrot.
        /// </summary>
        public static bool PegarLocationPoint(Autodesk.Revit.Location loc,
            ref XYZ ptini, ref double angrot)
        {
            LocationPoint ptloc = loc as LocationPoint;
            if (ptloc == null)
                return false;
            ptini = ptloc.Point;
            angrot = ptloc.Rotation;
            return true;
        }
        
        // Returns a list of line geometry found for a particular family element
        public static List<Line> PegarGeometriaElem(Autodesk.Revit.Application aplic, Autodesk.Revit.Element elem)
        {
            Options options = aplic.Create.NewGeometryOptions();
            options.ComputeReferences = true;
            Autodesk.Revit.Geometry.Element geoelem =
                elem.get_Geometry(options);
            // Returns null when the element has no geometry, which is distinct from an empty list,
            // meaning geometry was found but held no lines or bound arcs.
            if (geoelem == null)
                return null;
            Autodesk.Revit.Creation.Application appcria = aplic.Create;
            
            List<Line> listaln = new List<Line>();
            // Only Line objects and bound Arc objects contribute; solids and every other geometry
            // object are skipped.
            foreach (object elob in geoelem.Objects)
            {
                Line line = elob as Line;
                if (line != null)
                {
                    listaln.Add(line);
                }
                else
                {
                    Arc arc = elob as Arc;
                    if (arc != null)
                    {
                        if (arc.IsBound)
                        {
                            XYZArray arrpts = arc.Tessellate();
                            // ajustar nro de segmentos de uma polilinha
                            if (arrpts.Size < 2)
                                continue;
                            // Pairs consecutive tessellation points into chords, so five points
                            // give at most four lines, fewer if some neighbours coincide.
                            int iznm1 = arrpts.Size;
                            for (int i = 0; i < iznm1 - 1; i++)
                            {
                                XYZ pt1 = arrpts[i];
                                XYZ pt2 = arrpts[i + 1];
                                if (CoordIguais(pt1, pt2))
                                {
                                    continue;
                                }
                                Line lin    = appcria.NewLine(pt1, pt2, true);
                                listaln.Add(lin);  
                            }
                        }
                    }
                }
            }
            return listaln;
        }

        /// <summary>
        /// Each missing link in the chain from the analytical model to the swept profile curves
        /// yields null. The exact-type test rejects any model whose runtime type is not
        /// AnalyticalModelFrame itself.
        /// </summary>
        public static List<Line> PegarPerfilInst(Autodesk.Revit.Application aplic, FamilyInstance inst)
        {
            Autodesk.Revit.Structural.AnalyticalModel amod = inst.AnalyticalModel;
            if (amod == null)
                return null;
            if (amod.GetType() !=
                typeof(Autodesk.Revit.Structural.AnalyticalModelFrame))
                return null;
            Autodesk.Revit.Structural.AnalyticalModelFrame amodln =
                (Autodesk.Revit.Structural.AnalyticalModelFrame)amod;
            if (amodln == null)
                return null;
            Autodesk.Revit.Structural.AnalyticalModelProfile amprofile = amodln.Profile;
            if ( amprofile == null )
                return null;
            Profile profile = amprofile.SweptProfile;
            if (profile == null)
                return null;
            CurveArray arrcurva = profile.Curves;
            if (arrcurva == null)
                return null;
            return PegarListLine(aplic, arrcurva);
        }

        /// <summary>
        /// Reads the slab outline from the analytical floor model rather than from its solid
        /// geometry; the conversion to lines is left to PegarListLine.
        /// </summary>
        public static List<Line> PegarContornoLaje(Autodesk.Revit.Application aplic, Floor floor)
        {
            if (floor == null)
                return null;
            Autodesk.Revit.Structural.AnalyticalModel amod = floor.AnalyticalModel;
            if (amod == null)
                return null;
            Autodesk.Revit.Structural.AnalyticalModelFloor amodlaje =
                amod as Autodesk.Revit.Structural.AnalyticalModelFloor;
            if (amodlaje == null)
                return null;
            CurveArray arrcurva = amodlaje.Curves;
            return PegarListLine(aplic, arrcurva);
        }

        /// <summary>
        /// Unlike PegarContornoLaje, this builds lines from the floor's solid geometry. Each solid
        /// contributes the edges with indices below Size/3 (integer division): 12 edges give
        /// indices 0 to 3. Each edge is tessellated and split into chords.
        /// </summary>
        public static List<Line> PegarProfileLaje(Autodesk.Revit.Application aplic, Floor floor)
        {
            if (floor == null)
                return null;
            List<Line> listaln = new List<Line>();
            
            Autodesk.Revit.Creation.Application appcria = aplic.Create;

            Options opt = aplic.Create.NewGeometryOptions();
            Autodesk.Revit.Geometry.Element etflr = floor.get_Geometry(opt);
            GeometryObjectArray arrgborg = etflr.Objects;
            foreach (GeometryObject gbo in arrgborg)
            {
                Solid solid = gbo as Solid;
                if (solid == null)
                {
                    continue;
                }
                EdgeArray edges = solid.Edges;
                for (int i = 0, iznm=edges.Size/3; i < iznm; i++)
                {
                   Edge edge = edges[i];
                   XYZArray arret = edge.Tessellate();
                    // ajustar nro de segmentos de uma polilinha
                   for ( int j=0,jznm=arret.Size-1; j<jznm; j++ )
                   {
                       XYZ pt1 = arret[j];
                       XYZ pt2 = arret[j + 1];
                       if (CoordIguais(pt1, pt2))
                       {
                           continue;
                       }
                       Line lin = appcria.NewLine(pt1, pt2, true);
                       listaln.Add(lin);
                   }
                }
            };
            return listaln;
        }

        /// <summary>
        /// Returns null for a null array. Curves are dispatched by exact runtime type: an Arc is
        /// tessellated into chords, while a Curve or Line is rebuilt as one bound line through its
        /// two end points. A curve of any other type is ignored, and degenerate segments are
        /// dropped in every branch.
        /// </summary>
        public static List<Line> PegarListLine(Autodesk.Revit.Application aplic, CurveArray curves)
        {
            if (curves == null)
                return null;
            List<Line> listaln = new List<Line>();
            Autodesk.Revit.Creation.Application appcria = aplic.Create;

            // Preencher linhas a partir nos componentes, caso existam arc's são
            // submetidos ao ajuste por polilinha adicionando as linhas 
            // equivalentes à lista.
            foreach (Autodesk.Revit.Geometry.Curve crv in curves)
            {
                if (crv.GetType() == typeof(Arc))
                {
                    Arc arc = (Arc)crv;
                    XYZArray  arrpts = arc.Tessellate();
                        // ajustar nro de segmentos de uma polilinha
                        if (arrpts.Size < 2)
                            continue;
                        int iznm1 = arrpts.Size;
                        for (int i = 0; i < iznm1 - 1; i++)
                        {
                            XYZ pt1 = arrpts[i];
                            XYZ pt2 = arrpts[i + 1];
                            if (CoordIguais(pt1, pt2))
                            {
                                continue;
                            }
                            Line lin    = appcria.NewLine(pt1, pt2, true);
                            listaln.Add(lin);  
                        }
                }
                else
                    if (crv.GetType() == typeof(Curve))
                    {
                        Curve cv = (Curve)crv;
                        XYZ pt1 = cv.get_EndPoint(0);
                        XYZ pt2 = cv.get_EndPoint(1);
                        if (CoordIguais(pt1, pt2))
                        {
                            continue;
                        }
                        Line lin    = appcria.NewLine(pt1, pt2, true);
                        listaln.Add(lin);
                    }
                    else
                        if (crv.GetType() == typeof(Line))
                        {
                            Line ln = (Line)crv;
                            XYZ pt1 = ln.get_EndPoint(0);
                            XYZ pt2 = ln.get_EndPoint(1);
                            if (CoordIguais(pt1, pt2))
                            {
                                continue;
                            }
                            Line lin = appcria.NewLine(pt1, pt2, true);
                            listaln.Add(lin);
                        }
                };
            return listaln;
        }

        /// <summary>
        /// Builds arrays one slot longer than the list and repeats the first point at the end, so
        /// four coordinates give five entries and npc = 5. An empty list gives one zero point and
        /// npc = 1.
        /// </summary>
        public static void ConvLisCoordXY(RSTLisCoord secao, 
            out double[] xc, out double[] yc,out int npc)
        {
            List<RSTCoord> coords = secao.PegarCoords();
            npc = coords.Count;
            xc = new double[npc + 1];
            yc = new double[npc + 1];
            for (int i = 0; i < npc; i++)
            {
                RSTCoord c = coords[i];
                xc[i] = c.m_x;
                yc[i] = c.m_y;
            }
            // fechar a curva
            xc[npc] = xc[0];
            yc[npc] = yc[0];
            npc++;
            
        }

        /// <summary>
        /// Boxes the value in the type matching its storage, so an Integer gives an int and a
        /// Double gives a double. An ElementId is reduced to its integer Value. A parameter with no
        /// storage falls back to its display string.
        /// </summary>
        public static object PegarValorParametro(Autodesk.Revit.Parameter par)
        {
            switch (par.StorageType)
            {
                case StorageType.Double:
                    return par.AsDouble();
                case StorageType.Integer:
                    return par.AsInteger();
                case StorageType.ElementId:
                    return par.AsElementId().Value;
                case StorageType.String:
                    return par.AsString();
                case StorageType.None:
                    return par.AsValueString();
            }
            return null;

        }

        /// <summary>
        /// Returns the value of the first parameter whose definition name equals sval exactly, case
        /// included, or null when none matches.
        /// </summary>
        public static object AcharValorParametro(Autodesk.Revit.ParameterSet param, string sval)
        {
            foreach ( Autodesk.Revit.Parameter par in param )
            {
                if (sval == par.Definition.Name)
                {
                    return PegarValorParametro(par);
                }
            }
            return null;
        }

        /// <summary>
        /// Gives 0 when the name is not found. Otherwise the boxed value must be a double, so the
        /// parameter needs Double storage for the cast to succeed.
        /// </summary>
        public static double PegarParamDouble(Autodesk.Revit.ParameterSet param, string sval)
        {
            object val = AcharValorParametro(param, sval);
            if (val == null)
                return 0;
            return (double)val;
        }

        /// <summary>
        /// Gives 0 when the name is not found. Otherwise the boxed value must be an int, which the
        /// Integer and ElementId storage types produce.
        /// </summary>
        public static int PegarParamInt(Autodesk.Revit.ParameterSet param, string sval)
        {
            object val = AcharValorParametro(param, sval);
            if (val == null)
                return 0;
            return (int)val;
        }



        /// <summary>
        /// For example, 2 becomes 2 × 30.48 = 60.96.
        /// </summary>
        public static double GeoPCM(double val)
        {
            return val * UtilRev.PCM;
        }

        /// <summary>
        /// Inverse of GeoPCM: 60.96 becomes 2.
        /// </summary>
        public static double GeoCMP(double val)
        {
            return val / UtilRev.PCM;
        }

        /// <summary>
        /// Converts the point in place through its setters, so the caller's XYZ is changed;
        /// GeoConvXYZCMP undoes it.
        /// </summary>
        public static void GeoConvXYZPCM(ref XYZ pt)
        {
            pt.X = GeoPCM(pt.X);
            pt.Y = GeoPCM(pt.Y);
            pt.Z = GeoPCM(pt.Z);
        }

        public static void GeoConvXYZCMP(ref XYZ pt)
        {
            pt.X = GeoCMP(pt.X);
            pt.Y = GeoCMP(pt.Y);
            pt.Z = GeoCMP(pt.Z);
        }

        /// <summary>
        /// Compares each axis separately against CGeom.delprec with a strict less-than. This is a
        /// box test rather than a distance test, so points differing by exactly delprec on one axis
        /// count as different.
        /// </summary>
        public static bool CoordIguais(Autodesk.Revit.Geometry.XYZ pt1, 
                                       Autodesk.Revit.Geometry.XYZ pt2)
        {
            if (Math.Abs(pt1.X - pt2.X) < CGeom.delprec &&
                Math.Abs(pt1.Y - pt2.Y) < CGeom.delprec &&
                Math.Abs(pt1.Z - pt2.Z) < CGeom.delprec)
                return true;
            return false;
        }

        /// <summary>
        /// Fetches the element by id, takes its fine-detail geometry's material element and shows
        /// one built-in parameter as an integer in a message box. Any exception along that chain is
        /// caught, and the not-found message is shown instead.
        /// </summary>
        private void LerParametro(int id, Autodesk.Revit.Application aplic)
        {
            Autodesk.Revit.ElementId elid;
            elid.Value = id;
            try
            {
                Autodesk.Revit.Element elem = aplic.ActiveDocument.get_Element(ref elid);
                Options opt = aplic.Create.NewGeometryOptions();
                opt.DetailLevel = Options.DetailLevels.Fine;
                Autodesk.Revit.Geometry.Element geoelem = elem.get_Geometry(opt);
                Autodesk.Revit.Element melem = geoelem.MaterialElement;
                Autodesk.Revit.Parameter param =
                    melem.get_Parameter(BuiltInParameter.REBAR_ELEM_HOST_STEEL_OFFSET_FROM_HOST_START);
                MessageBox.Show(BuiltInParameter.REBAR_ELEM_HOST_STEEL_OFFSET_FROM_HOST_START.ToString()
                     + " = "
                     + param.AsInteger());
            }
            catch
            {
		string strnome = BuiltInParameter.REBAR_ELEM_HOST_STEEL_OFFSET_FROM_HOST_START.ToString();
                MessageBox.Show(strnome + " not found for this element");
            }

        }
    }
}
