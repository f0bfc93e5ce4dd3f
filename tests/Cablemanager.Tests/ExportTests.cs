/*
 * Tests the export command end to end. Each test writes a small model, plays the user's answers on
 * the export form and the save dialog, then reads the workbook back with EPPlus and checks its
 * sheets, rows and columns. The import tests reuse the Network text and the Export helper: they
 * export first and then edit the workbook. A second test checks that an export with nothing ticked
 * warns and leaves the form open for another action.
 */
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Cablemanager.Cablemanager;
using OfficeOpenXml;
using Xunit;

namespace Cablemanager.Tests
{
    public class ExportTests
    {
        /// <summary>Two trays joined by an elbow, a conduit from the second tray's end, and a distribution board.</summary>
        internal const string Network = @"View 1
  shows: 10 11 12 13 14
BasePoint 2
  category: OST_ProjectBasePoint
  point: 10 0 0
CableTray 10
  width: 0.9842519685039369
  height: 0.32808398950131235
  start: 10 0 10
  end: 20 0 10
  text RBS_CTC_SERVICE_TYPE: L01
FamilyInstance 11
  category: OST_CableTrayFitting
  family: Elbow
  type: Standard
  point: 21 0 10
  connector: 20 0 10
  connector: 21 1 10
  text RBS_MEP_SYSTEM_LOCATION_CODE: L01
CableTray 12
  width: 0.6561679790026247
  height: 0.32808398950131235
  start: 21 1 10
  end: 21 20 10
  text RBS_CTC_SERVICE_TYPE: L01
Conduit 13
  diameter: 0.08202099737532809
  start: 21 20 10
  end: 21 20 3
FamilyInstance 14
  category: OST_ElectricalEquipment
  family: Distribution Board
  type: DB-1
  point: 21 20 3
  connector: 21 20 3
  text RBS_ELEC_CIRCUIT_NAME: DB-1
  text RBS_MEP_SYSTEM_LOCATION_CODE: l02
";

        /// <summary>Exports the whole model, trays, conduits and equipment, from the project base point; the first
        /// save dialog may be cancelled, which keeps the form open for a second try.</summary>
        internal static string Export(string model, string workbook, bool cancelFirst = false)
        {
            // Steps run in the order they are queued. This first step fills in the form before any
            // save dialog appears, and the fill factor of 0.8 typed here shows up later in the
            // segment sheet.
            var user = new User().On<ExportToCablemanagerForm>(form =>
            {
                form.ConduitsCheckBox.Checked = true;
                form.ElectricalEquipmentCheckBox.Checked = true;
                form.ProjectRadioButton.Checked = true;
                form.ProjectBasePointRadioButton.Checked = true;
                form.MaxWeightFactorTextBox.Text = "2";
                form.MaxFillFactorTextBox.Text = "0.8";
                User.Click(form, "Export");
            });
            // Cancelling the save dialog brings the form back, so a second Export click is queued
            // before the real file choice.
            if (cancelFirst) user.Choose(null).On<ExportToCablemanagerForm>(form => User.Click(form, "Export"));
            // Disposing this same User after the run fails the test if any queued step was not
            // used.
            using (user.Choose(workbook))
            {
                var (result, output) = Revit.Run(model, "ExportToCablemanager", "");
                Assert.Equal(Result.Succeeded, result);
                return output;
            }
        }

