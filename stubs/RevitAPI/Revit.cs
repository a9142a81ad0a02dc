// Stand-in do Revit Structure 2009: o Revit (programa hospedeiro) não pode ser obtido aqui.
// Só os membros que o plug-in chama, com o comportamento de que os seus trabalhos dependem.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.Elements;
using Autodesk.Revit.Enums;
using Autodesk.Revit.Geometry;
using Autodesk.Revit.Parameters;
using Autodesk.Revit.Symbols;

namespace Autodesk.Revit
{
    public struct ElementId
    {
        public int Value;
    }

    public interface IExternalCommand
    {
        enum Result { Succeeded, Failed, Cancelled }

        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public class ExternalCommandData
    {
        public ExternalCommandData(Application application)
        {
            Application = application;
        }
        public Application Application { get; private set; }
    }

    public class ApplicationOptions
    {
        public string SharedParametersFilename { get; set; }
    }

    /// <summary>
    /// A aplicação: abre um projeto novo a partir do modelo embutido.
    /// </summary>
    public class Application
    {
        private Dictionary<string, DefinitionFile> m_arqsparam = new Dictionary<string, DefinitionFile>();

        public Application()
        {
            Create = new Creation.Application();
            Options = new ApplicationOptions();
            ActiveDocument = new Document();
        }

        public Document ActiveDocument { get; private set; }
        public Creation.Application Create { get; private set; }
        public ApplicationOptions Options { get; private set; }

        // O arquivo de parâmetros compartilhados fica guardado durante a vida da aplicação.
        public DefinitionFile OpenSharedParameterFile()
        {
            string nome = Options.SharedParametersFilename;
            if (string.IsNullOrEmpty(nome))
                return null;
            if (!m_arqsparam.ContainsKey(nome))
                m_arqsparam[nome] = new DefinitionFile();
            return m_arqsparam[nome];
        }
    }

    public class SuspendUpdating : IDisposable
    {
        /// <summary>
        /// Does nothing in this stub, while in Revit it holds back regeneration of the document
        /// until it is disposed.
        /// </summary>
        public SuspendUpdating(Document document)
        {
        }
        public void Dispose()
        {
        }
    }

    public class Category
    {
        internal Category(string nome)
        {
            Name = nome;
        }
        public string Name { get; private set; }
    }

    public class Categories
    {
        private Dictionary<BuiltInCategory, Category> m_mapa = new Dictionary<BuiltInCategory, Category>();
        private Dictionary<string, Category> m_pornome = new Dictionary<string, Category>();

        internal Categories()
        {
            Registrar(BuiltInCategory.OST_StructuralFraming, "Structural Framing");
            Registrar(BuiltInCategory.OST_Floors, "Floors");
            Registrar(BuiltInCategory.OST_StructuralColumns, "Structural Columns");
            Registrar(BuiltInCategory.OST_Levels, "Levels");
            Registrar(BuiltInCategory.OST_StructuralFoundation, "Structural Foundations");
        }
        private void Registrar(BuiltInCategory bic, string nome)
        {
            Category c = new Category(nome);
            m_mapa[bic] = c;
            m_pornome[nome] = c;
        }
        public Category this[BuiltInCategory bic]
        {
            get { return m_mapa.ContainsKey(bic) ? m_mapa[bic] : null; }
        }
        internal Category PorNome(string nome)
        {
            if (!m_pornome.ContainsKey(nome))
                m_pornome[nome] = new Category(nome);
            return m_pornome[nome];
        }
    }

    public class Settings
    {
        internal Settings()
        {
            Categories = new Categories();
        }
        public Categories Categories { get; private set; }
    }

    public class Selection
    {
        internal Selection()
        {
            Elements = new ElementSet();
        }
        public ElementSet Elements { get; private set; }
    }

    /// <summary>
    /// O documento: elementos em ordem de criação, com ids crescentes.
    /// </summary>
    public class Document
    {
        internal List<Element> m_elementos = new List<Element>();
        private int m_proximoid = 100;

