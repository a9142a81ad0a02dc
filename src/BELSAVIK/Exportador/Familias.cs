/*
 * Keeps a lookup of family symbols keyed by their element id value, sorted by id. Adding a symbol
 * whose id is already stored replaces the earlier one.
 */
using System.Collections.Generic;
using Autodesk.Revit;
using Autodesk.Revit.Elements;
using Autodesk.Revit.Symbols;
using Autodesk.Revit.Geometry;
using VALDEVIK.UTILREV;
using VALDEVIK.GeomCS;

namespace VALDEVIK.BELSAVIK.Exportador
{
    public class Familias
    {
        private SortedDictionary<int, FamilySymbol> m_mapafam = new SortedDictionary<int, FamilySymbol>();

        public void AdicionarFamilySymbol(FamilySymbol fs)
        {
            m_mapafam[fs.Id.Value] = fs;
        }

        /// <summary>
        /// Returns null instead of throwing when the id was never added.
        /// </summary>
        public FamilySymbol PegarFamilySymbol(int id)
        {
            if (!m_mapafam.ContainsKey(id))
                return null;
            else
                return m_mapafam[id];
        }
    }
}
