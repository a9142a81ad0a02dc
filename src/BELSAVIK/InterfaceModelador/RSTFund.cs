using System;

namespace VALDEVIK.BELSAVIK.InterfaceModelador
{
    [Serializable]
    public class RSTFund : RSTBase
    {
        /// <summary>
        /// Names of the footing type and instance parameters that these values are written to.
        /// </summary>
        public static string PARAMDFS = "Offset";
        public static string PARAMALT = "Thickness";
        public static string PARAMCOM = "Length";
        public static string PARAMLAR = "Width";
        public static string SECFUNDRST = "M_Footing-Rectangular";
        public static string SECFUNDRST2 = "Footing-Rectangular";

        public RSTCoord m_ptins = new RSTCoord();             // vetor de coordenadas do centro/vertices do fundan
        public double m_ang = 0.0;                         // angulo de rotacao
        public string m_pavinf = "";
        public double m_alarg = 0.0;                         // apesar dos membros alarg altur compr estarem declarados eles sao determinados pelo fundan na época de inserção
        public double m_altur = 0.0;
        public double m_compr = 0.0;
        /// <summary>
        /// The base is measured from m_ptins.m_z, so both are needed to place the footing.
        /// </summary>
        public double m_dfs = 0.0;        // ordenada da base, em relacao a m_ptins.m_z

        public string m_famsym = "";
        public RSTLisCoord m_secao = new RSTLisCoord();               // polilinha circunscrita (x,y) forma nao retang

        public RSTFund()
        {
            Limpar();
        }//end constructor RSTFund

        public RSTFund(int id) : base(id)
        {
            Limpar();
        }

        //--FUNCOES ---------------------------------------------------------------
        public void Limpar()
        {
            // Serialized format version of this class. The constructors set it through here.
            m_iversao = 2;
        }//end void Limpar()

        public override void Atualizar()
        {
            m_ptins.Atualizar();
            m_secao.Atualizar();
        }//end void Atualizar

        public override void Imprimir()
        {
            base.Imprimir();
            System.Diagnostics.Debug.Print("RSTFund [{0}] ang {1,7:F2} dim {2,7:F0},{3,7:F0},{4,7:F0}", m_famsym, m_ang, m_alarg, m_altur, m_compr);
            // The level name is printed only when it is set.
            if (m_pavinf != null) System.Diagnostics.Debug.Print("        pav {0}", m_pavinf);
            m_ptins.Imprimir();
        }//end void Imprimir()

        public override string PegarFamsym()
        {
            return m_famsym;
        }
        public override void DefFamsym(string famsym)
        {
            m_famsym = famsym;
        }


    };//end class RSTFund
}//end namespace
