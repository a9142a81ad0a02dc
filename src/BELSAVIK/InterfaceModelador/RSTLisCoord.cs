/*
 * Ordered, serializable list of RSTCoord points with helpers over it: Atualizar copies the count
 * into m_numpontos, Iguais compares two lists point by point through CGeom, and Normalizar reads
 * an orientation flag and a starting index from the XY values without changing the points.
 */
using System;
using System.Collections.Generic;
using VALDEVIK.GeomCS;

namespace VALDEVIK.BELSAVIK.InterfaceModelador
{
  [Serializable]
  public class RSTLisCoord
  {
    /// <summary>
    /// Only matches m_coords.Count after Atualizar runs.
    /// </summary>
    public int m_numpontos = 0;
    public List<RSTCoord> m_coords = new List<RSTCoord>();
    public List<RSTCoord> PegarCoords() { return m_coords; }
    public void Atualizar()
    {
      m_numpontos = m_coords.Count;
      foreach (RSTCoord coord in m_coords)
        coord.Atualizar();
    }

    /// <summary>
    /// Returns 1 when both lists have the same length and Geocomparacoord3 is nonzero for each
    /// index pair, else 0; two empty lists give 1.
    /// </summary>
    public int Iguais(RSTLisCoord rhs)
    {
      int numpoints = m_coords.Count;
      if (numpoints != rhs.m_coords.Count)
        return 0;
      for (int ic = 0; ic < numpoints; ic++)
      {
        RSTCoord ptorig = m_coords[ic];
        RSTCoord ptdest = rhs.m_coords[ic];
        if (CGeom.Geocomparacoord3(ptorig.m_x, ptorig.m_y, ptorig.m_z,
                                   ptdest.m_x, ptdest.m_y, ptdest.m_z) == 0)
          return 0;
      }
      return 1;
    }

    /// <summary>
    /// Only X and Y are used: inverter is true when Geoare2 gives a positive value, and iprimeiro
    /// is the index closest by Geodis to the first two Geomax2 outputs, the earlier index winning
    /// ties and 0 on an empty list.
    /// </summary>
    public void Normalizar(out bool inverter, out int iprimeiro)
    {
      int numpoints = m_coords.Count;
      double[] arrayx = new double[numpoints];
      double[] arrayy = new double[numpoints];
      for (int ipoint = 0; ipoint < numpoints; ipoint++)
      {
        RSTCoord ptorig = m_coords[ipoint];
        arrayx[ipoint] = ptorig.m_x;
        arrayy[ipoint] = ptorig.m_y;
      }
      double area = 0.0;
      CGeom.Geoare2(arrayx, arrayy, numpoints, out area);
      inverter = (area > 0.0);
      double exess = 0.0;
      double eyinf = 0.0;
      double exsup = 0.0;
      double eysup = 0.0;
      CGeom.Geomax2(arrayx, arrayy, numpoints, out exess, out eyinf, out exsup, out eysup);
      iprimeiro = 0;
      double menordis = 1e99;
      for (int ipoint = 0; ipoint < numpoints; ipoint++)
      {
        RSTCoord ptorig = m_coords[ipoint];
        double dis = CGeom.Geodis(ptorig.m_x, ptorig.m_y, exess, eyinf);
        if (dis < menordis)
        {
          menordis = dis;
          iprimeiro = ipoint;
        }
      }
    }

    public void Imprimir()
    {
      System.Diagnostics.Debug.Print("RSTLisCoord np={0}", m_coords.Count);
      foreach (RSTCoord coord in m_coords)
      {
        coord.Imprimir();
      }
    }
  }

}