        internal Document()
        {
            Settings = new Settings();
            Selection = new Selection();
            ParameterBindings = new BindingMap(this);
            Create = new Creation.Document(this);

            // Modelo embutido
            ProjectInfo info = Adicionar(new ProjectInfo(Categoria("Project Information")));
            FloorType tipolaje = Adicionar(new FloorType("Generic 300mm", Categoria("Floors"), new List<Structural.CompoundStructureLayer>()));
            tipolaje.CompoundStructure.m_camadas.Add(new Structural.CompoundStructureLayer(300.0 / 304.8));
            Level nivel = Adicionar(new Level(0.0));
            nivel.Name = "Level 1";
            ActiveView = Adicionar(new View("Level 1"));
            ProjectInformation = info;
            string pasta = Path.Combine(Path.GetDirectoryName(typeof(Document).Assembly.Location), "Families");
            foreach (string nome in new string[] { "M_Concrete-Rectangular Beam", "M_Concrete-Rectangular-Column", "M_Footing-Rectangular" })
            {
                Family fam = null;
                LoadFamily(Path.Combine(pasta, nome + ".rfa"), ref fam);
            }
        }

        public Settings Settings { get; private set; }
        public Selection Selection { get; private set; }
        public BindingMap ParameterBindings { get; private set; }
        public Creation.Document Create { get; private set; }
        public View ActiveView { get; private set; }
        public ProjectInfo ProjectInformation { get; private set; }

        public ElementIterator Elements
        {
            get { return new ElementIterator(new List<Element>(m_elementos)); }
        }

        public Element get_Element(ref ElementId id)
        {
            foreach (Element e in m_elementos)
                if (e.Id.Value == id.Value)
                    return e;
            return null;
        }

        // Remove o elemento com os furos e a seta de inclinação que ele hospeda.
        public void Delete(ref ElementId id)
        {
            Element e = get_Element(ref id);
            if (e == null)
                return;
            m_elementos.Remove(e);
            m_elementos.RemoveAll(x => x.Hospedeiro == e);
        }

        /// <summary>
        /// Lê um arquivo de família: a primeira linha é a categoria e cada uma das outras um
        /// parâmetro=valor (pés, radianos) do seu único tipo. Família e tipo levam o nome do arquivo.
        /// </summary>
        public bool LoadFamily(string caminho, ref Family family)
        {
            string arq = caminho.Replace('\\', Path.DirectorySeparatorChar);
            string nome = Path.GetFileNameWithoutExtension(arq);
            foreach (Element e in m_elementos)
            {
                if (e is Family && e.Name == nome)
                {
                    family = (Family)e;
                    return false;
                }
            }
            if (!File.Exists(arq))
                return false;
            // Reads the family as plain text lines, while Revit reads an .rfa as a binary family
            // file.
            string[] linhas = File.ReadAllLines(arq);
            if (linhas.Length == 0)
                return false;
            Category cat = Categoria(linhas[0].Trim());
            Family fam = Adicionar(new Family(nome, cat));
            FamilySymbol fs = new FamilySymbol(nome, fam, cat);
            for (int i = 1; i < linhas.Length; i++)
            {
                int ig = linhas[i].IndexOf('=');
                if (ig <= 0)
                    continue;
                double valor = double.Parse(linhas[i].Substring(ig + 1).Trim(), System.Globalization.CultureInfo.InvariantCulture);
                fs.m_parametros.Add(new Parameter(linhas[i].Substring(0, ig).Trim(), StorageType.Double, valor));
            }
            fam.Symbols.m_simbolos.Add(Adicionar(fs));
            family = fam;
            return true;
        }

        internal Category Categoria(string nome)
        {
            return Settings.Categories.PorNome(nome);
        }

        internal T Adicionar<T>(T e) where T : Element
        {
            e.m_documento = this;
            e.m_id.Value = m_proximoid++;
            m_elementos.Add(e);
            ParameterBindings.Aplicar(e);
            return e;
        }
    }

