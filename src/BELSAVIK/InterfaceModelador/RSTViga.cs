/*
 * Holds one beam for serialization: its plan coordinates, section outline, width and height, start
 * and end offsets, a list of RSTFuroVig holes, and the family symbol and material names that the
 * RSTBase overrides read and set. Atualizar and Imprimir pass the call on to both coordinate lists
 * and to each hole. The static strings name Revit parameters and families.
 */
using System;
using System.Collections.Generic;

namespace VALDEVIK.BELSAVIK.InterfaceModelador
{
    [Serializable]
    public class RSTViga : RSTBase
    {
        public static string PARAMB = "b";
        public static string PARAMH = "h";
        public static string PARAMLEV = "Reference Level";
        public static string PARAMDFSINI = "Start Level Offset";
        public static string PARAMDFSFIN = "End Level Offset";
        public static string PARAMFAMRET = "M_Concrete-Rectangular Beam";
        public static string PARAMFAMRET2 = "Concrete-Rectangular Beam";
        public static string PARAMZJUSTF = "z-Direction Justification";
        public static string PARAMZOFFST = "z-Direction Offset Value";

        public RSTLisCoord m_xy = new RSTLisCoord();
        public RSTLisCoord m_secao = new RSTLisCoord();
        public double m_b = 0.0;
        public double m_h = 0.0;
        public double m_dfsini = 0.0;
        public double m_dfsfin = 0.0;
        /// <summary>
        /// Copy of m_furos.Count, refreshed only when Atualizar, Imprimir or PegarFuro call
        /// NumFuros.
        /// </summary>
        public int m_numfuros = 0;
        public List<RSTFuroVig> m_furos = new List<RSTFuroVig>();

        public string m_famsym = "";
        public string m_maternp = "";

        public RSTViga()
        {
            Limpar();
        }//end constructor RSTViga
        public RSTViga(int id) : base(id)
        {
            Limpar();
        }//end constructor RSTViga

        //--FUNCOES ---------------------------------------------------------------
        public void Limpar()
        {
            // Only the version number is set here; both constructors call this, and the other
            // fields keep their initializers.
            m_iversao = 3;
        }//end void Limpar()

        public override void Atualizar()
        {
            m_xy.Atualizar();
            m_secao.Atualizar();
            // Refreshing the count first makes the loop cover holes added directly to m_furos.
            m_numfuros = NumFuros();
            for (int i = 0; i < m_numfuros; i++)
            {
                RSTFuroVig f = PegarFuro(i);
                f.Atualizar();
            }
        }

        /// <summary>
        /// Prints the base data, then this beam's values, both coordinate lists and each hole.
        /// </summary>
        public override void Imprimir()
        {
            base.Imprimir();
            System.Diagnostics.Debug.Print("RSTViga [{0}] b {1,7:F0} h {2,7:F0} dfs inicial {3,7:F0} dfs final {4,7:F0} mat [{5}]", m_famsym, m_b, m_h, m_dfsini, m_dfsfin, m_maternp);
            m_xy.Imprimir();
            m_secao.Imprimir();

            m_numfuros = NumFuros();
            for (int i = 0; i < m_numfuros; i++)
            {
                RSTFuroVig f = PegarFuro(i);
                f.Imprimir();
            }
        }

        //--FUNCOES FUROS---------------------------------------
        public int NumFuros()
        {
            return m_furos.Count;
        }//end int NumFuros

        /// <summary>
        /// Returns the hole at an index, or prints a debug line and returns null when the index is
        /// out of range, for example index 2 with two holes.
        /// </summary>
        public RSTFuroVig PegarFuro(int ifuro)
        {
            m_numfuros = NumFuros();
            if (ifuro < 0 || ifuro >= m_numfuros)
            {
                System.Diagnostics.Debug.Print("RSTViga::PegarFuro {0}/{1}", ifuro, m_numfuros);
                return null;
            }

            return m_furos[ifuro];
        }//end RSTFuroVig PegarFuro

        public override string PegarFamsym()
        {
            return m_famsym;
        }
        public override void DefFamsym(string famsym)
        {
            m_famsym = famsym;
        }
        public override string PegarMaterial()
        {
            return m_maternp;
        }
        public override void DefMaterial(string maternp)
        {
            m_maternp = maternp;
        }

    }//end class RSTViga
}//end namespace