        [Fact]
        public void ExportWritesTheNetworkToAWorkbookAndKeepsTheFolder()
        {
            var model = Revit.Model(Network);
            var workbook = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xlsx");

            var output = Export(model, workbook, cancelFirst: true);

            Assert.Contains("Export successful", output);
            // The five nodes are the two tray ends away from the elbow, the elbow, the conduit's
            // lower end and the board. The three cableways are trays 10 and 12 and conduit 13.
            Assert.Contains("Node(s) exported: 5\nCableway(s) exported: 3", output.Replace("\r", ""));
            using (var package = new ExcelPackage(new FileInfo(workbook)))
            {
                var sheets = package.Workbook.Worksheets;
                Assert.Equal(new[] { "segregation code", "cableway type", "location", "node", "cableway segment" }, sheets.Select(s => s.Name));
                Assert.Equal(new object[] { "NA", "", "1" }, Row(sheets["segregation code"], 2, 3));
                Assert.Equal(new object[] { "CABLE TRAYS_200x100", "Width/Height", "200", "100", "0", "0.8", "2" }, Row(sheets["cableway type"], 3, 7));
                Assert.Equal("CONDUITS_25", sheets["cableway type"].Cells[4, 1].Value);
                Assert.Equal(new object[] { "L01", "", "L02" }, Column(sheets["location"], 1));
                // Conduit 13 has no location code, so its node name starts with an underscore. The
                // board's l02 comes out upper-cased as L02.
                Assert.Equal(new object[] { "L01_10-0", "L01_12-1", "L01_11", "_13-1", "L02_14-1" }, Column(sheets["node"], 1));
                // Node 14 at (21, 20, 3) is measured from the base point at (10, 0, 0), which
                // gives 11, 20 and 3 feet. These are written in metres with commas: 3,35, 6,10 and
                // 0,91.
                Assert.Equal(new object[] { "L02_14-1", "DB-1 - 14", "L02", "3,35", "6,10", "0,91" }, Row(sheets["node"], 6, 6));
                Assert.Equal(new object[] { "L01_10-0", "L01_11", "10" }, Row(sheets["cableway segment"], 2, 3));
                // The conduit's top end shares the node at the end of tray 12, so the conduit runs
                // from L01_12-1.
                Assert.Equal(new object[] { "L01_12-1", "_13-1", "13" }, Row(sheets["cableway segment"], 4, 3));
                Assert.Equal(new object[] { "CONDUITS_25", "2", "Segment 1", "100", "NA", "Area", "0.8" }, Row(sheets["cableway segment"], 4, 16).Skip(9));
            }
            // The export stores the workbook's folder in a global parameter with this name, and
            // the runner saves the model, so the folder can be read back here.
            var folder = Revit.Open(model).GetElement(GlobalParametersManager.FindByName(Revit.Open(model), "CM Project Path"));
            Assert.Equal(Path.GetDirectoryName(workbook), ((StringParameterValue)((GlobalParameter)folder).GetValue()).Value);
        }

        [Fact]
        public void ExportWithNoCategoryTickedWarnsAndKeepsTheFormOpen()
        {
            // The form must still be there for the second step, once the first click has been handled.
            using (new User().On<ExportToCablemanagerForm>(form =>
                {
                    // Unticking trays leaves nothing ticked only because conduits and equipment
                    // start unticked, and this step leaves them alone.
                    form.CableTraysCheckBox.Checked = false;
                    User.Click(form, "Export");
                }).On<ExportToCablemanagerForm>(form => User.Click(form, "Cancel")))
            {
                var (result, output) = Revit.Run(Revit.Model(Network), "ExportToCablemanager", "");
                // Clicking Cancel on the form that stayed open after the warning makes the command
                // return Cancelled.
                Assert.Equal(Result.Cancelled, result);
                Assert.Contains("[Export To Cablemanager] Nothing to export", output);
            }
        }

        /// <summary>
        /// Reads cells 1 to columns of one row, turning empty cells into "" so they compare with
        /// the expected strings.
        /// </summary>
        private static object[] Row(ExcelWorksheet sheet, int row, int columns) =>
            Enumerable.Range(1, columns).Select(c => sheet.Cells[row, c].Value ?? "").ToArray();

        /// <summary>
        /// Reads a column from row 2 to the last used row, which skips the header. With data up to
        /// row 6, that gives 5 values.
        /// </summary>
        private static object[] Column(ExcelWorksheet sheet, int column) =>
            Enumerable.Range(2, sheet.Dimension.End.Row - 1).Select(r => sheet.Cells[r, column].Value ?? "").ToArray();
    }
}
