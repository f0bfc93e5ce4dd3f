// Stand-in for the Revit API (Autodesk.Revit.DB): the types and members that the add-in calls, working on
// the plain text model file that Document reads and writes (see README.md). Revit can't be had here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum BuiltInCategory
    {
        INVALID = -1,
        /// <summary>
        /// These category numbers are this stub's own, running down from -2000001 in the same order
        /// as the names in Categories. Revit's built-in categories have other values, so category
        /// ids here don't match those of a real model.
        /// </summary>
        OST_CableTray = -2000001, OST_CableTrayFitting = -2000002, OST_Conduit = -2000003, OST_ConduitFitting = -2000004,
        OST_ElectricalEquipment = -2000005, OST_ElectricalFixtures = -2000006, OST_LightingFixtures = -2000007,
        OST_LightingDevices = -2000008, OST_CommunicationDevices = -2000009, OST_DataDevices = -2000010,
        OST_FireAlarmDevices = -2000011, OST_NurseCallDevices = -2000012, OST_SecurityDevices = -2000013,
        OST_TelephoneDevices = -2000014, OST_TextNotes = -2000015, OST_ProjectBasePoint = -2000016,
        OST_SharedBasePoint = -2000017, OST_Views = -2000018,
    }

    public enum BuiltInParameter
    {
        INVALID = -1,
        /// <summary>
        /// These members are numbered from 0 upward in declaration order, unlike Revit, where
        /// built-in parameters have negative values.
        /// </summary>
        ASSEMBLY_CODE, ELEM_CATEGORY_PARAM_MT, ELEM_FAMILY_AND_TYPE_PARAM, FAMILY_CONTENT_PART_TYPE,
        RBS_CONDUIT_DIAMETER_PARAM, RBS_CTC_SERVICE_TYPE, RBS_ELEC_CIRCUIT_NAME, RBS_FAMILY_TYPE_PARAM,
        RBS_MEP_SYSTEM_LOCATION_CODE, LEADER_LENGTH_SHEET_EXCEPTIONS, LEADER_LINE_WEIGHT, LEADER_OFFSET_SHEET,
        LEADER_SIZE_BASED_ON_LINE_WEIGHT, LINE_COLOR, LINE_WEIGHT, TEXT_BACKGROUND, TEXT_BOX, TEXT_BOX_VISIBILITY,
        TEXT_DRAW_LEADER, TEXT_DRAW_LEADER_LEADER, TEXT_FONT, TEXT_SIZE,
    }

    public enum StorageType { None, Integer, Double, String, ElementId }

    public class ElementId
    {
        public static readonly ElementId InvalidElementId = new ElementId(-1L);
        public ElementId(long id) { Value = id; }
        public long Value { get; }
        public override bool Equals(object obj) => obj is ElementId other && other.Value == Value;
        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Value.ToString(CultureInfo.InvariantCulture);
        public static bool operator ==(ElementId a, ElementId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ElementId a, ElementId b) => !(a == b);
    }

    public class XYZ
    {
        public static readonly XYZ BasisX = new XYZ(1, 0, 0), BasisZ = new XYZ(0, 0, 1);
        public XYZ() : this(0, 0, 0) { }
        public XYZ(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public static XYZ operator +(XYZ a, XYZ b) => new XYZ(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static XYZ operator -(XYZ a, XYZ b) => new XYZ(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static XYZ operator *(XYZ a, double f) => new XYZ(a.X * f, a.Y * f, a.Z * f);
        public static XYZ operator /(XYZ a, double f) => new XYZ(a.X / f, a.Y / f, a.Z / f);
        public XYZ Subtract(XYZ other) => this - other;
        public double GetLength() => Math.Sqrt(DotProduct(this));
        public XYZ Normalize() => this / GetLength();
        public double DistanceTo(XYZ other) => (this - other).GetLength();
        public double DotProduct(XYZ o) => X * o.X + Y * o.Y + Z * o.Z;
        public XYZ CrossProduct(XYZ o) => new XYZ(Y * o.Z - Z * o.Y, Z * o.X - X * o.Z, X * o.Y - Y * o.X);
        public bool IsAlmostEqualTo(XYZ other) => DistanceTo(other) < 1e-9;

        /// <summary>Angle in [0, 2π) from this vector to <paramref name="right"/>, both projected on the plane of
        /// <paramref name="normal"/>, counterclockwise around the normal.</summary>
        public double AngleOnPlaneTo(XYZ right, XYZ normal)
        {
            var n = normal.Normalize();
            XYZ a = this - n * DotProduct(n), b = right - n * right.DotProduct(n);
            var angle = Math.Atan2(n.DotProduct(a.CrossProduct(b)), a.DotProduct(b));
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }

        /// <summary>
        /// Coordinates are written space-separated in round-trip form so that Parse can read them
        /// back. Revit's XYZ.ToString gives a parenthesized, comma-separated form instead.
        /// </summary>
        public override string ToString() => string.Join(" ", new[] { X, Y, Z }.Select(v => v.ToString("R", CultureInfo.InvariantCulture)));
        internal static XYZ Parse(string text)
        {
            var v = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            return new XYZ(v[0], v[1], v[2]);
        }
    }

    public class Transform
    {
        internal Transform(XYZ origin) { Origin = origin; }
        public XYZ Origin { get; }
    }

    public abstract class Location { }

    public class LocationPoint : Location
    {
        internal LocationPoint(XYZ point) { Point = point; }
        public XYZ Point { get; }
    }

    public class LocationCurve : Location
    {
        internal LocationCurve(Curve curve) { Curve = curve; }
        public Curve Curve { get; }
    }

    public abstract class Curve
    {
        internal XYZ Start, End;
    }

    public class Line : Curve
    {
        internal Line(XYZ start, XYZ end) { Start = start; End = end; }
        public XYZ Direction => (End - Start).Normalize();
    }

    public class Category
    {
        internal Category(BuiltInCategory builtInCategory, string name)
        {
            BuiltInCategory = builtInCategory;
            Id = new ElementId((long)builtInCategory);
            Name = name;
        }
        internal BuiltInCategory BuiltInCategory { get; }
        public ElementId Id { get; }
        public string Name { get; }
        public static Category GetCategory(Document document, BuiltInCategory builtInCategory) => document.Settings.Categories[builtInCategory];
    }

    public class Categories
    {
        private static readonly string[] s_names =
        {
            "Cable Trays", "Cable Tray Fittings", "Conduits", "Conduit Fittings", "Electrical Equipment", "Electrical Fixtures",
            "Lighting Fixtures", "Lighting Devices", "Communication Devices", "Data Devices", "Fire Alarm Devices",
            "Nurse Call Devices", "Security Devices", "Telephone Devices", "Text Notes", "Project Base Point", "Survey Point",
            "Views",
        };
        private readonly Dictionary<BuiltInCategory, Category> _categories = new Dictionary<BuiltInCategory, Category>();
        internal Categories()
        {
            for (int i = 0; i < s_names.Length; i++)
            {
                var builtInCategory = (BuiltInCategory)(-2000001 - i);
                _categories[builtInCategory] = new Category(builtInCategory, s_names[i]);
            }
        }
        public Category this[BuiltInCategory builtInCategory] => _categories.TryGetValue(builtInCategory, out var c) ? c : null;
    }

    public class Settings
    {
        internal Settings() { }
        public Categories Categories { get; } = new Categories();
    }

    public class CategorySet : IEnumerable
    {
        internal readonly List<Category> Items = new List<Category>();
        public bool Insert(Category category)
        {
            if (category == null || Contains(category)) return false;
            Items.Add(category);
            return true;
        }
        public bool Contains(Category category) => Items.Any(c => c.Id == category?.Id);
        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }

    public class ElementSet : IEnumerable
    {
        /// <summary>
        /// This ElementSet always enumerates nothing and offers no way to add elements, unlike
        /// Revit's, which holds the elements inserted into it. A command's elements argument is
        /// therefore always empty here.
        /// </summary>
        public IEnumerator GetEnumerator() => Enumerable.Empty<Element>().GetEnumerator();
    }

    public class ParameterSet : IEnumerable
    {
        private readonly List<Parameter> _items;
        internal ParameterSet(IEnumerable<Parameter> items) { _items = items.ToList(); }
        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }

    /// <summary>A parameter of one element: read and written through the element's stored values, or derived
    /// from the element itself (category, family and type, conduit diameter).</summary>
    public class Parameter
    {
        private readonly Element _element;
        private readonly Func<object> _get;
        private readonly Action<object> _set;
        private readonly Func<string> _valueString;

        internal Parameter(Element element, StorageType storageType, Guid guid, Func<object> get, Action<object> set, Func<string> valueString = null)
        {
            _element = element;
            StorageType = storageType;
            GUID = guid;
            _get = get;
            _set = set;
            _valueString = valueString;
        }

        internal static Parameter Stored(Element element, string key, StorageType storageType, Guid guid) =>
            new Parameter(element, storageType, guid, () => element.Values.TryGetValue(key, out var v) ? v : null, v => element.Values[key] = v);

        public StorageType StorageType { get; }
        public Guid GUID { get; }
        public bool IsShared => GUID != Guid.Empty;
        public bool HasValue => _get() != null;
        public string AsString() => _get() as string;
        public double AsDouble() => _get() is double d ? d : 0.0;
        public int AsInteger() => _get() is int i ? i : 0;

        public string AsValueString()
        {
            if (_valueString != null) return _valueString();
            var value = _get();
            // As in Revit, a text that is unset or empty has no value string.
            if (StorageType == StorageType.String) return string.IsNullOrEmpty((string)value) ? null : (string)value;
            return value is double d ? d.ToString(CultureInfo.CurrentCulture) : value?.ToString();
        }

        public bool Set(string value) => SetValue(StorageType.String, value);
        public bool Set(double value) => SetValue(StorageType.Double, value);
        public bool Set(int value) => SetValue(StorageType.Integer, value);

        private bool SetValue(StorageType storageType, object value)
        {
            if (_set == null || storageType != StorageType) return false;
            var old = _get();
            _element.Document.Modify(() => _set(old));
            _set(value);
            return true;
        }
    }

    public class Element
    {
        /// <summary>Stored parameter values: built-in ones by their name, shared ones by GUID.</summary>
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        internal Element(Document document, ElementId id)
        {
            Document = document;
            Id = id;
        }

        public Document Document { get; }
        public ElementId Id { get; }
        public Category Category { get; internal set; }
        private string _name = "";
        public virtual string Name { get => _name; internal set => _name = value; }
        public virtual Location Location => null;
        internal virtual bool IsElementType => false;

        /// <summary>Built-in parameters that the element always has, even without a stored value.</summary>
        internal virtual IEnumerable<(BuiltInParameter, StorageType)> OwnParameters() => Enumerable.Empty<(BuiltInParameter, StorageType)>();

        internal virtual Parameter DerivedParameter(BuiltInParameter parameter) =>
            parameter == BuiltInParameter.ELEM_CATEGORY_PARAM_MT && Category != null
                ? new Parameter(this, StorageType.ElementId, Guid.Empty, () => Category.Id, null, () => Category.Name)
                : null;

        public Parameter get_Parameter(BuiltInParameter parameter)
        {
            var derived = DerivedParameter(parameter);
            if (derived != null) return derived;
            var key = parameter.ToString();
            foreach (var (own, storageType) in OwnParameters())
            {
                if (own == parameter) return Parameter.Stored(this, key, storageType, Guid.Empty);
            }
            return Values.TryGetValue(key, out var value) ? Parameter.Stored(this, key, StorageTypeOf(value), Guid.Empty) : null;
        }

        /// <summary>A shared parameter is there only where the document binds its definition to this element's category.</summary>
        public Parameter get_Parameter(Guid guid)
        {
            var binding = Document?.ParameterBindings.Find(guid);
            if (binding == null || Category == null || !binding.Binding.Categories.Contains(Category)) return null;
            return Parameter.Stored(this, guid.ToString(), binding.Definition.StorageType, guid);
        }

        public ParameterSet Parameters
        {
            get
            {
                var builtIn = Enum.GetValues(typeof(BuiltInParameter)).Cast<BuiltInParameter>().Select(get_Parameter);
                var shared = Document.ParameterBindings.Entries.Select(e => get_Parameter(e.Definition.GUID));
                return new ParameterSet(builtIn.Concat(shared).Where(p => p != null));
            }
        }

        internal static StorageType StorageTypeOf(object value) =>
            value is string ? StorageType.String : value is double ? StorageType.Double : value is int ? StorageType.Integer : StorageType.None;

        /// <summary>Reads one "key: value" line of this element's block in the model file.</summary>
        internal virtual void Read(string key, string value)
        {
            var words = key.Split(' ');
            if (key == "name") Name = value;
            else if (key == "category") Category = Document.Settings.Categories[(BuiltInCategory)Enum.Parse(typeof(BuiltInCategory), value)];
            else if (words.Length == 2 && words[0] == "text") Values[ValueKey(words[1])] = ModelFile.Unescape(value);
            else if (words.Length == 2 && words[0] == "number") Values[ValueKey(words[1])] = double.Parse(value, CultureInfo.InvariantCulture);
            else if (words.Length == 2 && words[0] == "integer") Values[ValueKey(words[1])] = int.Parse(value, CultureInfo.InvariantCulture);
            else throw new FormatException($"Element {Id}: unknown line \"{key}: {value}\"");
        }

        private static string ValueKey(string key) => Guid.TryParse(key, out var guid) ? guid.ToString() : key;

        /// <summary>Writes this element's block lines, without its heading.</summary>
        internal virtual IEnumerable<string> Write()
        {
            if (_name != "") yield return "name: " + _name;
            foreach (var pair in Values.OrderBy(p => p.Key, StringComparer.Ordinal))
            {
                if (pair.Value is string s) yield return $"text {pair.Key}: {ModelFile.Escape(s)}";
                else if (pair.Value is double d) yield return $"number {pair.Key}: {d.ToString("R", CultureInfo.InvariantCulture)}";
                else yield return $"integer {pair.Key}: {pair.Value}";
            }
        }
    }

    public class ElementType : Element
    {
        internal ElementType(Document document, ElementId id) : base(document, id) { }
        internal override bool IsElementType => true;

        public virtual ElementType Duplicate(string name)
        {
            // Duplicate here accepts a name that another type already uses, unlike Revit, which
            // throws an argument exception for a name already in use.
            var copy = (ElementType)Activator.CreateInstance(GetType(), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null,
                new object[] { Document, Document.NextId() }, null);
            copy.Name = name;
            copy.Category = Category;
            foreach (var pair in Values) copy.Values[pair.Key] = pair.Value;
            Document.AddElement(copy);
            return copy;
        }
    }

    public class View : Element
    {
        /// <summary>Ids of the model elements that this view shows; elements owned by the view show too.</summary>
        internal readonly HashSet<long> Shows = new HashSet<long>();
        internal View(Document document, ElementId id) : base(document, id) { Category = document.Settings.Categories[BuiltInCategory.OST_Views]; }

        internal override void Read(string key, string value)
        {
            if (key == "shows") Shows.UnionWith(value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(long.Parse));
            else base.Read(key, value);
        }

        internal override IEnumerable<string> Write() => base.Write().Append("shows: " + string.Join(" ", Shows.OrderBy(i => i)));
    }

    public class BasePoint : Element
    {
        internal BasePoint(Document document, ElementId id) : base(document, id) { }
        public bool IsShared => Category?.BuiltInCategory == BuiltInCategory.OST_SharedBasePoint;
        public XYZ Position { get; private set; } = new XYZ();

        internal override void Read(string key, string value)
        {
            if (key == "point") Position = XYZ.Parse(value);
            else base.Read(key, value);
        }

        internal override IEnumerable<string> Write() => base.Write().Prepend("category: " + Category.BuiltInCategory).Append("point: " + Position);
    }

    public class Transaction : IDisposable
    {
        private readonly Document _document;
        private int _mark;
        private TransactionStatus Status { get; set; } = TransactionStatus.Uninitialized;
        public Transaction(Document document) { _document = document; }

        public TransactionStatus Start(string name)
        {
            if (_document.OpenTransaction != null) throw new InvalidOperationException("Another transaction is already open in the document.");
            _document.OpenTransaction = this;
            _mark = _document.UndoMark;
            return Status = TransactionStatus.Started;
        }

        public TransactionStatus Commit()
        {
            if (Status != TransactionStatus.Started) throw new InvalidOperationException("The transaction has not been started.");
            _document.OpenTransaction = null;
            _document.Committed();
            return Status = TransactionStatus.Committed;
        }

        public TransactionStatus RollBack()
        {
            if (Status != TransactionStatus.Started) throw new InvalidOperationException("The transaction has not been started.");
            _document.OpenTransaction = null;
            _document.UndoTo(_mark);
            return Status = TransactionStatus.RolledBack;
        }

        public void Dispose()
        {
            if (Status == TransactionStatus.Started) RollBack();
        }
    }

    public class TransactionGroup : IDisposable
    {
        private readonly Document _document;
        private int _mark;
        private TransactionStatus _status = TransactionStatus.Uninitialized;
        public TransactionGroup(Document document) { _document = document; }

        public TransactionStatus Start(string name)
        {
            if (_document.OpenTransaction != null) throw new InvalidOperationException("A transaction group can't start inside a transaction.");
            _document.OpenGroups++;
            _mark = _document.UndoMark;
            return _status = TransactionStatus.Started;
        }

        public TransactionStatus Assimilate() => End(TransactionStatus.Committed);
        private TransactionStatus RollBack() => End(TransactionStatus.RolledBack);

        private TransactionStatus End(TransactionStatus status)
        {
            if (_status != TransactionStatus.Started) throw new InvalidOperationException("The transaction group has not been started.");
            _document.OpenGroups--;
            if (status == TransactionStatus.RolledBack) _document.UndoTo(_mark);
            else _document.Committed();
            return _status = status;
        }

        public void Dispose()
        {
            if (_status == TransactionStatus.Started) RollBack();
        }
    }

    public enum TransactionStatus { Uninitialized, Started, RolledBack, Committed }

    public class FilteredElementCollector : IEnumerable<Element>
    {
        private IEnumerable<Element> _elements;

        /// <summary>
        /// A collector made with this constructor can be enumerated with no filter applied and
        /// gives every element of the document. Revit throws when a collector with no filter is
        /// iterated or its elements are read.
        /// </summary>
        public FilteredElementCollector(Document document) { _elements = document.Elements; }

        public FilteredElementCollector(Document document, ElementId viewId)
        {
            var view = (View)document.GetElement(viewId);
            // Elements in a view come only from the view's stored "shows" ids plus the text notes
            // the view owns. Revit instead returns the elements the view actually displays.
            _elements = document.Elements.Where(e => view.Shows.Contains(e.Id.Value) || (e as TextNote)?.OwnerViewId == viewId);
        }

        public FilteredElementCollector OfCategory(BuiltInCategory category) => Where(e => e.Category?.BuiltInCategory == category);
        public FilteredElementCollector OfClass(Type type) => Where(type.IsInstanceOfType);
        public FilteredElementCollector WhereElementIsNotElementType() => Where(e => !e.IsElementType);
        public IList<Element> ToElements() => _elements.ToList();
        public Element FirstElement() => _elements.FirstOrDefault();
        public IEnumerator<Element> GetEnumerator() => _elements.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private FilteredElementCollector Where(Func<Element, bool> predicate)
        {
            var elements = _elements;
            _elements = elements.Where(predicate);
            return this;
        }
    }

    public class Reference
    {
        internal Reference(Element element, XYZ globalPoint)
        {
            ElementId = element.Id;
            GlobalPoint = globalPoint;
        }
        public ElementId ElementId { get; }
        public XYZ GlobalPoint { get; }
    }

    public class ForgeTypeId
    {
        public ForgeTypeId(string typeId) { TypeId = typeId; }
        public string TypeId { get; }
        public override bool Equals(object obj) => obj is ForgeTypeId other && other.TypeId == TypeId;
        public override int GetHashCode() => TypeId.GetHashCode();
        public override string ToString() => TypeId;
    }

    public static class UnitTypeId
    {
        public static ForgeTypeId Millimeters { get; } = new ForgeTypeId("unit:millimeters");
        public static ForgeTypeId Meters { get; } = new ForgeTypeId("unit:meters");
    }

    public static class SpecTypeId
    {
        public static class String
        {
            public static ForgeTypeId Text { get; } = new ForgeTypeId("spec:string.text");
        }
    }

    public static class GroupTypeId
    {
        public static ForgeTypeId SegmentsFittings { get; } = new ForgeTypeId("group:segmentsFittings");
        public static ForgeTypeId IdentityData { get; } = new ForgeTypeId("group:identityData");
    }

    /// <summary>Internal units are feet.</summary>
    public static class UnitUtils
    {
        private static double FeetPer(ForgeTypeId unit)
        {
            if (unit.Equals(UnitTypeId.Millimeters)) return 1 / 304.8;
            if (unit.Equals(UnitTypeId.Meters)) return 1 / 0.3048;
            // Only millimeters and meters convert here and any other unit throws, whereas Revit
            // converts every unit it defines. For example, ConvertToInternalUnits(304.8,
            // Millimeters) gives 1 foot.
            throw new ArgumentException("Unknown unit " + unit);
        }

        public static double ConvertFromInternalUnits(double value, ForgeTypeId unit) => value / FeetPer(unit);
        public static double ConvertToInternalUnits(double value, ForgeTypeId unit) => value * FeetPer(unit);
    }
}

namespace Autodesk.Revit.DB.Plumbing
{
    internal static class Namespace { }
}

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode { Manual, ReadOnly }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode) { Mode = mode; }
        public TransactionMode Mode { get; }
    }
}

namespace Autodesk.Revit.Exceptions
{
    /// <summary>Thrown when the user presses Esc during a pick.</summary>
    public class OperationCanceledException : Exception
    {
        public OperationCanceledException(string message) : base(message) { }
    }
}
