// Stand-in for the Revit API: the model elements that the add-in reads and writes (cable trays, conduits,
// family instances with connectors, text note types and text notes). Revit can't be had here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Connector
    {
        internal Connector(Element owner, int id, XYZ origin)
        {
            Owner = owner;
            Id = id;
            Origin = origin;
        }

        public Element Owner { get; }
        public int Id { get; }
        public XYZ Origin { get; }

        /// <summary>The connectors of other elements at this connector's point.</summary>
        public ConnectorSet AllRefs => new ConnectorSet(Owner.Document.Elements.Where(e => e != Owner)
            .SelectMany(ConnectorsOf).Where(c => c.Origin.IsAlmostEqualTo(Origin)));

        /// <summary>
        /// AllRefs gathers connectors from this and counts every one of another element that lies
        /// at the same point, whether joined or not, where Revit lists only the connectors actually
        /// connected to this one.
        /// </summary>
        private static IEnumerable<Connector> ConnectorsOf(Element element) =>
            ((element as MEPCurve)?.ConnectorManager ?? (element as FamilyInstance)?.MEPModel?.ConnectorManager)?.Connectors.Items
            ?? Enumerable.Empty<Connector>();
    }

    public class ConnectorSet : IEnumerable
    {
        internal readonly List<Connector> Items;
        internal ConnectorSet(IEnumerable<Connector> connectors) { Items = connectors.ToList(); }
        public bool IsEmpty => Items.Count == 0;
        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }

    public class ConnectorManager
    {
        internal ConnectorManager(IEnumerable<Connector> connectors) { Connectors = new ConnectorSet(connectors); }
        public ConnectorSet Connectors { get; }
        public Connector Lookup(int index) => Connectors.Items.FirstOrDefault(c => c.Id == index);
    }

    public class MEPModel
    {
        internal MEPModel(ConnectorManager connectorManager) { ConnectorManager = connectorManager; }
        public ConnectorManager ConnectorManager { get; }
    }

    /// <summary>A family and its type, as an instance names them ("Family: Type").</summary>
    public class Family : Element
    {
        /// <summary>
        /// Families and family symbols made here carry InvalidElementId and are never added to the
        /// document, so GetElement can't find them, unlike Revit's families and types, which are
        /// elements with their own ids.
        /// </summary>
        internal Family(Document document, string name) : base(document, ElementId.InvalidElementId) { Name = name; }
    }

    public class FamilySymbol : ElementType
    {
        internal FamilySymbol(Document document, Family family, string name) : base(document, ElementId.InvalidElementId)
        {
            Family = family;
            Name = name;
        }
        public Family Family { get; }
        internal string FamilyAndType => Family.Name + ": " + Name;
    }

    /// <summary>Shared by trays and conduits: the family and type names, and the two ends, which are connectors 0 and 1.</summary>
    public abstract class MEPCurve : Element
    {
        internal MEPCurve(Document document, ElementId id, BuiltInCategory category) : base(document, id)
        {
            Category = document.Settings.Categories[category];
        }

        internal string FamilyName = "", TypeName = "";
        internal XYZ Start = new XYZ(), End = new XYZ();
        public override string Name => TypeName;
        public override Location Location => new LocationCurve(new Line(Start, End));
        public ConnectorManager ConnectorManager => new ConnectorManager(new[] { new Connector(this, 0, Start), new Connector(this, 1, End) });

        internal override IEnumerable<(BuiltInParameter, StorageType)> OwnParameters() =>
            new[] { (BuiltInParameter.RBS_CTC_SERVICE_TYPE, StorageType.String) };

        internal override Parameter DerivedParameter(BuiltInParameter parameter) =>
            parameter == BuiltInParameter.RBS_FAMILY_TYPE_PARAM || parameter == BuiltInParameter.ELEM_FAMILY_AND_TYPE_PARAM
                ? new Parameter(this, StorageType.ElementId, Guid.Empty, () => FamilyName + ": " + TypeName, null, () => FamilyName + ": " + TypeName)
                : base.DerivedParameter(parameter);

        internal static double Number(string value) => double.Parse(value, CultureInfo.InvariantCulture);
        internal static string Text(double value) => value.ToString("R", CultureInfo.InvariantCulture);

        internal override void Read(string key, string value)
        {
            if (key == "family") FamilyName = value;
            else if (key == "type") TypeName = value;
            else if (key == "start") Start = XYZ.Parse(value);
            else if (key == "end") End = XYZ.Parse(value);
            else base.Read(key, value);
        }

        internal override IEnumerable<string> Write() =>
            new[] { "family: " + FamilyName, "type: " + TypeName, "start: " + Start, "end: " + End }.Concat(base.Write());
    }

    public class FamilyInstance : Element
    {
        private readonly List<XYZ> _connectors = new List<XYZ>();
        private XYZ _point = new XYZ();
        private int? _partType;

        internal FamilyInstance(Document document, ElementId id) : base(document, id)
        {
            Symbol = new FamilySymbol(document, new Family(document, ""), "");
        }

        public FamilySymbol Symbol { get; private set; }
        public override string Name => Symbol.Name;
        public override Location Location => new LocationPoint(_point);
        public Transform GetTransform() => new Transform(_point);

        /// <summary>Connectors are numbered from 1 in the order that the model file lists them.</summary>
        public MEPModel MEPModel => new MEPModel(new ConnectorManager(_connectors.Select((p, i) => new Connector(this, i + 1, p))));

        internal override Parameter DerivedParameter(BuiltInParameter parameter) =>
            parameter == BuiltInParameter.ELEM_FAMILY_AND_TYPE_PARAM
                ? new Parameter(this, StorageType.ElementId, Guid.Empty, () => Symbol.FamilyAndType, null, () => Symbol.FamilyAndType)
                : base.DerivedParameter(parameter);

        internal override void Read(string key, string value)
        {
            if (key == "family") Symbol = new FamilySymbol(Document, new Family(Document, value), Symbol.Name);
            else if (key == "type") Symbol = new FamilySymbol(Document, Symbol.Family, value);
            else if (key == "point") _point = XYZ.Parse(value);
            else if (key == "connector") _connectors.Add(XYZ.Parse(value));
            else if (key == "parttype") _partType = int.Parse(value);
            else base.Read(key, value);
            if (_partType.HasValue) Symbol.Family.Values[nameof(BuiltInParameter.FAMILY_CONTENT_PART_TYPE)] = _partType.Value;
        }

        internal override IEnumerable<string> Write()
        {
            yield return "category: " + Category.BuiltInCategory;
            yield return "family: " + Symbol.Family.Name;
            yield return "type: " + Symbol.Name;
            if (_partType.HasValue) yield return "parttype: " + _partType;
            yield return "point: " + _point;
            foreach (var connector in _connectors) yield return "connector: " + connector;
            foreach (var line in base.Write()) yield return line;
        }
    }

    public enum LeaderAtachement { TopLine, Midpoint, BottomLine }
    public enum HorizontalTextAlignment { Left, Center, Right }
    public enum VerticalTextAlignment { Top, Middle, Bottom }
    public enum TextNoteLeaderTypes { TNLT_STRAIGHT_L, TNLT_STRAIGHT_R, TNLT_ARC_L, TNLT_ARC_R }

    public class TextNoteType : ElementType
    {
        internal TextNoteType(Document document, ElementId id) : base(document, id) { }

        internal override IEnumerable<(BuiltInParameter, StorageType)> OwnParameters() => new[]
        {
            (BuiltInParameter.TEXT_FONT, StorageType.String), (BuiltInParameter.TEXT_SIZE, StorageType.Double),
            (BuiltInParameter.LEADER_OFFSET_SHEET, StorageType.Double), (BuiltInParameter.LEADER_LENGTH_SHEET_EXCEPTIONS, StorageType.Double),
            (BuiltInParameter.LEADER_LINE_WEIGHT, StorageType.Integer), (BuiltInParameter.LEADER_SIZE_BASED_ON_LINE_WEIGHT, StorageType.Integer),
            (BuiltInParameter.LINE_COLOR, StorageType.Integer), (BuiltInParameter.LINE_WEIGHT, StorageType.Integer),
            (BuiltInParameter.TEXT_DRAW_LEADER, StorageType.Integer), (BuiltInParameter.TEXT_DRAW_LEADER_LEADER, StorageType.Integer),
            (BuiltInParameter.TEXT_BOX, StorageType.Integer), (BuiltInParameter.TEXT_BOX_VISIBILITY, StorageType.Integer),
            (BuiltInParameter.TEXT_BACKGROUND, StorageType.Integer),
        };
    }

    public class Leader
    {
        private readonly Document _document;
        private XYZ _end;
        internal Leader(Document document, XYZ end)
        {
            _document = document;
            _end = end;
        }

        public XYZ End
        {
            get => _end;
            set
            {
                var old = _end;
                _document.Modify(() => _end = old);
                _end = value;
            }
        }
    }

    public class TextNote : Element
    {
        private readonly List<Leader> _leaders = new List<Leader>();
        private HorizontalTextAlignment _horizontal;
        private VerticalTextAlignment _vertical = VerticalTextAlignment.Top;
        private LeaderAtachement _leaderLeft, _leaderRight;

        internal TextNote(Document document, ElementId id) : base(document, id)
        {
            Category = document.Settings.Categories[BuiltInCategory.OST_TextNotes];
        }

        internal ElementId OwnerViewId { get; private set; }
        internal ElementId TypeId { get; private set; }
        public XYZ Coord { get; private set; }
        public string Text { get; private set; }
        internal IEnumerable<Leader> Leaders => _leaders;

        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, ElementId typeId)
        {
            // Revit also throws when viewId isn't a view that can hold text notes. This stub
            // checks only the type id, so any view id, even one that names no element, is kept as
            // the owner view.
            if (!(document.GetElement(typeId) is TextNoteType)) throw new ArgumentException("Not a text note type: " + typeId);
            var note = new TextNote(document, document.NextId()) { OwnerViewId = viewId, Coord = position, Text = text, TypeId = typeId };
            document.AddElement(note);
            return note;
        }

        private T Change<T>(T old, T value, Action<T> set)
        {
            Document.Modify(() => set(old));
            return value;
        }

        public HorizontalTextAlignment HorizontalAlignment { get => _horizontal; set => _horizontal = Change(_horizontal, value, v => _horizontal = v); }
        public VerticalTextAlignment VerticalAlignment { get => _vertical; set => _vertical = Change(_vertical, value, v => _vertical = v); }
        public LeaderAtachement LeaderLeftAttachment { get => _leaderLeft; set => _leaderLeft = Change(_leaderLeft, value, v => _leaderLeft = v); }
        public LeaderAtachement LeaderRightAttachment { get => _leaderRight; set => _leaderRight = Change(_leaderRight, value, v => _leaderRight = v); }

        /// <summary>A new leader starts at the note's position, until its End is set.</summary>
        public Leader AddLeader(TextNoteLeaderTypes leaderType)
        {
            // leaderType is ignored, so every leader is the same kind, where Revit makes a
            // straight or arc leader on the left or right as the type says.
            var leader = new Leader(Document, Coord);
            Document.Modify(() => _leaders.Remove(leader));
            _leaders.Add(leader);
            return leader;
        }

        internal override void Read(string key, string value)
        {
            if (key == "view") OwnerViewId = new ElementId(long.Parse(value));
            else if (key == "typeid") TypeId = new ElementId(long.Parse(value));
            else if (key == "point") Coord = XYZ.Parse(value);
            else if (key == "text") Text = ModelFile.Unescape(value);
            else if (key == "horizontal") _horizontal = (HorizontalTextAlignment)Enum.Parse(typeof(HorizontalTextAlignment), value);
            else if (key == "vertical") _vertical = (VerticalTextAlignment)Enum.Parse(typeof(VerticalTextAlignment), value);
            else if (key == "leaderleft") _leaderLeft = (LeaderAtachement)Enum.Parse(typeof(LeaderAtachement), value);
            else if (key == "leaderright") _leaderRight = (LeaderAtachement)Enum.Parse(typeof(LeaderAtachement), value);
            else if (key == "leader") _leaders.Add(new Leader(Document, XYZ.Parse(value)));
            else base.Read(key, value);
        }

        internal override IEnumerable<string> Write() => new[]
        {
            "view: " + OwnerViewId, "typeid: " + TypeId, "point: " + Coord, "text: " + ModelFile.Escape(Text),
            "horizontal: " + _horizontal, "vertical: " + _vertical, "leaderleft: " + _leaderLeft, "leaderright: " + _leaderRight,
        }.Concat(_leaders.Select(l => "leader: " + l.End)).Concat(base.Write());
    }
}