    public class Element
    {
        internal Document m_documento;
        internal ElementId m_id;
        internal List<Parameter> m_parametros = new List<Parameter>();
        private string m_nome = "";

        private static Dictionary<BuiltInParameter, string> m_nomesbip = new Dictionary<BuiltInParameter, string>
        {
            { BuiltInParameter.PROJECT_NAME, "Project Name" },
            { BuiltInParameter.CLIENT_NAME, "Client Name" },
            { BuiltInParameter.FAMILY_BASE_LEVEL_PARAM, "Base Level" },
            { BuiltInParameter.FAMILY_TOP_LEVEL_PARAM, "Top Level" },
            { BuiltInParameter.FAMILY_BASE_LEVEL_OFFSET_PARAM, "Base Offset" },
            { BuiltInParameter.FAMILY_TOP_LEVEL_OFFSET_PARAM, "Top Offset" },
        };

        public ElementId Id { get { return m_id; } }
        public virtual string Name { get { return m_nome; } set { m_nome = value; } }
        public virtual Category Category { get; internal set; }
        public virtual Level Level { get { return null; } }
        public virtual Location Location { get { return null; } }
        public ParameterSet Parameters { get { return new ParameterSet(m_parametros); } }

        // Elemento que hospeda este (furos e setas de inclinação); apagado junto com ele.
        internal virtual Element Hospedeiro { get { return null; } }

        public Parameter get_Parameter(BuiltInParameter parameterId)
        {
            // Only six built-in parameters have names here, so any other, such as
            // LAYER_THICKNESS_PARAM, gives null even where Revit would return the element's
            // parameter.
            if (!m_nomesbip.ContainsKey(parameterId))
                return null;
            return Param(m_nomesbip[parameterId]);
        }

        // Este stand-in não gera geometria.
        public Geometry.Element get_Geometry(Options options)
        {
            // Always null in this stub, while Revit returns the element's geometry for the given
            // options.
            return null;
        }

        internal Parameter Param(string nome)
        {
            foreach (Parameter p in m_parametros)
                if (p.Definition.Name == nome)
                    return p;
            return null;
        }

        internal double ParamDouble(string nome)
        {
            Parameter p = Param(nome);
            return p == null ? 0.0 : p.AsDouble();
        }
    }

    public class Symbol : Element
    {
        public virtual Element Duplicate(string name)
        {
            // Returns null and creates nothing, while Revit makes a copy of the type under the new
            // name.
            return null;
        }
    }

    public class ElementSet : IEnumerable
    {
        private List<Element> m_lista = new List<Element>();

        public bool Add(Element element)
        {
            if (element == null || m_lista.Contains(element))
                return false;
            m_lista.Add(element);
            return true;
        }
        public IEnumerator GetEnumerator() { return m_lista.GetEnumerator(); }
    }

    public class ElementIterator : Collections.IteradorApi<Element>
    {
        internal ElementIterator(List<Element> lista) : base(lista) { }
    }

    public class ParameterSetIterator : Collections.IteradorApi<Parameter>
    {
        internal ParameterSetIterator(List<Parameter> lista) : base(lista) { }
    }

    public class ParameterSet : IEnumerable
    {
        private List<Parameter> m_lista;

        internal ParameterSet(List<Parameter> lista)
        {
            m_lista = lista;
        }
        public ParameterSetIterator ForwardIterator() { return new ParameterSetIterator(m_lista); }
        public IEnumerator GetEnumerator() { return ForwardIterator(); }
    }

    /// <summary>
    /// Um parâmetro: guarda o seu valor ou lê e grava a propriedade do elemento a que está ligado.
    /// Um Set de outro tipo de armazenamento, ou num parâmetro só de leitura, não muda nada e dá false.
    /// </summary>
    public class Parameter
    {
        private object m_valor;
        private Func<object> m_leitor;
        private Action<object> m_gravador;

