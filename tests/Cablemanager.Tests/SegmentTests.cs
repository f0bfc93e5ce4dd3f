/*
 * Runs the LoadSharedParameters, EditCableTraySegments and EditConduitSegment commands through
 * Revit.Run on text models, then reopens each saved model with Revit.Open and checks parameter
 * bindings and values. The edit tests drive EditSegmentsForm through User().On: the callback
 * copies what the grid shows into locals, types new values with Type and clicks OK. Those locals
 * are asserted only after Run returns. Tests that need the parameters start from s_loaded, and the
 * rest use the bare ExportTests.Network text.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Cablemanager.Cablemanager;
using Xunit;

namespace Cablemanager.Tests
{
    /// <summary>Load Shared Parameters, then the segment editors that need those parameters.</summary>
    public class SegmentTests
    {
        /// <summary>
        /// Adds conduit 15, running from 0 0 0 to 0 5 0, so the conduit test has a second valid
        /// pick beside 13.
        /// </summary>
        private static readonly string s_loaded = Revit.Bound("OST_CableTray OST_Conduit") + ExportTests.Network + "Conduit 15\n  diameter: 0.1\n  start: 0 0 0\n  end: 0 5 0\n";

        /// <summary>
        /// Converts with the invariant culture so a numeric value formats the same on any machine
        /// locale; callers compare the result to strings such as "LV" or "".
        /// </summary>
        private static string Value(Document document, long id, CablemanagerParameter parameter) =>
            Convert.ToString(CablemanagerParameters.GetParameterValue(document.GetElement(new ElementId(id)), parameter), System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>Types into a grid cell as a user does. A drop-down cell gets the item that a user picks: Mono's
        /// grid won't let code move the current cell onto it.</summary>
        private static void Type(DataGridView grid, int column, int row, string text)
        {
            if (grid[column, row] is DataGridViewComboBoxCell)
            {
                grid[column, row].Value = text;
                return;
            }
            // Making the grid the form's active control before moving CurrentCell gives the edit a
            // focused grid, as a user's click would. BeginEdit(true) creates EditingControl, and
            // the typed text stays there until the grid leaves edit mode.
            grid.FindForm().ActiveControl = grid;
            grid.CurrentCell = grid[column, row];
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
        }

        /// <summary>
        /// After loading, tray 10 and conduit 13 both validate. Conduit 13 lacks SegregationWidth1,
        /// and fitting 11 has Building but not SegregationCode1, so each category receives only its
        /// own subset of the file's 21 bindings.
        /// </summary>
        [Fact]
        public void LoadSharedParametersBindsTheShippedFileToItsCategories()
        {
            var model = Revit.Model(ExportTests.Network);
            using (new User().Choose(Revit.SharedParameterFile))
            {
                Assert.Contains("[Load Shared Parameters] Parameters loaded", Revit.Run(model, "LoadSharedParameters", "").Output);
            }

            var document = Revit.Open(model);
            Assert.Equal(21, document.ParameterBindings.Size);
            Assert.True(CablemanagerParameters.IsValidated(document.GetElement(new ElementId(10))));
            var conduit = document.GetElement(new ElementId(13));
            Assert.True(CablemanagerParameters.IsValidated(conduit));
            Assert.Null(conduit.get_Parameter(CablemanagerParameters.GetGuid(CablemanagerParameter.SegregationWidth1)));
            var fitting = document.GetElement(new ElementId(11));
            Assert.NotNull(fitting.get_Parameter(CablemanagerParameters.GetGuid(CablemanagerParameter.Building)));
            Assert.Null(fitting.get_Parameter(CablemanagerParameters.GetGuid(CablemanagerParameter.SegregationCode1)));
        }

        [Fact]
        public void LoadSharedParametersRefusesAFileWithoutItsGroups()
        {
            var model = Revit.Model(ExportTests.Network);
            // The temp file holds only a group table with a single General group, so the command
            // must reject it and leave the model with zero bindings.
            var file = Path.GetTempFileName();
            File.WriteAllText(file, "*GROUP\tID\tNAME\nGROUP\t1\tGeneral\n");
            using (new User().Choose(file))
            {
                Assert.Contains("[Load Shared Parameters] Not a valid file", Revit.Run(model, "LoadSharedParameters", "").Output);
            }
            Assert.Equal(0, Revit.Open(model).ParameterBindings.Size);
        }

        [Fact]
        public void EditCableTraySegmentsWritesTheGridToEverySelectedTray()
        {
            // Each Replace matches a tray's end line and appends a text value after it, giving
            // trays 10 and 12 different SegregationCode1 values, LV and HV. Because of that
            // difference, the grid shows <varies> for that cell.
            var model = Revit.Model(s_loaded.Replace("  end: 20 0 10\n", "  end: 20 0 10\n  text 701230c0-616c-415f-b983-337614ee9b5d: LV\n")
                .Replace("  end: 21 20 10\n", "  end: 21 20 10\n  text 701230c0-616c-415f-b983-337614ee9b5d: HV\n"));
            object[] shown = null;
            // The callback runs inside Revit.Run, so the assertions on shown must wait until Run
            // has returned.
            using (new User().On<EditSegmentsForm>(form =>
                {
                    var grid = form.SegmentsDataGridView;
                    shown = new[] { grid[2, 0].Value, grid[1, 1].Value, form.StatusLabel.Text };
                    Type(grid, 1, 2, "DATA");
                    Type(grid, 2, 2, "75");
                    Type(grid, 3, 2, "0.5");
                    Type(grid, 4, 2, "One Layer");
                    User.Click(form, "OK");
                }))
            {
                // Trays 10 and 12 are passed as the preselection, and the status label counts them
                // as two trays.
                Assert.Equal(Result.Succeeded, Revit.Run(model, "EditCableTraySegments", "", 10, 12).Result);
            }

            Assert.Equal(new object[] { "<varies>", "<varies>", "2 cable tray(s) selected" }, shown);
            var document = Revit.Open(model);
            foreach (var tray in new[] { 10L, 12L })
            {
                var element = document.GetElement(new ElementId(tray));
                Assert.Equal(("DATA", 75.0, 0.5, "One Layer"), (CablemanagerParameters.GetSegregationCode(element, 2), CablemanagerParameters.GetSegmentWidth(element, 2),
                    CablemanagerParameters.GetSegmentFillFactor(element, 2), CablemanagerParameters.GetSegmentInstallationMethod(element, 2)));
            }
            // Segment 1 was shown as <varies> and never typed into, so each tray keeps its own
            // code. This shows that OK writes only the edited row.
            Assert.Equal(("LV", "HV"), (Value(document, 10, CablemanagerParameter.SegregationCode1), Value(document, 12, CablemanagerParameter.SegregationCode1)));
        }

        [Fact]
        public void EditConduitSegmentWritesSegmentOneOfPickedConduits()
        {
            var model = Revit.Model(s_loaded);
            bool widthReadOnly = false;
            using (new User().On<EditSegmentsForm>(form =>
                {
                    var grid = form.SegmentsDataGridView;
                    // The width cell of a conduit's row is read-only, so no width is typed for
                    // segment 1.
                    widthReadOnly = grid[2, 1].ReadOnly;
                    Type(grid, 1, 1, "HV");
                    Type(grid, 3, 1, "0.3");
                    Type(grid, 4, 1, "One Layer Triplex");
                    User.Click(form, "OK");
                }))
            {
                // The input line picks 10, 13 and 15. Element 10 is refused by this command in the
                // theory below, so only 13 and 15 are written, and tray 10's SegregationCode1
                // stays empty.
                Assert.Equal(Result.Succeeded, Revit.Run(model, "EditConduitSegment", "10 13 15\n").Result);
            }

            Assert.True(widthReadOnly);
            var document = Revit.Open(model);
            foreach (var conduit in new[] { 13L, 15L })
            {
                var element = document.GetElement(new ElementId(conduit));
                Assert.Equal(("HV", 0.3, "One Layer Triplex"), (CablemanagerParameters.GetSegregationCode(element, 1),
                    CablemanagerParameters.GetSegmentFillFactor(element, 1), CablemanagerParameters.GetSegmentInstallationMethod(element, 1)));
            }
            Assert.Equal("", Value(document, 10, CablemanagerParameter.SegregationCode1));
        }

        /// <summary>
        /// Each command runs once on the other kind of element in the loaded model, expecting
        /// Invalid Selection. It runs once more on its own kind in the unloaded network, expecting
        /// Missing Parameters. Both cases must return Failed.
        /// </summary>
        [Theory]
        [InlineData("EditCableTraySegments", 13, true, "Invalid Selection")]
        [InlineData("EditCableTraySegments", 10, false, "Missing Parameters")]
        [InlineData("EditConduitSegment", 10, true, "Invalid Selection")]
        [InlineData("EditConduitSegment", 13, false, "Missing Parameters")]
        public void EditCommandsRefuseAWrongSelectionAndElementsWithoutTheParameters(string command, long selected, bool loaded, string warning)
        {
            var (result, output) = Revit.Run(Revit.Model(loaded ? s_loaded : ExportTests.Network), command, "", selected);
            Assert.Equal(Result.Failed, result);
            Assert.Contains("[Cablemanager] " + warning, output);
        }
    }
}
