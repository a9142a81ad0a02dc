/*
 * Serializable 3D point of three public doubles that other model classes embed and print.
 */
using System;
namespace VALDEVIK.BELSAVIK.InterfaceModelador
{
  [Serializable]
  public class RSTCoord
  {
    public double m_x = 0.0;
    public double m_y = 0.0;
    public double m_z = 0.0;
    public RSTCoord(double x, double y, double z)
    {
      m_x = x;
      m_y = y;
      m_z = z;
    }
    public RSTCoord()
    {
      m_x = 0.0;
      m_y = 0.0;
      m_z = 0.0;
    }

    /// <summary>
    /// Does nothing; RSTLisCoord.Atualizar and RSTPilar.Atualizar still call it on each point.
    /// </summary>
    public void Atualizar()
    {
    }

    public void Imprimir()
    {
      System.Diagnostics.Debug.Print("RSTCoord {0,7:F0},{1,7:F0},{2,7:F0}", m_x, m_y, m_z);
    }
  }
}
