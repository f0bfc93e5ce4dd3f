// Stand-in for the Revit API: the document, read from and saved to a plain text model file (format in
// README.md), with its undo log, parameter bindings and shared parameter definitions. Revit can't be had here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Document
    {
        private readonly Dictionary<long, Element> _elements = new Dictionary<long, Element>();
        private readonly List<Action> _undo = new List<Action>();

        internal Document(string pathName)
        {
            PathName = pathName;
            ParameterBindings = new BindingMap(this);
        }

        public string PathName { get; }
        public Settings Settings { get; } = new Settings();
        public BindingMap ParameterBindings { get; }
        /// <summary>
        /// Revit gives the view that is active in the user interface, but this stub gives the View
        /// element with the lowest id, or null when the document holds none.
        /// </summary>
        public View ActiveView => Elements.OfType<View>().FirstOrDefault();
        internal IEnumerable<Element> Elements => _elements.Values.OrderBy(e => e.Id.Value);
        internal Transaction OpenTransaction;
        internal int OpenGroups;

        public Element GetElement(ElementId id) => id != null && _elements.TryGetValue(id.Value, out var e) ? e : null;
        public Element GetElement(Reference reference) => GetElement(reference.ElementId);

        internal ElementId NextId() => new ElementId(_elements.Count == 0 ? 1 : _elements.Keys.Max() + 1);

        internal void AddElement(Element element)
        {
            Modify(() => _elements.Remove(element.Id.Value));
            _elements.Add(element.Id.Value, element);
        }

        /// <summary>Every change goes through here: it needs an open transaction and logs how to undo it.</summary>
        internal void Modify(Action undo)
        {
            // Revit throws its own ModificationOutsideTransactionException here, but this stub
            // throws System.InvalidOperationException, so code that catches the Revit exception
            // type won't catch this one.
            if (OpenTransaction == null) throw new InvalidOperationException("Modification of the document is forbidden outside a transaction.");
            _undo.Add(undo);
        }

        internal int UndoMark => _undo.Count;

        internal void UndoTo(int mark)
        {
            for (int i = _undo.Count - 1; i >= mark; i--) _undo[i]();
            _undo.RemoveRange(mark, _undo.Count - mark);
        }

        internal void Committed()
        {
            if (OpenTransaction == null && OpenGroups == 0) _undo.Clear();
        }

        /// <summary>
        /// Revit writes a .rvt file and refuses to save while the document is modifiable. This stub
        /// writes the text model file to PathName and doesn't check for an open transaction or
        /// transaction group.
        /// </summary>
        public void Save()
        {
            var lines = new List<string> { "# Stand-in Revit model file (format in README.md)" };
            foreach (var entry in ParameterBindings.Entries)
            {
                lines.Add("SharedParameter " + entry.Definition.GUID);
                lines.AddRange(entry.Write().Select(l => "  " + l));
            }
            foreach (var element in Elements)
            {
                lines.Add(element.GetType().Name + " " + element.Id);
                lines.AddRange(element.Write().Select(l => "  " + l));
            }
            File.WriteAllLines(PathName, lines);
        }

        internal static Document Open(string path)
        {
            var document = new Document(path);
            Action<string, string> read = null;
            foreach (var raw in File.ReadAllLines(path))
            {
                var line = raw.TrimEnd();
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                if (!char.IsWhiteSpace(line[0]))
                {
                    var heading = line.Split(' ');
                    if (heading[0] == "SharedParameter")
                    {
                        var entry = new BindingMap.Entry(Guid.Parse(heading[1]));
                        document.ParameterBindings.Entries.Add(entry);
                        read = (k, v) => entry.Read(document, k, v);
                        continue;
                    }
                    var id = new ElementId(long.Parse(heading[1]));
                    var type = typeof(Element).Assembly.GetType("Autodesk.Revit.DB." + heading[0]) ?? typeof(Element).Assembly.GetType("Autodesk.Revit.DB.Electrical." + heading[0]);
                    if (type == null || !typeof(Element).IsAssignableFrom(type)) throw new FormatException("Unknown element kind " + heading[0]);
                    var element = (Element)Activator.CreateInstance(type, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new object[] { document, id }, null);
                    document._elements.Add(id.Value, element);
                    read = element.Read;
                    continue;
                }
                var colon = line.IndexOf(": ", StringComparison.Ordinal);
                var key = (colon < 0 ? line.TrimEnd(':') : line.Substring(0, colon)).Trim();
                read(key, colon < 0 ? "" : line.Substring(colon + 2));
            }
            return document;
        }
    }

    /// <summary>Escapes line breaks and backslashes so that a text value fits on one line of the model file.</summary>
    internal static class ModelFile
    {
        internal static string Escape(string text) => text.Replace("\\", "\\\\").Replace("\r", "").Replace("\n", "\\n");
        internal static string Unescape(string text) => System.Text.RegularExpressions.Regex.Replace(text, @"\\(.)", m => m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value);
    }

    public class BindingMap
    {
        private readonly Document _document;
        internal BindingMap(Document document) { _document = document; }
        internal readonly List<Entry> Entries = new List<Entry>();

        public int Size => Entries.Count;
        public bool Contains(Definition definition) => Entries.Any(e => e.Definition.GUID == (definition as ExternalDefinition)?.GUID);
        internal Entry Find(Guid guid) => Entries.FirstOrDefault(e => e.Definition.GUID == guid);

        public bool Insert(Definition definition, Binding binding, ForgeTypeId groupTypeId)
        {
            if (!(definition is ExternalDefinition external) || !(binding is ElementBinding elementBinding) || Contains(definition)) return false;
            var entry = new Entry(external.GUID) { Definition = external, Binding = elementBinding, Group = groupTypeId };
            _document.Modify(() => Entries.Remove(entry));
            Entries.Add(entry);
            return true;
        }

        /// <summary>One bound shared parameter: its definition, the categories it is bound to, and its group.</summary>
        internal class Entry
        {
            internal Entry(Guid guid)
            {
                Definition = new ExternalDefinition(guid, "", "TEXT");
                Binding = new InstanceBinding(new CategorySet());
            }
            internal ExternalDefinition Definition;
            internal ElementBinding Binding;
            internal ForgeTypeId Group;

            internal void Read(Document document, string key, string value)
            {
                if (key == "name") Definition = new ExternalDefinition(Definition.GUID, value, Definition.DataType);
                else if (key == "type") Definition = new ExternalDefinition(Definition.GUID, Definition.Name, value);
                else if (key == "group") Group = new ForgeTypeId(value);
                else if (key == "categories")
                {
                    foreach (var name in value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                        Binding.Categories.Insert(document.Settings.Categories[(BuiltInCategory)Enum.Parse(typeof(BuiltInCategory), name)]);
                }
                else throw new FormatException($"Shared parameter {Definition.GUID}: unknown line \"{key}: {value}\"");
            }

            internal IEnumerable<string> Write()
            {
                yield return "name: " + Definition.Name;
                yield return "type: " + Definition.DataType;
                yield return "group: " + Group;
                yield return "categories: " + string.Join(" ", Binding.Categories.Items.Select(c => c.BuiltInCategory));
            }
        }
    }

    public abstract class Binding { }

    public abstract class ElementBinding : Binding
    {
        internal ElementBinding(CategorySet categories) { Categories = categories; }
        public CategorySet Categories { get; }
    }

    public class InstanceBinding : ElementBinding
    {
        internal InstanceBinding(CategorySet categories) : base(categories) { }
    }

    public abstract class Definition
    {
        public abstract string Name { get; }
    }

    /// <summary>A parameter definition of a shared parameter file; DataType is the file's data type (TEXT, LENGTH, INTEGER...).</summary>
    public class ExternalDefinition : Definition
    {
        internal ExternalDefinition(Guid guid, string name, string dataType)
        {
            GUID = guid;
            Name = name;
            DataType = dataType;
        }
        public Guid GUID { get; }
        public override string Name { get; }
        internal string DataType { get; }
        internal StorageType StorageType => DataType == "TEXT" ? StorageType.String : DataType == "INTEGER" ? StorageType.Integer : StorageType.Double;
    }

    public class InternalDefinition : Definition
    {
        private readonly GlobalParameter _owner;
        internal InternalDefinition(GlobalParameter owner) { _owner = owner; }
        public override string Name => _owner.Name;

        public void SetGroupTypeId(ForgeTypeId groupTypeId)
        {
            var old = _owner.Group;
            _owner.Document.Modify(() => _owner.Group = old);
            _owner.Group = groupTypeId;
        }
    }

    public class Definitions : IEnumerable
    {
        internal readonly List<Definition> Items = new List<Definition>();
        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }

    public class DefinitionGroup
    {
        internal DefinitionGroup(string name) { Name = name; }
        public string Name { get; }
        public Definitions Definitions { get; } = new Definitions();
    }

    public class DefinitionGroups : IEnumerable
    {
        internal readonly List<DefinitionGroup> Items = new List<DefinitionGroup>();
        public DefinitionGroup this[string name] => Items.FirstOrDefault(g => g.Name == name);
        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }

    /// <summary>A shared parameter file: tab-separated *META, *GROUP and *PARAM heading rows, each followed by
    /// rows of its kind (META, GROUP id name, PARAM guid name datatype datacategory group ...).</summary>
    public class DefinitionFile
    {
        public DefinitionGroups Groups { get; } = new DefinitionGroups();

        internal static DefinitionFile Read(string path)
        {
            var file = new DefinitionFile();
            var groups = new Dictionary<string, DefinitionGroup>();
            foreach (var line in File.ReadAllLines(path))
            {
                var cells = line.Split('\t');
                if (cells[0] == "GROUP" && cells.Length >= 3)
                {
                    groups[cells[1]] = new DefinitionGroup(cells[2]);
                    file.Groups.Items.Add(groups[cells[1]]);
                }
                else if (cells[0] == "PARAM" && cells.Length >= 6 && groups.TryGetValue(cells[5], out var group) && Guid.TryParse(cells[1], out var guid))
                {
                    group.Definitions.Items.Add(new ExternalDefinition(guid, cells[2], cells[3]));
                }
            }
            return file;
        }
    }

    public abstract class ParameterValue { }

    public class StringParameterValue : ParameterValue
    {
        public StringParameterValue(string value) { Value = value; }
        public string Value { get; set; }
    }

    public class GlobalParameter : Element
    {
        private string _value;
        internal GlobalParameter(Document document, ElementId id) : base(document, id) { }
        internal ForgeTypeId Spec;
        internal ForgeTypeId Group;

        public static GlobalParameter Create(Document document, string name, ForgeTypeId specTypeId)
        {
            // Revit also throws ArgumentException when another global parameter of the document
            // already has this name. This stub only checks the "spec:" prefix, so duplicate names
            // are accepted, and FindByName then returns the one with the lowest id.
            if (!specTypeId.TypeId.StartsWith("spec:")) throw new ArgumentException("Not a spec type id: " + specTypeId);
            var parameter = new GlobalParameter(document, document.NextId()) { Name = name, Spec = specTypeId };
            document.AddElement(parameter);
            return parameter;
        }

        /// <summary>
        /// Revit returns the value class that matches the parameter's spec, but this stub always
        /// returns a StringParameterValue. Its Value is null until one is set or read from the
        /// file.
        /// </summary>
        public ParameterValue GetValue() => new StringParameterValue(_value);

        public void SetValue(ParameterValue value)
        {
            var old = _value;
            Document.Modify(() => _value = old);
            // Any ParameterValue other than StringParameterValue throws InvalidCastException here,
            // where Revit takes the value class that matches the spec.
            _value = ((StringParameterValue)value).Value;
        }

        public InternalDefinition GetDefinition() => new InternalDefinition(this);

        internal override void Read(string key, string value)
        {
            if (key == "spec") Spec = new ForgeTypeId(value);
            else if (key == "group") Group = new ForgeTypeId(value);
            else if (key == "value") _value = ModelFile.Unescape(value);
            else base.Read(key, value);
        }

        internal override IEnumerable<string> Write()
        {
            foreach (var line in base.Write()) yield return line;
            yield return "spec: " + Spec;
            if (Group != null) yield return "group: " + Group;
            if (_value != null) yield return "value: " + ModelFile.Escape(_value);
        }
    }

    public static class GlobalParametersManager
    {
        /// <summary>
        /// Revit returns false for a family document, but this stub returns true for every
        /// document.
        /// </summary>
        public static bool AreGlobalParametersAllowed(Document document) => true;

        public static ElementId FindByName(Document document, string name) =>
            document.Elements.OfType<GlobalParameter>().FirstOrDefault(p => p.Name == name)?.Id ?? ElementId.InvalidElementId;
    }
}

namespace Autodesk.Revit.ApplicationServices
{
    using Autodesk.Revit.DB;

    public class Application
    {
        public string SharedParametersFilename { get; set; } = "";
        public Creation.Application Create { get; } = new Creation.Application();

        /// <summary>Null where the file that SharedParametersFilename names doesn't exist.</summary>
        public DefinitionFile OpenSharedParameterFile() => File.Exists(SharedParametersFilename) ? DefinitionFile.Read(SharedParametersFilename) : null;

        public Document OpenDocumentFile(string path) => Document.Open(path);
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    public class Application
    {
        internal Application() { }
        public InstanceBinding NewInstanceBinding(CategorySet categorySet) => new InstanceBinding(categorySet);
    }
}
