/*
 * Holds the serializable data of one slab: its thickness, an offset, a slope given by an angle and
 * two points, and its closed contours, which are lists of coordinates. The static strings are
 * parameter names that other code can look up. Atualizar sets the two contour counters from their
 * lists and refreshes every contour. Imprimir writes the slab and its main contours to the debug
 * output.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace VALDEVIK.BELSAVIK.InterfaceModelador
{
    [Serializable]
    public class RSTLaje : RSTBase
    {
        public static string PARAMHLAJ = "Thickness";
        public static string PARAMDFSJ = "Height Offset From Level";
        public static string PARAMSLOPE = "Slope";
        public static string PARAMSLOPEAT = "Height Offset at Tail";
        public static string PARAMSLOPEAH = "Height Offset at Head";

        // nro de contornos fechados, maior é o externo e os demais os 
        // que definem vazios
        public int m_numctrnos;
        public double m_h = 0;
        public double m_dfs = 0;
        public double m_anginc = 0;
        public RSTCoord m_ptoretaini = new RSTCoord();
        public RSTCoord m_ptoretafin = new RSTCoord();
        public List<RSTLisCoord> m_ctrnos = 
                                    new List<RSTLisCoord>();
        public string m_famsym = "";
        // inclinação de segmentos 
        public int m_numctrnosinc = 0;
        public List<RSTLisCoord> m_ctrnosinc = 
                                    new List<RSTLisCoord>();
        /// <summary>
        /// Both constructors go through Limpar, so every new slab starts with m_iversao set to 4.
        /// </summary>
        public RSTLaje() { Limpar(); }

        public RSTLaje(int id)
            : base(id)
        {
            Limpar();

        }

        public void Limpar()
        {
            m_iversao = 4;

        }

        public override void Atualizar()
        {
            // Atualizar nro de contornos lidos
            m_numctrnos = m_ctrnos.Count;
            foreach (RSTLisCoord ml in m_ctrnos)
            {
                ml.Atualizar();
            }
            // Atualizar nro de contornos de inclinação 
            m_numctrnosinc = m_ctrnosinc.Count;
            foreach (RSTLisCoord ml in m_ctrnosinc)
            {
                ml.Atualizar();
            }
        }

        /// <summary>
        /// Only m_ctrnos is printed; the slope contours in m_ctrnosinc are not. The format pads h
        /// to width 7 with no decimals and dfs to width 7 with two, so h=12.4 prints as "     12".
        /// </summary>
        public override void Imprimir()
        {
            base.Imprimir();
            Debug.Print("RSTLaje [{0}] h={1,7:F0} dfs={2,7:F2}", m_famsym, m_h, m_dfs);
            foreach (RSTLisCoord lscrds in m_ctrnos)
            {
                lscrds.Imprimir();
            }
        }

        public override string PegarFamsym()
        {
            return m_famsym;
        }
        public override void DefFamsym(string famsym)
        {
            m_famsym = famsym;
        }
    }
}
