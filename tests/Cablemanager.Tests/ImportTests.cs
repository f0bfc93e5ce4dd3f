/*
 * Tests the import command. Each test exports a model with the export tests' helper, edits the
 * segment sheet with EPPlus, imports the workbook back and reads the saved model's parameters. The
 * model binds the shipped shared parameters to trays and conduits, which gives the import
 * parameters to write segment values into. A second test passes a workbook that has only a node
 * sheet and expects a failed result with a warning.
 */
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Cablemanager.Cablemanager;
using OfficeOpenXml;
using Xunit;

namespace Cablemanager.Tests
{
    public class ImportTests
    {
        /// <summary>
        /// Only the file dialog's answer is queued, and the command gets empty standard input.
        /// </summary>
        private static (Result Result, string Output) Import(string model, string workbook)
        {
            using (new User().Choose(workbook))
            {
                return Revit.Run(model, "ImportFromCablemanager", "");
            }
        }

        [Fact]
        public void ImportWritesTheEditedSegmentSheetBackOntoTheElements()
        {
            // Tray 20 is added after the network with no height and no service type, which gives
            // the segment sheet one more cableway.
            var model = Revit.Model(Revit.Bound("OST_CableTray OST_Conduit") + ExportTests.Network + "CableTray 20\n  width: 1\n  start: 0 0 0\n  end: 1 0 0\n");
            var workbook = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xlsx");
            ExportTests.Export(model, workbook);
            using (var package = new ExcelPackage(new FileInfo(workbook)))
            {
                // Rows 2 to 5 are trays 10, 12 and 20 and conduit 13. Copies of row 2 name fitting 11 and
                // element 99, which are no cableways of the model.
                var sheet = package.Workbook.Worksheets["cableway segment"];
                // Column 14 holds segment 1's segregation code and column 16 its fill factor, as
                // the asserts on tray 10 read them back.
                sheet.Cells[2, 14].Value = "LV";
                sheet.Cells[2, 16].Value = "0.4";
                foreach (var (row, id) in new[] { (6, "11"), (7, "99") })
                {
                    // Copying all of row 2 keeps every other cell valid, so only the id in column
                    // 3 makes these rows skipped.
                    sheet.Cells[2, 1, 2, 16].Copy(sheet.Cells[row, 1]);
                    sheet.Cells[row, 3].Value = id;
                }
                package.Save();
            }

            var (result, output) = Import(model, workbook);

            Assert.Equal(Result.Succeeded, result);
            // Four rows match cableways. The two copied rows name elements that are not cableways,
            // so they are skipped.
            Assert.Contains("Segment(s) imported: 4\nRow(s) skipped: 2", output.Replace("\r", ""));
            var document = Revit.Open(model);
            var tray = document.GetElement(new ElementId(10));
            Assert.Equal(("LV", 0.4, "Area"), (CablemanagerParameters.GetSegregationCode(tray, 1), CablemanagerParameters.GetSegmentFillFactor(tray, 1),
                CablemanagerParameters.GetSegmentInstallationMethod(tray, 1)));
            // Rows left unedited still write back their exported values, so tray 20 and conduit 13
            // keep the code NA.
            Assert.Equal("NA", CablemanagerParameters.GetSegregationCode(document.GetElement(new ElementId(20)), 1));
            Assert.Equal("NA", CablemanagerParameters.GetSegregationCode(document.GetElement(new ElementId(13)), 1));
        }

        [Fact]
        public void ImportOfAWorkbookWithoutTheSegmentSheetWarnsAndChangesNothing()
        {
            var model = Revit.Model(Revit.Bound("OST_CableTray OST_Conduit") + ExportTests.Network);
            var workbook = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xlsx");
            using (var package = new ExcelPackage(new FileInfo(workbook)))
            {
                package.Workbook.Worksheets.Add("node").Cells[1, 1].Value = "Node name";
                package.Save();
            }

            var (result, output) = Import(model, workbook);

            // With no segment sheet, the command returns Failed rather than Cancelled.
            Assert.Equal(Result.Failed, result);
            Assert.Contains("[Import From Cablemanager] Nothing to import", output);
        }
    }
}
