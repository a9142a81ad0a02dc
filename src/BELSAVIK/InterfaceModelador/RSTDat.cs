/*
 * Holds a serializable building model made of floor, pillar and foundation lists plus one
 * project-data object, with each list paired with a count field. Atualizar resyncs every count
 * with its list and passes the update on to each child and to the project data. It should run
 * after the lists are edited and before the counts are read. Limpar empties the model and stamps
 * it as version 3.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace VALDEVIK.BELSAVIK.InterfaceModelador
{
    [Serializable]
    public class RSTDat : RSTBase
    {
        /// <summary>
        /// Matches m_pavs.Count only after Atualizar or Limpar; adding to the list directly leaves
        /// it stale until then.
        /// </summary>
        public int m_numpavs = 0;
        public List<RSTPav> m_pavs = new List<RSTPav>();

        public int m_numpilares = 0;
        public List<RSTPilar> m_pilares = new List<RSTPilar>();

        public int m_numfund = 0;
        public List<RSTFund> m_fundacs = new List<RSTFund>();

        public RSTDadProj m_dadproj = new RSTDadProj();

        public void Limpar()
        {
            m_numpavs = 0;
            m_pavs.Clear();

            m_numpilares = 0;
            m_pilares.Clear();

            m_numfund = 0;
            m_fundacs.Clear();

            // m_iversao comes from RSTBase; a cleared model is marked as version 3.
            m_iversao = 3;

            m_dadproj.Limpar();

            return;
        }

        public static System.Type[] PegarTipos()
        {
            // The array length must grow with each model type added to this list.
            System.Type[] tipos = new System.Type[10];

            tipos[0] = typeof(RSTDat);
            tipos[1] = typeof(RSTBase);
            tipos[2] = typeof(RSTCoord);
            tipos[3] = typeof(RSTFund);
            tipos[4] = typeof(RSTLaje);
            tipos[5] = typeof(RSTLisCoord);
            tipos[6] = typeof(RSTPav);
            tipos[7] = typeof(RSTPilar);
            tipos[8] = typeof(RSTViga);
            tipos[9] = typeof(RSTDadProj);

            return tipos;
        }

        /// <summary>
        /// Returns the live list, not a copy, so caller edits change this model and leave m_numpavs
        /// out of step until Atualizar runs.
        /// </summary>
        public List<RSTPav> PegarListPavs()
        {
            return m_pavs;
        }

        public List<RSTPilar> PegarListPilares()
        {
            return m_pilares;
        }

        public List<RSTFund> PegarListFundacs()
        {
            return m_fundacs;
        }

        /// <summary>
        /// Linear scan returning the first floor whose m_id matches, or null when none does.
        /// </summary>
        public RSTPav PegarPav(int idpav)
        {
            foreach (RSTPav pav in m_pavs)
                if (pav.m_id == idpav)
                    return pav;
            return null;
        }

        public override void Atualizar()
        {
            m_numpavs = m_pavs.Count;
            foreach (RSTPav pav in m_pavs)
                pav.Atualizar();
            m_numpilares = m_pilares.Count;
            foreach (RSTPilar pilar in m_pilares)
                pilar.Atualizar();
            m_numfund = m_fundacs.Count;
            foreach (RSTFund fund in m_fundacs)
                fund.Atualizar();
            m_dadproj.Atualizar();
        }

        /// <summary>
        /// Debug.Print writes only in builds with DEBUG defined; floors, pillars, foundations and
        /// project data print in that order between start and end markers.
        /// </summary>
        public override void Imprimir()
        {
            Debug.Print("====RSTDat início da impressão");
            foreach (RSTPav pav in m_pavs)
                pav.Imprimir();

            foreach (RSTPilar pilar in m_pilares)
                pilar.Imprimir();

            foreach (RSTFund fund in m_fundacs)
                fund.Imprimir();

            m_dadproj.Imprimir();

            Debug.Print("====RSTDat fim da impressão");
        }
    }
}
