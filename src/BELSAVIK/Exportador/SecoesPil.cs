/*
 * Finds or creates the Revit family symbol for a structural column section, caching symbols by
 * name in three sorted dictionaries: rectangular, polygonal (names starting with PREFPOLI) and
 * others such as circular. EntrarSecaoPilar seeds these caches from families already in the
 * project. PegarSecaoPil then reuses a symbol named by the column, or measures its outline and
 * sends it to the rectangular, polygonal or circular builder. A builder that finds no matching
 * cached symbol duplicates a template, sets its dimension parameters and caches the copy under its
 * new name. Templates missing from the caches are loaded as .rfa files from a folder read from the
 * registry.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.IO;
using Autodesk.Revit;
using Autodesk.Revit.Elements;
using Autodesk.Revit.Symbols;
using VALDEVIK.UTILREV;
using VALDEVIK.GeomCS;
using Autodesk.Revit.Parameters;
using VALDEVIK.BELSAVIK.InterfaceModelador;

namespace VALDEVIK.BELSAVIK.Exportador
{
    public class SecoesPil
    {
        /// <summary>
        /// Mirrors the Win32 SYSTEM_INFO layout field by field for GetNativeSystemInfo to fill; the
        /// fields are marshalled in declaration order, so their order and types must not change.
        /// </summary>
        internal struct SYSTEM_INFO
        {
            public ushort wProcessorArchitecture;
            public ushort wReserved;
            public uint dwPageSize;
            public IntPtr lpMinimumApplicationAddress;
            public IntPtr lpMaximumApplicationAddress;
            public UIntPtr dwActiveProcessorMask;
            public uint dwNumberOfProcessors;
            public uint dwProcessorType;
            public uint dwAllocationGranularity;
            public ushort wProcessorLevel;
            public ushort wProcessorRevision;
        };

        /// <summary>
        /// Values compared with wProcessorArchitecture in GetPlatform, which tests only AMD64 and
        /// INTEL.
        /// </summary>
        internal const ushort PROCESSOR_ARCHITECTURE_INTEL = 0;
        internal const ushort PROCESSOR_ARCHITECTURE_IA64 = 6;
        internal const ushort PROCESSOR_ARCHITECTURE_AMD64 = 9;
        internal const ushort PROCESSOR_ARCHITECTURE_UNKNOWN = 0xFFFF;
        [DllImport("kernel32.dll", SetLastError = false)]
        internal static extern void GetNativeSystemInfo(ref SYSTEM_INFO lpSystemInfo);

        /// <summary>
        /// Names used to recognise sections: SECPILRET and SECPILCIRC also name the .rfa files
        /// loaded by CarregarFamilia, SECPILCAT filters symbols by category name, and PREFPOLI
        /// starts polygonal family names such as VALDEVIK_POLI005.
        /// </summary>
        public static string SECPILRET = "M_Concrete-Rectangular-Column";
        public static string SECPILCIRC = "M_Concrete-Round-Column";
        public static string SECPILCAT = "Structural Columns";
        public static string PREFPOLI = "VALDEVIK_POLI";

        /// <summary>
        /// Template for new rectangular sections: either the first rectangular-family symbol seen
        /// by EntrarSecaoPilar or the one loaded by SecaoRetangPilar.
        /// </summary>
        private FamilySymbol m_famsympilret = null;
        private SortedDictionary<string, Autodesk.Revit.Symbols.FamilySymbol> m_famsymret = new SortedDictionary<string, Autodesk.Revit.Symbols.FamilySymbol>();  // famsym retangular
        private SortedDictionary<string, Autodesk.Revit.Symbols.FamilySymbol> m_famsympol = new SortedDictionary<string, Autodesk.Revit.Symbols.FamilySymbol>();  // famsym poligonais diversas
        private SortedDictionary<string, Autodesk.Revit.Symbols.FamilySymbol> m_famsymout = new SortedDictionary<string, Autodesk.Revit.Symbols.FamilySymbol>();  // famsym outras (circular)

        private enum Platform
        {
            X86,
            X64,
            Unknown
        };

        public SecoesPil()
        {
        }//end constructor SecoesPil
  
        /// <summary>
        /// Sorts the family's symbols of category SECPILCAT into one cache, chosen by family name:
        /// SECPILRET goes to m_famsymret, names starting with PREFPOLI go to m_famsympol and all
        /// others go to m_famsymout. Returns true when at least one symbol of that category was
        /// found, and false for a null family or when none is found. A name already cached keeps
        /// its first symbol.
        /// </summary>
        public bool EntrarSecaoPilar(Family family)
        {
            bool achou = false;
            if (family == null) return achou;

            if (family.Name == SECPILRET)  // pilar retangular deve ser usada quando tem
            {
                achou = false;
                foreach (object o in family.Symbols)
                {
                    FamilySymbol fs = o as FamilySymbol;
                    if (fs == null) continue;
                    if (fs.Category == null) continue;
                    if (fs.Category.Name != SECPILCAT) {
                        continue;
                    }
                    // Only the first qualifying symbol becomes the template, and later calls do
                    // not replace it.
                    if (m_famsympilret == null) m_famsympilret = fs;
                    if (!m_famsymret.ContainsKey(fs.Name))
                    {
                        m_famsymret.Add(fs.Name, fs);
                    }
                    achou = true;
                }
                return achou;
            }
            else
            {
                int n = PREFPOLI.Length;
                // The length check keeps Substring in range, so a family name shorter than the
                // prefix falls through to the other-sections branch.
                if (family.Name.Length >= n)
                {
                    string x = family.Name.Substring(0, n);
                    if (x == PREFPOLI)
                    {
                        achou = false;
                        foreach (object o in family.Symbols)
                        {
                            FamilySymbol fs = o as FamilySymbol;
                            if (fs == null) continue;
                            if (fs.Category == null) continue;
                            if (fs.Category.Name != SECPILCAT) {
                                continue;
                            }
                            if (!m_famsympol.ContainsKey(fs.Name))
                            {
                                m_famsympol.Add(fs.Name, fs);
                            }
                            achou = true;
                        }
                        return achou;
                    }
                }

                // sobrou as seções v-shaped etc
                achou = false;
                foreach (object o in family.Symbols)
                {
                    FamilySymbol fs = o as FamilySymbol;
                    if (fs == null) continue;
                    if (fs.Category == null) continue;
                    if (fs.Category.Name != SECPILCAT) {
                        continue;
                    }
                    if (!m_famsymout.ContainsKey(fs.Name))
                    {
                        m_famsymout.Add(fs.Name, fs);
                    }
                    achou = true;
                }
                return achou;
            }
        }

        /// <summary>
        /// Returns the symbol for a column and its section angle. A non-empty m_famsym is looked up
        /// in the caches first, and on a hit angsec stays 0. Otherwise Geosecret fits a width,
        /// height and angle to the outline. A nonzero width and height choose a rectangular
        /// section, and anything else takes the polygonal or circular path, which may return null.
        /// </summary>
        public FamilySymbol PegarSecaoPil(Autodesk.Revit.Application revit, RSTPilar rstpilar, out double angsec)
        {
            angsec = 0.0;

            if (rstpilar.m_famsym.Length > 0)
            {
                FamilySymbol fs = SecaoFamiliaExistente(rstpilar.m_famsym);
                if (fs != null) return fs;
            }

            double bpil = 0.0;
            double hpil = 0.0;
            double[] x;
            double[] y;
            int n;

            UtilRev.ConvLisCoordXY(rstpilar.m_secao, out x, out y, out n);
            CGeom.Geosecret(x, y, n, out bpil, out hpil, out angsec);

            // Both must be nonzero. For example, 20 by 50 goes to SecaoRetangPilar, while a zero
            // height from Geosecret sends the column to SecaoPoligPilar.
            if (bpil != 0.0 && hpil != 0.0)
            {
                return SecaoRetangPilar(revit, bpil, hpil);
            }
            else
            {
                return SecaoPoligPilar(revit, rstpilar);
            }
        }//end FamilySymbol PegarSecaoPil

        /// <summary>
        /// Returns the cached or newly created rectangular symbol for a width and height. When
        /// EntrarSecaoPilar supplied no template, the SECPILRET family is loaded. If that fails, a
        /// message is shown and null is returned, and later calls retry the load.
        /// </summary>
        public FamilySymbol SecaoRetangPilar(Autodesk.Revit.Application revit, double bpil, double hpil)
        {
            // The name is also the cache key. For example, 20 x 50 gives "VALDEVIK 20.0x50.0",
            // written with the current culture's decimal separator.
            string nomesecao = string.Format("VALDEVIK {0:F1}x{1:F1}", bpil, hpil);
            // Sizes that round to the same tenth share one name and therefore one symbol.
            if (m_famsymret.ContainsKey(nomesecao))
            {
                return m_famsymret[nomesecao];
            }

            if (m_famsympilret == null)
            {
                m_famsympilret=CarregarFamilia(revit, SECPILRET);
                if (m_famsympilret == null)
                {
                    string erro = string.Format("Erro: família de seções retangulares não carregada: {0}", SECPILRET);
                    System.Windows.Forms.MessageBox.Show(erro);
                    return null;
                }
            }

            // seção retangular ainda não feita; cria uma nova a partir da já existente com o mesmo nome
            //                                   e atribui os valores das variáveis
            FamilySymbol fs = (FamilySymbol)m_famsympilret.Duplicate(nomesecao);

            // passa os parametros da nova família
            foreach (Parameter p in fs.Parameters)
            {
                // Only parameters named exactly b and h are set. GeoCMP is applied when writing,
                // as GeoPCM is applied when reading elsewhere in this class.
                if (p.Definition.Name == "b")
                {
                    p.Set(UtilRev.GeoCMP(bpil));
                }
                else if (p.Definition.Name == "h")
                {
                    p.Set(UtilRev.GeoCMP(hpil));
                }
            }//end foreach

            m_famsymret.Add(nomesecao, fs);

            return fs;
        }

        /// <summary>
        /// Builds a polygonal section from the column outline, or hands circular columns
        /// (m_icircular nonzero) to SecaoPoligCirc. The outline becomes side lengths and angles. A
        /// cached symbol of the matching PREFPOLI family whose parameters agree is reused;
        /// otherwise a template is duplicated under a new numbered name and its parameters are set.
        /// </summary>
        public FamilySymbol SecaoPoligPilar(Autodesk.Revit.Application revit, RSTPilar rstpilar)
        {
            if (rstpilar.m_icircular != 0)
            {
                return SecaoPoligCirc(revit, rstpilar);
            }

            int nv = rstpilar.m_secao.m_coords.Count;

            // preenche as ordenadas XY
            SortedDictionary<string, double> ordsLA = new SortedDictionary<string, double>();
            // Side i runs from vertex i to vertex i+1, giving L1 to L(nv-1). Angle A(i+1) is taken
            // at vertex i+1 between its neighbours, giving A1 to A(nv-2). For nv = 5 that gives
            // L1..L4 and A1..A3. The modulo keeps ima in range on the last pass, where the angle
            // is skipped.
            for (int i = 0; i < nv - 1; i++)
            {
                int img = (i + 1) % nv;
                int ima = (img + 1) % nv;
                RSTCoord ptor = rstpilar.m_secao.m_coords[i];
                RSTCoord ptmi = rstpilar.m_secao.m_coords[img];
                RSTCoord ptpr = rstpilar.m_secao.m_coords[ima];
                double comp = CGeom.Geodis(ptor.m_x, ptor.m_y, ptmi.m_x, ptmi.m_y);
                string nomlc = string.Format("L{0}", i + 1);
                ordsLA[nomlc] = comp;

                if (i >= nv - 2) continue;

                double angang = CGeom.Geoa2r(ptmi.m_x, ptmi.m_y, ptor.m_x, ptor.m_y, ptmi.m_x, ptmi.m_y, ptpr.m_x, ptpr.m_y);
                angang *= 180.0 / CGeom.PI;

                double sinal = CGeom.Geopvr(ptor.m_x, ptor.m_y, ptmi.m_x, ptmi.m_y, ptmi.m_x, ptmi.m_y, ptpr.m_x, ptpr.m_y);
                // A negative Geopvr value replaces the angle by 360 minus it, so 90 becomes 270.
                if (sinal < 0.0) angang = 360.0 - angang;

                string nomang = string.Format("A{0}", i + 1);
                ordsLA[nomang] = angang;
            }//end for

            // pega os parametros
            SortedDictionary<string, double> dicmap = new SortedDictionary<string, double>();

            // pega a família pr = cfg, por exemplo VALDEVIK_POLI005
            FamilySymbol fsfam = null;
            FamilySymbol fspol = null;
            // The padded vertex count picks the family. For example, nv = 5 gives
            // "VALDEVIK_POLI005".
            string fampol = string.Format("{0}{1,3:D3}", PREFPOLI, nv);
            int nfampol = fampol.Length;
            // Scans cached symbols whose names start with fampol, including earlier copies such as
            // VALDEVIK_POLI005-001. Each candidate's double parameters are read into dicmap, with
            // L values passed through GeoPCM and A values converted to degrees. The first
            // candidate whose every required L and A lies within 0.01 is returned. fspol keeps the
            // last candidate seen, as the template for a copy.
            foreach (KeyValuePair<string, FamilySymbol> p in m_famsympol)
            {
                if (p.Key.Length < nfampol) continue;
                string x = p.Key.Substring(0, nfampol);
                if (fampol != x) continue;
                FamilySymbol fs = p.Value;
                fspol = fs;
                dicmap.Clear();
                foreach (Parameter par in fs.Parameters)
                {
                    if (par.StorageType != StorageType.Double) continue;
                    string nom = par.Definition.Name;
                    double ord = par.AsDouble();
                    // Only the first letter of the parameter name selects the conversion; other
                    // double parameters are copied unchanged and never compared.
                    string parte = nom.Substring(0, 1);
                    if (parte == "L")
                    {
                        ord = UtilRev.GeoPCM(ord);
                    }
                    else if (parte == "A")
                    {
                        ord *= 180.0 / CGeom.PI;
                    }

                    dicmap.Add(nom, ord);
                }//end foreach

                bool atende = true;
                foreach (KeyValuePair<string, double> po in ordsLA)
                {
                    string nom = po.Key;
                    double ord = po.Value;
                    // A required name missing from the candidate rejects it, as does any
                    // difference over 0.01, such as 30.00 against 30.02.
                    if (!dicmap.ContainsKey(nom))
                    {
                        atende = false;
                        break;
                    }
                    double ord1 = dicmap[nom];
                    if (Math.Abs(ord - ord1) > 0.01)
                    {
                        atende = false;
                        break;
                    }
                }//end foreach SortedDictionary<string, double>

                if (atende)
                {
                    fsfam = fs;
                    break;
                }
            }//end foreach Dictionary

            if (fsfam != null)  // procurou e achou uma familia dentro do projeto que atende as necessidades
            {
                return fsfam;
            }

            // achou a familia mas nao achou nem alterando
            if (fspol == null)
            {
                // With no cached candidate, the template is loaded from the file named by fampol,
                // for example VALDEVIK_POLI005.rfa.
                fspol = CarregarFamilia(revit, fampol);
            }

            // nao derera ser nulo
            if (fspol == null)
            {
                fsfam=CarregarOQueAchar(revit, rstpilar);
                if (fsfam != null) return fsfam;
            }

            // continua nula, deu erro
            if (fspol == null)
            {
                ClasseErros erro1 = new ClasseErros(rstpilar.m_id, string.Format("Família [{0}] não encontrada ({1})", fampol, rstpilar.m_titulo));
                return null;
            }

            // nomeia uma copia dela                          
            int icont = 1;
            string nomnova = "";
            // Takes the first free suffix, such as VALDEVIK_POLI005-001 and then -002.
            for (; ; )
            {
                nomnova = string.Format("{0}-{1,3:D3}", fampol, icont++);
                if (!m_famsympol.ContainsKey(nomnova)) break;
            }//end for

            SortedDictionary<string, bool> ordasets = new SortedDictionary<string, bool>();
            fsfam = (FamilySymbol)fspol.Duplicate(nomnova);
            m_famsympol.Add(nomnova, fsfam);
            foreach (Parameter par in fsfam.Parameters)
            {
                string nom = par.Definition.Name;
                if (!ordsLA.ContainsKey(nom)) continue;

                double ord = ordsLA[nom];
                string parte = nom.Substring(0, 1);
                if (parte == "L")
                {
                    // Values are written back in the parameter's units: lengths through GeoCMP and
                    // angles converted from degrees to radians.
                    ord = UtilRev.GeoCMP(ord);
                }
                else if (parte == "A")
                {
                    ord *= CGeom.PI / 180.0;
                }

                par.Set(ord);
                ordasets[nom] = true;
            }//end foreach

            // Every computed L and A must have been set on the copy; a missing one shows a message
            // and returns null.
            foreach (KeyValuePair<string, double> p in ordsLA)
            {
                string nom = p.Key;
                if (!ordasets.ContainsKey(nom))
                {
                    string erro=string.Format("Erro: Família [{0}] não tem o parâmetro [{1}] definido", fampol, nom);
                    System.Windows.Forms.MessageBox.Show(erro);
                    return null;
                }
            }//end ordsLA

            return fsfam;
        }//end FamilySymbol SecaoPoligPilar

        /// <summary>
        /// Returns the circular symbol for the column diameter m_diam. It first looks up the exact
        /// name, then any cached SECPILCIRC symbol whose b parameter, converted with GeoPCM, lies
        /// within 0.001 of the diameter. If both fail, the last candidate scanned or a freshly
        /// loaded SECPILCIRC family is duplicated under that name and its b is set to the diameter.
        /// </summary>
        public FamilySymbol SecaoPoligCirc(Autodesk.Revit.Application revit, RSTPilar rstpilar)
        {
            // procura a familia
            string nomcirc = string.Format("{0}-VALDEVIK {1:F1}cm", SECPILCIRC, rstpilar.m_diam);
            // For example, a 40 diameter gives M_Concrete-Round-Column-VALDEVIK 40.0cm, written
            // with the current culture's decimal separator.
            if (m_famsymout.ContainsKey(nomcirc))
            {
                return m_famsymout[nomcirc];
            }

            FamilySymbol fscLast = null;
            int nnom = SECPILCIRC.Length;
            foreach (KeyValuePair<string, FamilySymbol> po in m_famsymout)
            {
                string nomcdw = po.Key;
                // Names created here also start with SECPILCIRC, so earlier copies count as
                // candidates too.
                if (nomcdw.Length < nnom) continue;
                string x = nomcdw.Substring(0, nnom);
                if (x != SECPILCIRC) continue;
                FamilySymbol fscAchada = po.Value;
                fscLast = fscAchada;

                double diammem = UtilRev.GeoPCM(UtilRev.PegarParamDouble(fscAchada.Parameters, "b"));
                if (Math.Abs(diammem - rstpilar.m_diam) > 0.001) continue;
                return fscAchada;  // sai porque o diametro eh o mesmo que esta carregado
            }//end foreach

            if (fscLast == null)
            {
                fscLast = CarregarFamilia(revit, SECPILCIRC);
            }
            if (fscLast == null)
            {
                System.Windows.Forms.MessageBox.Show("Não consegui montar seção de pilar circular");
                return null;
            }

            // tenta achar a seção circular correspondente
            FamilySymbol fsc = (FamilySymbol)fscLast.Duplicate(nomcirc);
            // The copy is cached before b is set, so later lookups by this name find it.
            m_famsymout.Add(nomcirc, fsc);

            bool achou = false;
            foreach (Parameter param in fsc.Parameters)
            {
                string nomparam = param.Definition.Name;
                if (nomparam == "b")
                {
                    param.Set(UtilRev.GeoCMP(rstpilar.m_diam));  // jeito correto de alterar o parametro; em meter
                    achou = true;
                    break;
                }
            }
            if (!achou)
            {
                System.Windows.Forms.MessageBox.Show(string.Format("Parâmetro \"b\" não achado na família [{0}]", nomcirc));
                return null;
            }

            return fsc;
        }//end FamilySymbol SecaoPoligCirc

        /// <summary>
        /// Loads the family file named nomfam from the Families folder under the path in registry
        /// value RST2009, and returns its first FamilySymbol. A missing registry value or a failed
        /// load shows a message and returns null. A missing file returns null without a message.
        /// </summary>
        public FamilySymbol CarregarFamilia(Autodesk.Revit.Application revit, string nomfam)
        {
            SecoesPil.Platform platform = GetPlatform();
            bool sistema64 = false;
            if (platform == SecoesPil.Platform.X64) sistema64 = true;
            else sistema64 = false;

            string chaveRegistro = "";
            // On 64-bit Windows the key is read under Wow6432Node, where entries for 32-bit
            // programs are kept; x86 and unknown platforms use the plain key.
            if (sistema64)
                chaveRegistro = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\VALDEVIK";
            else
                chaveRegistro = "HKEY_LOCAL_MACHINE\\SOFTWARE\\VALDEVIK";
            // Registry.GetValue gives the default "" when the value is missing but the key exists,
            // and null when the key is missing; IsNullOrEmpty covers both cases.
            string caminhoRST = (string)Registry.GetValue(chaveRegistro, "RST2009", "");
            if (string.IsNullOrEmpty(caminhoRST))
            {
                System.Windows.Forms.MessageBox.Show(string.Format("Chave [{0}\\{1}] não achada", chaveRegistro, "RST2009"));
                return null;
            }//end if

            // For example, nomfam VALDEVIK_POLI005 gives the file VALDEVIK_POLI005.rfa in the
            // Families subfolder.
            string nomarq = caminhoRST + "\\Families\\" + nomfam + ".rfa";
            if (!File.Exists(nomarq)) return null;

            // carrega e pega a família
            Family fam = null;
            // The loaded family is read back through the ref argument, and null is treated below
            // as a failed load.
            revit.ActiveDocument.LoadFamily(nomarq, ref fam);
            // Only the first symbol of the loaded family is returned; a family that did not load
            // gives the error below.
            FamilySymbolSetIterator fss = (fam == null) ? null : fam.Symbols.ForwardIterator();
            while (fss != null && fss.MoveNext())
            {
                FamilySymbol x = fss.Current as FamilySymbol;
                if (x != null) return x;
            }

            System.Windows.Forms.MessageBox.Show(string.Format("Erro carregando a família [{0}]", nomarq));
            return null;
        }//end SymbolFamily CarregarFamilia

        public FamilySymbol CarregarOQueAchar(Autodesk.Revit.Application revit, RSTPilar rstpilar)
        {
            foreach (KeyValuePair<string, FamilySymbol> po in m_famsymout)
            {
                string nomfam = po.Key;
                FamilySymbol fsc = po.Value;
            }//end foeech

            return null;
        }//end SymbolFamily CarregarOQueAchar

        /// <summary>
        /// Asks Windows for the native processor architecture: AMD64 maps to X64, INTEL to X86 and
        /// any other value to Unknown.
        /// </summary>
        private static SecoesPil.Platform GetPlatform()
        {
            SecoesPil.SYSTEM_INFO systemInfo = new SecoesPil.SYSTEM_INFO();
            GetNativeSystemInfo(ref systemInfo);
            switch (systemInfo.wProcessorArchitecture)
            {
                // IA64 falls into Unknown.
                case PROCESSOR_ARCHITECTURE_AMD64:
                    return SecoesPil.Platform.X64;
                case PROCESSOR_ARCHITECTURE_INTEL:
                    return SecoesPil.Platform.X86;
                default:
                    return SecoesPil.Platform.Unknown;
            }
        }

        /// <summary>
        /// Looks up a symbol name in the rectangular, polygonal and other caches in that order, and
        /// returns the first hit or null.
        /// </summary>
        public FamilySymbol SecaoFamiliaExistente(string famsym)
        {
            if (m_famsymret.ContainsKey(famsym))
            {
                return m_famsymret[famsym];
            }
            else if (m_famsympol.ContainsKey(famsym))
            {
                return m_famsympol[famsym];
            }
            else if (m_famsymout.ContainsKey(famsym))
            {
                return m_famsymout[famsym];
            }
            return null;
        }
    }//end class SecoesPil
}//end namespace
