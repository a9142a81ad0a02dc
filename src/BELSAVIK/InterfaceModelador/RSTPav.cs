/*
 * Serializable floor record on RSTBase with a name, a level value and lists of RSTViga and
 * RSTLaje; Atualizar and Imprimir walk both lists, beams before slabs.
 */
using System;
using System.Collections.Generic;


namespace VALDEVIK.BELSAVIK.InterfaceModelador
{
  [Serializable]
  public class RSTPav : RSTBase
  {
    public String m_nompav = "";
    public double m_cota = 0.0;

    public int m_numvigas = 0;
    public List<RSTViga> m_vigas = new List<RSTViga>();

    public int m_numlajes = 0;
    public List<RSTLaje> m_lajes = new List<RSTLaje>();

    public RSTPav()
    {
    }
    public RSTPav(int id) : base(id)
    {
    }
    public List<RSTViga> PegarListVigas() { return m_vigas; }
    public List<RSTLaje> PegarListLajes() { return m_lajes; }

    public override void Atualizar()
    {

      // The stored counts are set only here, so after list edits they stay stale until the next
      // call.
      m_numvigas = m_vigas.Count;
      foreach (RSTViga viga in m_vigas)
        viga.Atualizar();
      m_numlajes = m_lajes.Count;
      foreach (RSTLaje laje in m_lajes)
        laje.Atualizar();
    }

    public override void Imprimir()
    {
      base.Imprimir();
      System.Diagnostics.Debug.Print("RSTPav [{0}] cota {1,7:F2}", m_nompav, m_cota);
      foreach (RSTViga viga in m_vigas)
        viga.Imprimir();
      foreach (RSTLaje laje in m_lajes)
        laje.Imprimir();
    }
  }
}
