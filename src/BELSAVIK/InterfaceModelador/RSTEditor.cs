/*
 * Defines a serializable abstract base for model items that carry an integer id, a title and a
 * version counter, plus one derived item for an opening in a beam. Subclasses must implement
 * Atualizar. RSTFuroVig forwards Atualizar to its position object, and its Imprimir writes the
 * base line first, then its own fields, then the position.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace VALDEVIK.BELSAVIK.InterfaceModelador
{
    //---------------- Base do modelador
    [Serializable]
    public abstract class RSTBase
    {
        public int m_iversao = 0;  // seu numerador de versao
        public int m_id = 0;  // eh o Revit ElementId
        public string m_titulo = "";
        /// <summary>
        /// Explicitly resets the three fields to the same values their initializers already give.
        /// </summary>
        public RSTBase()
        {
            m_iversao = 0;
            m_id = 0;
            m_titulo = "";
        }
        public abstract void Atualizar();

        /// <summary>
        /// Leaves m_iversao at 0 and m_titulo empty, as set by the initializers.
        /// </summary>
        public RSTBase(int id)
        {
            m_id = id;
        }

        public virtual void Imprimir()
        {
            Debug.Print("\nRSTBase id=[{0}] [{1}] ver [{2}]", m_id, m_titulo, m_iversao);
        }

        public int PegarIdrevit()
        {
            return m_id;
        }
        public void DefIdrevit(int idrevit)
        {
            m_id = idrevit;
        }
        /// <summary>
        /// These return an empty string and ignore assignments unless a subclass overrides them.
        /// </summary>
        public virtual string PegarFamsym() { return ""; }
        public virtual void DefFamsym(string famsym) { }
        public virtual string PegarMaterial() { return ""; }
        public virtual void DefMaterial(string maternp) { }

        public static string UNIQUEIDTQS = "Unique VALDEVIK ID";
        public static string TITULOTQS = "Titulo";
    }

    //---------------- Furos em vigas
    [Serializable]
    public class RSTFuroVig : RSTBase
    {
        public enum Alin { TOPO, EIXO, BASE };

        /// <summary>
        /// Created with the object because Atualizar and Imprimir dereference it directly.
        /// </summary>
        public RSTCoord m_xy = new RSTCoord();  // posicao no plano da viga
        public double m_b = 0;  // Dimensoes
        public double m_h = 0;
        public double m_dfs = 0; // Diametro do furo circular, diametro da folga do retangular
        public int m_ifurocirc;  // 0=retang, 1=circ
        public string m_ident = "";
        public int m_ireferencia = 0;  // opcional, para exibir igual a um item tomado como referência

        public RSTFuroVig() { }
        public RSTFuroVig(int id) : base(id) { }


        /// <summary>
        /// Only the position is refreshed; the dimensions and flags are left as set.
        /// </summary>
        public override void Atualizar()
        {
            m_xy.Atualizar();
        }
        public override void Imprimir()
        {
            base.Imprimir();
            Debug.Print("RSTFuroVig [{0}] {1:F2}/{2:F2} dfs {3:F2} circ {4} iref {5}",
              m_ident, m_b, m_h, m_dfs, m_ifurocirc, m_ireferencia);
            m_xy.Imprimir();
        }
    };
}