namespace Autodesk.Revit.DB.Electrical
{
    public class CableTray : MEPCurve
    {
        internal CableTray(Document document, ElementId id) : base(document, id, BuiltInCategory.OST_CableTray) { }
        public double Width { get; private set; }
        public double Height { get; private set; }

        internal override void Read(string key, string value)
        {
            if (key == "width") Width = Number(value);
            else if (key == "height") Height = Number(value);
            else base.Read(key, value);
        }

        internal override IEnumerable<string> Write() => base.Write().Prepend("height: " + Text(Height)).Prepend("width: " + Text(Width));
    }

    public class Conduit : MEPCurve
    {
        private double _diameter;
        internal Conduit(Document document, ElementId id) : base(document, id, BuiltInCategory.OST_Conduit) { }
        public double Diameter => _diameter;

        internal override Parameter DerivedParameter(BuiltInParameter parameter) =>
            parameter == BuiltInParameter.RBS_CONDUIT_DIAMETER_PARAM
                ? new Parameter(this, StorageType.Double, Guid.Empty, () => _diameter, v => _diameter = (double)v)
                : base.DerivedParameter(parameter);

        internal override void Read(string key, string value)
        {
            if (key == "diameter") _diameter = Number(value);
            else base.Read(key, value);
        }

        internal override IEnumerable<string> Write() => base.Write().Prepend("diameter: " + Text(_diameter));
    }
}
