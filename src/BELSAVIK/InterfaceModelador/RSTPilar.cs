/*
 * Serializable column record on RSTBase: two insertion points, an angle, a section outline as
 * RSTLisCoord, offsets, floor names, a circular flag with diameter, and family and material
 * strings. Atualizar refreshes the points and the section, Imprimir prints them after the column's
 * own fields, and the family and material accessors override RSTBase members.
 */
using System;

namespace VALDEVIK.BELSAVIK.InterfaceModelador
{

  [Serializable]
  public class RSTPilar : RSTBase
  {
    public RSTCoord m_ptins = new RSTCoord();
    public RSTCoord m_ptinsinf = new RSTCoord();
    public double m_ang = 0.0;
    public RSTLisCoord m_secao = new RSTLisCoord();
    public double m_dfsinf = 0.0;
    public double m_dfssup = 0.0;
    public String m_pavinf = "";
    public String m_pavsup = "";
    public int m_icircular = 0;
    public double m_diam = 0.0;
    public String m_famsym = "";
    public String m_maternp = "";
    public int m_inclin = 0;

    public static String PARAMBASE = "Base Level";
    public static String PARAMTOPO = "Top Level";
    public static String PARAMOFFB = "Base Offset";
    public static String PARAMOFFT = "Top Offset";


    public RSTPilar()
    {
      Limpar();
    }
    public RSTPilar(int id) : base(id)
    {
      Limpar();
    }
    /// <summary>
    /// Both constructors call this, so each new column has m_iversao 4; no other field is reset
    /// here.
    /// </summary>
    public void Limpar()
    {
      m_iversao = 4;
    }
    public override void Atualizar()
    {
      m_ptins.Atualizar();
      m_ptinsinf.Atualizar();
      m_secao.Atualizar();
    }
    public override void Imprimir()
    {
      base.Imprimir();
      System.Diagnostics.Debug.Print("RSTPilar [{0}] ang {1,7:F2} dfsinf {2,7:F0} dfssup {3,7:F0} mat [{4}]",
        m_famsym, m_ang, m_dfsinf, m_dfssup, m_maternp);
      // The diameter line is printed only when m_icircular is nonzero.
      if (m_icircular != 0)
        System.Diagnostics.Debug.Print("Circular diam={0:F2}", m_diam);
      if (m_pavinf != null)
        System.Diagnostics.Debug.Print("         pavinf {0}", m_pavinf);
      if (m_pavsup != null)
        System.Diagnostics.Debug.Print("         pavsup {0}", m_pavsup);
      m_ptins.Imprimir();
      m_ptinsinf.Imprimir();
      m_secao.Imprimir();
    }

    /// <summary>
    /// These overrides read and write m_famsym and m_maternp directly.
    /// </summary>
    public override String PegarFamsym() { return m_famsym; }
    public override void DefFamsym(String famsym) { m_famsym = famsym; }
    public override String PegarMaterial() { return m_maternp; }
    public override void DefMaterial(String maternp) { m_maternp = maternp; }
  }
}
