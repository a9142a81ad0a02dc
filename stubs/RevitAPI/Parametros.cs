// Stand-in do Revit Structure 2009: parâmetros e parâmetros compartilhados.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.Parameters
{
    public enum BuiltInParameter
    {
        INVALID,
        PROJECT_NAME,
        CLIENT_NAME,
        FAMILY_BASE_LEVEL_PARAM,
        FAMILY_TOP_LEVEL_PARAM,
        FAMILY_BASE_LEVEL_OFFSET_PARAM,
        FAMILY_TOP_LEVEL_OFFSET_PARAM,
        LAYER_THICKNESS_PARAM,
        REBAR_ELEM_HOST_STEEL_OFFSET_FROM_HOST_START,
    }

    public enum StorageType { None, Integer, Double, String, ElementId }

    public enum ParameterType { Invalid, Text, Integer, Number, Length }

    public class Definition
    {
        internal Definition(string nome, ParameterType tipo)
        {
            Name = nome;
            ParameterType = tipo;
        }
        public string Name { get; private set; }
        public ParameterType ParameterType { get; private set; }
    }

    public class Definitions
    {
        private Dictionary<string, Definition> m_mapa = new Dictionary<string, Definition>();

        public Definition this[string name]
        {
            get { return m_mapa.ContainsKey(name) ? m_mapa[name] : null; }
        }
        public Definition Create(string name, ParameterType type)
        {
            if (!m_mapa.ContainsKey(name))
                m_mapa[name] = new Definition(name, type);
            return m_mapa[name];
        }
    }

    public class DefinitionGroup
    {
        internal DefinitionGroup()
        {
            Definitions = new Definitions();
        }
        public Definitions Definitions { get; private set; }
    }

    public class DefinitionGroups
    {
        private Dictionary<string, DefinitionGroup> m_mapa = new Dictionary<string, DefinitionGroup>();

        public DefinitionGroup this[string name]
        {
            get { return m_mapa.ContainsKey(name) ? m_mapa[name] : null; }
        }
        public DefinitionGroup Create(string name)
        {
            if (!m_mapa.ContainsKey(name))
                m_mapa[name] = new DefinitionGroup();
            return m_mapa[name];
        }
    }

    public class DefinitionFile
    {
        internal DefinitionFile()
        {
            Groups = new DefinitionGroups();
        }
        public DefinitionGroups Groups { get; private set; }
    }

    public class CategorySet
    {
        private List<Category> m_lista = new List<Category>();

        public bool Insert(Category category)
        {
            if (category == null || m_lista.Contains(category))
                return false;
            m_lista.Add(category);
            return true;
        }
        public bool Contains(Category category) { return m_lista.Contains(category); }
    }

    public class InstanceBinding
    {
        internal InstanceBinding(CategorySet categorias)
        {
            Categories = categorias;
        }
        public CategorySet Categories { get; private set; }
    }

    /// <summary>
    /// Ligações de parâmetros compartilhados: cada nível, viga, pilar, fundação e laje das
    /// categorias ligadas recebe o parâmetro, e também os criados depois.
    /// </summary>
    public class BindingMap
    {
        private Document m_documento;
        private Dictionary<string, KeyValuePair<Definition, InstanceBinding>> m_ligacoes = new Dictionary<string, KeyValuePair<Definition, InstanceBinding>>();

        internal BindingMap(Document documento)
        {
            m_documento = documento;
        }

        public bool Insert(Definition key, InstanceBinding item)
        {
            if (key == null || item == null || m_ligacoes.ContainsKey(key.Name))
                return false;
            m_ligacoes[key.Name] = new KeyValuePair<Definition, InstanceBinding>(key, item);
            foreach (Element e in m_documento.m_elementos)
                Aplicar(e);
            return true;
        }

        internal void Aplicar(Element e)
        {
            // Only levels, family instances and floors receive bound parameters here, while Revit
            // binds the parameter to every element of the bound categories.
            if (!(e is Elements.Level) && !(e is Elements.FamilyInstance) && !(e is Elements.Floor))
                return;
            foreach (KeyValuePair<Definition, InstanceBinding> par in m_ligacoes.Values)
            {
                if (!par.Value.Categories.Contains(e.Category) || e.Param(par.Key.Name) != null)
                    continue;
                // Only Integer definitions get integer storage, and every other type, Length and
                // Number included, becomes an empty string, whereas Revit stores Length and Number
                // parameters as doubles.
                if (par.Key.ParameterType == ParameterType.Integer)
                    e.m_parametros.Add(new Parameter(par.Key, StorageType.Integer, 0));
                else
                    e.m_parametros.Add(new Parameter(par.Key, StorageType.String, ""));
            }
        }
    }
}
