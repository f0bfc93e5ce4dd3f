// Stand-in for the Revit API (Autodesk.Revit.UI): the user's part of Revit's own UI. Task dialogs print on
// standard output and read a chosen command link from standard input; picks read element ids or a point from
// standard input, where an empty line or the end of input is Esc. Revit can't be had here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Media;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public enum Result { Cancelled = -1, Succeeded = 0, Failed = 1 }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public class ExternalCommandData
    {
        public ExternalCommandData(UIApplication application) { Application = application; }
        public UIApplication Application { get; }
    }

    public class UIApplication
    {
        public UIApplication(ApplicationServices.Application application) { Application = application; }
        public ApplicationServices.Application Application { get; }
        public UIDocument ActiveUIDocument { get; private set; }

        public UIDocument OpenAndActivateDocument(string path) => ActiveUIDocument = new UIDocument(Application.OpenDocumentFile(path));
    }

    public class UIDocument
    {
        public UIDocument(Document document)
        {
            Document = document;
            Selection = new Selection.Selection { Document = document };
        }

        public Document Document { get; }
        public Selection.Selection Selection { get; }
        /// <summary>
        /// Revit redraws the active view here, but this stub's body is empty.
        /// </summary>
        public void RefreshActiveView() { }
    }

    public enum TaskDialogIcon { TaskDialogIconNone, TaskDialogIconWarning, TaskDialogIconError, TaskDialogIconInformation, TaskDialogIconShield }

    [Flags]
    public enum TaskDialogCommonButtons { None = 0, Ok = 1, Yes = 2, No = 4, Cancel = 8, Retry = 16, Close = 32 }

    public enum TaskDialogCommandLinkId { CommandLink1 = 1001, CommandLink2, CommandLink3, CommandLink4 }

    public enum TaskDialogResult { None = 0, Ok = 1, Cancel = 2, Retry = 4, Yes = 6, No = 7, Close = 8, CommandLink1 = 1001, CommandLink2, CommandLink3, CommandLink4 }

    public class TaskDialog
    {
        private readonly List<(TaskDialogCommandLinkId Id, string Text, string Supporting)> _links = new List<(TaskDialogCommandLinkId, string, string)>();

        public TaskDialog(string title) { Title = title; }
        public string Title { get; }
        public string MainInstruction { get; set; }
        public string MainContent { get; set; }
        /// <summary>
        /// MainIcon and TitleAutoPrefix are only kept. Show neither shows an icon nor prefixes the
        /// title with the add-in's name, as Revit does when TitleAutoPrefix is true.
        /// </summary>
        public TaskDialogIcon MainIcon { get; set; }
        public bool TitleAutoPrefix { get; set; } = true;
        public TaskDialogCommonButtons CommonButtons { get; set; } = TaskDialogCommonButtons.Ok;

        public void AddCommandLink(TaskDialogCommandLinkId id, string mainContent, string supportingText) => _links.Add((id, mainContent, supportingText));

        public static TaskDialogResult Show(string title, string mainInstruction) => new TaskDialog(title) { MainInstruction = mainInstruction }.Show();

        /// <summary>Prints the dialog; with command links, reads the number of the chosen one (an empty line or
        /// the end of input closes the dialog: Cancel). Without them, the first common button answers.</summary>
        public TaskDialogResult Show()
        {
            Console.WriteLine($"[{Title}] {MainInstruction}");
            if (!string.IsNullOrEmpty(MainContent)) Console.WriteLine(MainContent);
            if (_links.Count == 0)
            {
                var button = Enum.GetValues(typeof(TaskDialogCommonButtons)).Cast<TaskDialogCommonButtons>().FirstOrDefault(b => b != 0 && CommonButtons.HasFlag(b));
                return (TaskDialogResult)Enum.Parse(typeof(TaskDialogResult), button == 0 ? "Ok" : button.ToString());
            }
            for (int i = 0; i < _links.Count; i++) Console.WriteLine($"  {i + 1}: {_links[i].Text} {_links[i].Supporting}");
            while (true)
            {
                Console.Write("Choose a command link: ");
                var line = Console.In.ReadLine()?.Trim();
                Console.WriteLine();
                if (string.IsNullOrEmpty(line)) return TaskDialogResult.Cancel;
                if (int.TryParse(line, out var n) && n >= 1 && n <= _links.Count) return (TaskDialogResult)_links[n - 1].Id;
            }
        }
    }

    /// <summary>The ribbon is built, not shown: the tabs, panels and items are only kept.</summary>
    public class UIControlledApplication
    {
        private readonly List<string> _tabs = new List<string>();
        internal readonly List<RibbonPanel> Panels = new List<RibbonPanel>();

        public void CreateRibbonTab(string tabName)
        {
            if (_tabs.Contains(tabName)) throw new ArgumentException("A tab with this name already exists: " + tabName);
            _tabs.Add(tabName);
        }

        /// <summary>
        /// tabName is ignored here. Revit throws when no tab of that name exists, while this stub
        /// adds every panel to one list.
        /// </summary>
        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            var panel = new RibbonPanel(panelName);
            Panels.Add(panel);
            return panel;
        }
    }

    public class RibbonPanel
    {
        internal RibbonPanel(string name) { Name = name; }
        public string Name { get; }
        internal readonly List<RibbonItem> Items = new List<RibbonItem>();

        public RibbonItem AddItem(RibbonItemData itemData)
        {
            RibbonItem item = itemData is PulldownButtonData ? new PulldownButton(itemData) : (RibbonItem)new PushButton(itemData);
            Items.Add(item);
            return item;
        }

        public void AddSeparator() => Items.Add(null);
    }

    public abstract class RibbonItemData
    {
        protected RibbonItemData(string name, string text)
        {
            Name = name;
            Text = text;
        }
        public string Name { get; }
        public string Text { get; set; }
        public string ToolTip { get; set; }
    }

    public abstract class ButtonData : RibbonItemData
    {
        protected ButtonData(string name, string text) : base(name, text) { }
        public ImageSource Image { get; set; }
        public ImageSource LargeImage { get; set; }
    }

    public class PushButtonData : ButtonData
    {
        public PushButtonData(string name, string text, string assemblyName, string className) : base(name, text)
        {
            AssemblyName = assemblyName;
            ClassName = className;
        }
        public string AssemblyName { get; }
        public string ClassName { get; }
    }

    public class PulldownButtonData : ButtonData
    {
        public PulldownButtonData(string name, string text) : base(name, text) { }
    }

    public abstract class RibbonItem
    {
        internal RibbonItem(RibbonItemData data) { Data = data; }
        internal RibbonItemData Data { get; }
    }

    public class PushButton : RibbonItem
    {
        internal PushButton(RibbonItemData data) : base(data) { }
    }

    public class PulldownButton : RibbonItem
    {
        internal PulldownButton(RibbonItemData data) : base(data) { }
        internal readonly List<PushButton> Buttons = new List<PushButton>();

        public PushButton AddPushButton(PushButtonData buttonData)
        {
            var button = new PushButton(buttonData);
            Buttons.Add(button);
            return button;
        }
    }
}

