/*
 * Serializable project record on RSTBase holding project and client titles; both constructors call
 * Limpar, so a new instance starts with empty titles and m_iversao 0.
 */
using System;
namespace VALDEVIK.BELSAVIK.InterfaceModelador
{
  [Serializable]
  public class RSTDadProj : RSTBase
  {
    public String m_titproj;
    public String m_titcli;
    public RSTDadProj()
    {
      Limpar();
    }
    public RSTDadProj(int id) : base(id)
    {
      Limpar();
    }
    public void Limpar()
    {
      m_titproj = "";
      m_titcli = "";
      m_iversao = 0;
    }
    /// <summary>
    /// Does nothing; there are no nested objects to refresh.
    /// </summary>
    public override void Atualizar()
    {
    }
    public override void Imprimir()
    {
      base.Imprimir();
      System.Diagnostics.Debug.Print("RSTDadProj Título  [{0}]", m_titproj);
      System.Diagnostics.Debug.Print("RSTDadProj Cliente [{0}]", m_titcli);
    }
  }
}
