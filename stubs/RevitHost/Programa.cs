// Stand-in do programa Revit Structure 2009: faz a parte do Revit e nada mais. Cria a aplicação
// (um projeto novo), entrega ao comando do plug-in um ExternalCommandData e um ElementSet vazio,
// mostra o resultado, os elementos do documento e os selecionados, e pergunta se deve executar o
// comando de novo sobre o mesmo documento.
using System;
using System.IO;
using Microsoft.Win32;
using Autodesk.Revit;
using Autodesk.Revit.Elements;
using Autodesk.Revit.Geometry;
using VALDEVIK.BELSAVIK.Exportador;
using Element = Autodesk.Revit.Element;

namespace RevitHost
{
    public class Programa
    {
        [STAThread]
        public static int Main(string[] args)
        {
            RegistrarInstalacao();
            Autodesk.Revit.Application revit = new Autodesk.Revit.Application();
            for (; ; )
            {
                string mensagem = "";
                ElementSet elementos = new ElementSet();
                IExternalCommand.Result resultado = new Gerenx().Execute(new ExternalCommandData(revit), ref mensagem, elementos);
                Console.WriteLine("Resultado: {0} {1}", resultado, mensagem);
                ImprimirDocumento(revit.ActiveDocument);
                Console.Write("Executar o comando de novo? (s/n) ");
                string resp = Console.ReadLine();
                if (resp == null || !resp.Trim().StartsWith("s", StringComparison.OrdinalIgnoreCase))
                    return 0;
            }
        }

        // Como o instalador: RST2009 aponta para a pasta que contém Families/.
        private static void RegistrarInstalacao()
        {
            string pasta = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
            foreach (string chave in new string[] { "SOFTWARE\\VALDEVIK", "SOFTWARE\\Wow6432Node\\VALDEVIK" })
            {
                using (RegistryKey rk = Registry.LocalMachine.CreateSubKey(chave))
                    rk.SetValue("RST2009", pasta);
            }
        }

        private static void ImprimirDocumento(Document doc)
        {
            Console.WriteLine("Elementos do documento:");
            ElementIterator it = doc.Elements;
            while (it.MoveNext())
            {
                Element e = (Element)it.Current;
                Parameter pid = null;
                foreach (Parameter p in e.Parameters)
                    if (p.Definition.Name == "Unique VALDEVIK ID")
                        pid = p;
                Console.WriteLine("{0,6} {1,-16} [{2}] nível [{3}] {4}{5}", e.Id.Value, e.GetType().Name, e.Name,
                    e.Level == null ? "" : e.Level.Name, Local(e.Location),
                    pid == null ? "" : " Unique VALDEVIK ID=" + pid.AsInteger());
            }
            Console.Write("Selecionados:");
            foreach (Element e in doc.Selection.Elements)
                Console.Write(" {0}", e.Id.Value);
            Console.WriteLine();
        }

        // Localização em centímetros
        private static string Local(Location loc)
        {
            LocationPoint lp = loc as LocationPoint;
            if (lp != null)
                return string.Format("ponto ({0}) rot {1:F1}°", Cm(lp.Point), lp.Rotation * 180.0 / Math.PI);
            LocationCurve lc = loc as LocationCurve;
            if (lc != null)
                return string.Format("curva ({0})-({1})", Cm(lc.Curve.get_EndPoint(0)), Cm(lc.Curve.get_EndPoint(1)));
            return "";
        }

        private static string Cm(XYZ p)
        {
            return string.Format("{0:F1}, {1:F1}, {2:F1}", p.X * 30.48, p.Y * 30.48, p.Z * 30.48);
        }
    }
}
