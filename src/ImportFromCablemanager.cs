/*
 * Writes segregation code, installation method and fill factor from an edited .xlsx workbook back
 * onto the segments of cable trays and conduits in the open model. The command loads the stored
 * settings so the file dialog can open in the project path, then lets the user pick a workbook. It
 * finds the "cableway segment" sheet and locates its columns by their header text. Each data row
 * supplies an element id and a segment name; rows whose element is not a validated cable tray or
 * conduit, or whose segment name holds no number, are counted as skipped. The remaining rows go to
 * the CablemanagerParameters setters inside one transaction, and a dialog then reports the counts.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI;
using OfficeOpenXml;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Cablemanager.Cablemanager
{
    /// <summary>
    /// Reads the "cableway segment" sheet of a workbook that ExportToCablemanager wrote, and edited
    /// in Cablemanager, back onto the segment parameters of the cable trays and conduits it names.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class ImportFromCablemanager : IExternalCommand
    {
        private const string Title = "Import From Cablemanager";

        /// <summary>
        /// Returns Cancelled when the dialog is dismissed and Failed when the sheet is missing or
        /// empty. Otherwise it returns Succeeded, even if every row was skipped; a missing header
        /// column makes it throw instead.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            Document document = uidoc.Document;

            // The dialog starts in the project path that the export keeps in the model.
            CablemanagerSettings.Initialize(document);
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Title = "Import from Cablemanager",
                Filter = "Excel file (*.xlsx)|*.xlsx",
                InitialDirectory = CablemanagerSettings.GetProjectPath()
            };
            // Dismissing the dialog returns before any file is opened or any transaction is
            // started, so the model is left unchanged.
            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return Result.Cancelled;
            }

            using (ExcelPackage excelPackage = new ExcelPackage(new FileInfo(openFileDialog.FileName)))
            {
                ExcelWorksheet worksheet = excelPackage.Workbook.Worksheets["cableway segment"];
                // Dimension is null for a sheet with no cells, and the header lookup below would
                // dereference it.
                if (worksheet == null || worksheet.Dimension == null)
                {
                    ExportToCablemanager.ShowTaskDialog(TaskDialogIcon.TaskDialogIconWarning, "Nothing to import", "The workbook has no \"cableway segment\" sheet.", Title);
                    return Result.Failed;
                }

                // Columns are found by their headers, as ExportToCablemanager writes them in row 1.
                int Column(string header) => Enumerable.Range(1, worksheet.Dimension.End.Column).First(column => worksheet.Cells[1, column].Text == header);
                // First throws when no cell in row 1 matches a header exactly, including case. A
                // workbook that lacks any of these five headers therefore ends the command before
                // the transaction starts.
                int elementIdColumn = Column("Node connection description");
                int segmentNameColumn = Column("Segment name");
                int segregationCodeColumn = Column("Segregation code");
                int installationMethodColumn = Column("Reference installation method");
                int fillFactorColumn = Column("Fill factor");

                int imported = 0;
                int skipped = 0;
                using (Transaction transaction = new Transaction(document))
                {
                    // All rows are written in this one transaction, so Revit undoes the import as
                    // a single step.
                    transaction.Start("Import from Cablemanager");
                    // Row 1 holds the headers, so data starts at row 2. End.Row is the last used
                    // row, so a blank row inside that range has an empty id, fails the parse and
                    // counts as skipped.
                    for (int row = 2; row <= worksheet.Dimension.End.Row; row++)
                    {
                        string elementId = worksheet.Cells[row, elementIdColumn].Text;
                        string segmentName = worksheet.Cells[row, segmentNameColumn].Text;

                        // "Segment 1" is segment index 1.
                        Element element = long.TryParse(elementId, out long id) ? document.GetElement(new ElementId(id)) : null;
                        // The || tests short-circuit, so IsValidated only sees trays and conduits.
                        // An id that parses but names no element gives null, which fails the type
                        // test. "Segment 12" becomes " 12" after Replace, then "12" after Trim,
                        // giving index 12; a name with no number fails TryParse.
                        if (!(element is CableTray || element is Conduit)
                            || !CablemanagerParameters.IsValidated(element)
                            || !int.TryParse(segmentName.Replace("Segment", "").Trim(), out int segmentIndex))
                        {
                            skipped++;
                            continue;
                        }

                        // The setters receive each cell's displayed text together with the segment
                        // index, so any parsing of the numbers is left to them.
                        CablemanagerParameters.SetSegregationCode(worksheet.Cells[row, segregationCodeColumn].Text, element, segmentIndex);
                        CablemanagerParameters.SetSegmentInstallationMethod(worksheet.Cells[row, installationMethodColumn].Text, element, segmentIndex);
                        CablemanagerParameters.SetSegmentFillFactor(worksheet.Cells[row, fillFactorColumn].Text, element, segmentIndex);
                        imported++;
                    }
                    // If a setter throws, Commit is never reached. Disposing the started
                    // transaction then rolls back every row written so far.
                    transaction.Commit();
                }

                // Skipped counts rows, not segments. For example, 10 data rows with 2 blank ones
                // report 8 imported and 2 skipped.
                ExportToCablemanager.ShowTaskDialog(CablemanagerUtils.GetTaskDialogIcon(), "Import successful", $"Segment(s) imported: {imported}\nRow(s) skipped: {skipped}", Title);
            }

            return Result.Succeeded;
        }
    }
}