        internal Parameter(Definition definicao, StorageType tipo, object valor)
        {
            Definition = definicao;
            StorageType = tipo;
            m_valor = valor;
        }
        internal Parameter(string nome, StorageType tipo, object valor) : this(new Definition(nome, ParameterType.Invalid), tipo, valor)
        {
        }
        internal Parameter(string nome, StorageType tipo, Func<object> leitor, Action<object> gravador) : this(nome, tipo, null)
        {
            m_leitor = leitor;
            m_gravador = gravador;
            IsReadOnly = gravador == null;
        }

        public Definition Definition { get; private set; }
        public StorageType StorageType { get; private set; }
        public bool IsReadOnly { get; private set; }

        private object Valor { get { return m_leitor != null ? m_leitor() : m_valor; } }

        public double AsDouble() { return StorageType == StorageType.Double ? (double)Valor : 0.0; }
        public int AsInteger() { return StorageType == StorageType.Integer ? (int)Valor : 0; }
        public string AsString() { return StorageType == StorageType.String ? (string)Valor : null; }
        public ElementId AsElementId() { return StorageType == StorageType.ElementId ? (ElementId)Valor : new ElementId(); }
        /// <summary>
        /// Gives the raw value's ToString() with no unit formatting, unlike Revit, which formats
        /// the value in the project's display units.
        /// </summary>
        public string AsValueString() { return Valor == null ? "" : Valor.ToString(); }

        public bool Set(int value) { return Gravar(StorageType.Integer, value); }
        public bool Set(double value) { return Gravar(StorageType.Double, value); }
        public bool Set(string value) { return Gravar(StorageType.String, value); }
        public bool Set(ref ElementId value) { return Gravar(StorageType.ElementId, value); }

        private bool Gravar(StorageType tipo, object valor)
        {
            if (tipo != StorageType || IsReadOnly)
                return false;
            if (m_gravador != null)
                m_gravador(valor);
            else
                m_valor = valor;
            return true;
        }

        internal Parameter Copiar()
        {
            return new Parameter(Definition, StorageType, Valor);
        }
    }

    public class Location
    {
        public virtual bool Rotate(Line axis, double angle)
        {
            // Curve locations inherit this and refuse every rotation, while Revit rotates such
            // elements about the axis.
            return false;
        }
    }

    public class LocationPoint : Location
    {
        private XYZ m_ponto;

        internal LocationPoint(XYZ ponto)
        {
            m_ponto = ponto;
        }
        public XYZ Point { get { return m_ponto; } }
        public double Rotation { get; private set; }

        public override bool Rotate(Line axis, double angle)
        {
            // Only adds the angle to Rotation and ignores the axis, so Point never moves, while
            // Revit rotates the element about the axis, which moves the point when the axis does
            // not pass through it.
            Rotation += angle;
            return true;
        }
    }

    public class LocationCurve : Location
    {
        internal LocationCurve(Curve curva)
        {
            Curve = curva;
        }
        public Curve Curve { get; set; }
    }
}

namespace Autodesk.Revit.Collections
{
    /// <summary>
    /// Iterador sobre uma lista, base dos iteradores da API.
    /// </summary>
    public class IteradorApi<T> : IEnumerator
    {
        private List<T> m_lista;
        private int m_pos = -1;

        internal IteradorApi(List<T> lista)
        {
            m_lista = lista;
        }
        public bool MoveNext()
        {
            m_pos++;
            return m_pos < m_lista.Count;
        }
        public void Reset()
        {
            m_pos = -1;
        }
        public object Current { get { return m_lista[m_pos]; } }
    }
}

namespace Autodesk.Revit.Enums
{
    public enum BuiltInCategory
    {
        OST_StructuralFraming,
        OST_Floors,
        OST_StructuralColumns,
        OST_Levels,
        OST_StructuralFoundation,
    }

    public enum ViewType
    {
        FloorPlan,
        CeilingPlan,
        Elevation,
        ThreeD,
    }
}