namespace Autodesk.Revit.UI.Events
{
    internal static class Namespace { }
}

namespace Autodesk.Revit.UI.Selection
{
    public enum ObjectType { Nothing, Element, PointOnElement, Edge, Face }

    public interface ISelectionFilter
    {
        bool AllowElement(Element element);
        bool AllowReference(Reference reference, XYZ position);
    }

    public class Selection
    {
        private List<ElementId> _ids = new List<ElementId>();
        internal Document Document;

        public ICollection<ElementId> GetElementIds() => _ids.ToList();
        public void SetElementIds(ICollection<ElementId> elementIds) => _ids = elementIds.ToList();

        /// <summary>Reads "id" or "id x y z" (the picked point on the element, in feet); an element that the
        /// filter refuses can't be picked, and the prompt comes again.</summary>
        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            // objectType is ignored and the filter's AllowReference is never called, so only
            // AllowElement decides, where Revit also asks AllowReference when picking a point,
            // edge or face.
            while (true)
            {
                var words = Read(statusPrompt);
                var element = Pickable(words[0], selectionFilter);
                if (element == null) continue;
                var point = words.Length >= 4 ? XYZ.Parse(string.Join(" ", words.Skip(1).Take(3))) : PointOn(element);
                return new Reference(element, point);
            }
        }

        /// <summary>Reads the picked element ids on one line; Finish is the end of that line.</summary>
        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            // Ids that can't be picked are dropped with a message instead of being asked again,
            // and an empty line throws as Esc does, where in Revit Finish with nothing picked
            // returns an empty list.
            return Read(statusPrompt).Select(w => Pickable(w, selectionFilter)).Where(e => e != null)
                .Select(e => new Reference(e, PointOn(e))).ToList();
        }

        /// <summary>Reads "x y z" in feet.</summary>
        public XYZ PickPoint(string statusPrompt) => XYZ.Parse(string.Join(" ", Read(statusPrompt)));

        private static string[] Read(string prompt)
        {
            Console.Write(prompt + " ");
            var line = Console.In.ReadLine();
            Console.WriteLine();
            if (string.IsNullOrWhiteSpace(line)) throw new Exceptions.OperationCanceledException("The user aborted the pick operation.");
            return line.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private Element Pickable(string id, ISelectionFilter filter)
        {
            var element = long.TryParse(id, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? Document.GetElement(new ElementId(value)) : null;
            if (element != null && (filter == null || filter.AllowElement(element))) return element;
            Console.WriteLine($"Element {id} can't be picked here.");
            return null;
        }

        private static XYZ PointOn(Element element) =>
            element.Location is LocationPoint point ? point.Point
            : element.Location is LocationCurve curve ? (curve.Curve.Start + curve.Curve.End) / 2 : new XYZ();
    }
}
