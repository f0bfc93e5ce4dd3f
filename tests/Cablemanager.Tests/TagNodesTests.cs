/*
 * Runs the TagNodes command on a small text model and checks the text notes it saves. Building is
 * shared by the tray, conduit and fitting categories. Tray 10 and fitting 12 carry b1, conduit 11
 * has no value, and equipment 13 is of another category that the command must refuse. Picks are
 * fed as scripted input lines, and results are read back both through Revit.Open and from the
 * saved model text.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

namespace Cablemanager.Tests
{
    public class TagNodesTests
    {
        private const string Model = @"SharedParameter 449baf7c-0eed-4b21-b2d0-823150209828
  name: Building
  type: TEXT
  categories: OST_CableTray OST_Conduit OST_CableTrayFitting
View 1
  shows: 10 11 12 13
TextNoteType 2
  name: 2.5mm Arial
CableTray 10
  family: Tray
  type: Ladder
  start: 0 0 0
  end: 10 0 0
  text 449baf7c-0eed-4b21-b2d0-823150209828: b1
Conduit 11
  family: Conduit
  type: Rigid
  start: 20 0 0
  end: 20 0 10
FamilyInstance 12
  category: OST_CableTrayFitting
  family: Elbow
  type: Standard
  point: 30 0 0
  connector: 29 0 0
  connector: 30 1 0
  text 449baf7c-0eed-4b21-b2d0-823150209828: b1
FamilyInstance 13
  category: OST_ElectricalEquipment
  point: 40 0 0
";

        [Fact]
        public void PlaceNodeIdPutsATextNoteWithLeaderAtEachPickedElement()
        {
            var model = Revit.Model(Model);
            // Yes to the building, then element and text point three times, then Esc.
            var (result, _) = Revit.Run(model, "TagNodes", "1\n10 9 0 0\n12 0 0\n11 20 0 9\n20 5 10\n12\n25 0 0\n\n");

            Assert.Equal(Result.Succeeded, result);
            var document = Revit.Open(model);
            // The last TextNoteType is taken to be the one the command adds. It must be named
            // Cablemanager with an Arial font, and all three saved notes reference its id.
            var type = new FilteredElementCollector(document).OfClass(typeof(TextNoteType)).Last();
            Assert.Equal(("Cablemanager", "Arial"), (type.Name, type.get_Parameter(BuiltInParameter.TEXT_FONT).AsString()));
            var notes = new FilteredElementCollector(document).OfClass(typeof(TextNote)).Cast<TextNote>()
                .Select(n => (n.Text, n.Coord.ToString(), n.HorizontalAlignment, n.VerticalAlignment, n.LeaderRightAttachment)).ToArray();
            // A missing Building value shows as "?" while b1 is uppercased. Conduit 11's note
            // lists two lines, ending -0 and -1, and the fitting's note has no suffix.
            Assert.Equal(new[]
            {
                ("B1_TRAY: LADDER_10-1", "12 0 0", HorizontalTextAlignment.Left, VerticalTextAlignment.Bottom, LeaderAtachement.Midpoint),
                ("?_CONDUIT: RIGID_11-0\n?_CONDUIT: RIGID_11-1", "20 5 10", HorizontalTextAlignment.Right, VerticalTextAlignment.Bottom, LeaderAtachement.Midpoint),
                ("B1_ELBOW: STANDARD_12", "25 0 0", HorizontalTextAlignment.Center, VerticalTextAlignment.Bottom, LeaderAtachement.Midpoint),
            }, notes);
            var saved = System.IO.File.ReadAllText(model);
            // Leaders end at tray end 10 0 0, conduit end 20 0 10 and the fitting's point 30 0 0,
            // not at the points that were picked.
            Assert.Equal(new[] { "10 0 0", "20 0 10", "30 0 0" }, saved.Split('\n').Where(l => l.StartsWith("  leader: ")).Select(l => l.Substring(10)));
            Assert.Equal(3, saved.Split('\n').Count(l => l == "  typeid: " + type.Id));
        }

        [Fact]
        public void PlaceNodeIdRefusesElementsOfOtherCategories()
        {
            var model = Revit.Model(Model);
            // Answers 2 where the other test answers 1, picks 13, then ends input with an empty
            // line.
            var (result, output) = Revit.Run(model, "TagNodes", "2\n13\n\n");

            Assert.Equal(Result.Succeeded, result);
            Assert.Contains("Element 13 can't be picked here.", output);
            Assert.Empty(new FilteredElementCollector(Revit.Open(model)).OfClass(typeof(TextNote)));
        }
    }
}
