/*
 * Runs a Revit command that edits the five segregation segment slots of one or more cable trays at
 * once. It takes the current selection, or asks the user to pick trays, keeps only the cable
 * trays, and checks the shared parameters on the first one. For each slot it then gathers the
 * distinct code, width, fill factor and installation method across all trays. These are shown in a
 * grid as a single value, a blank or Util.Varies. If the dialog is accepted, every cell that is
 * neither blank nor Util.Varies is written to every selected tray inside one transaction.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using Util = Cablemanager.Cablemanager.CablemanagerUtils;
using Selection = Autodesk.Revit.UI.Selection.Selection;
using Color = System.Drawing.Color;
using TaskDialog = Autodesk.Revit.UI.TaskDialog;
using TaskDialogIcon = Autodesk.Revit.UI.TaskDialogIcon;

namespace Cablemanager.Cablemanager
{
    /// <summary>
    /// Manual transaction mode means Revit opens no transaction for the command. The parameter
    /// writes after the dialog need the explicit Transaction started there.
    /// </summary>
    [Transaction(mode: TransactionMode.Manual)]
    public class EditCableTraySegments : IExternalCommand
    {
        /// <summary>
        /// Returns Cancelled when picking or the dialog is cancelled, Failed when no cable tray is
        /// found or validation fails, and Succeeded only after the transaction has committed.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIDocument uiDoc = commandData.Application.ActiveUIDocument;
            Document doc = uiDoc.Document;

            // Get selected Element
            ICollection<ElementId> selectedIds = new Collection<ElementId>();

            // Get selection
            Selection selection = uiDoc.Selection;

            // Pick if no active selection
            if (selection.GetElementIds().Count == 0)
            {
                // Create 'selection filter'
                SelectionFilter selectionFilter = new SelectionFilter();

                // Select object handler
                try
                {
                    // The filter lets only cable trays be picked. Pressing Escape makes
                    // PickObjects throw OperationCanceledException, which ends the command as
                    // Cancelled before anything is read.
                    IList<Reference> refs = selection.PickObjects(ObjectType.Element, selectionFilter, "Please select cable trays.");

                    // Union to collection
                    foreach (Reference re in refs)
                    {
                        selectedIds.Add(re.ElementId);
                    }
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                    return Result.Cancelled;
                }
            }
            else
            {
                // Union to collection
                selectedIds = selection.GetElementIds();
            }

            // Get selected Cable Trays
            List<CableTray> cableTrays = new List<CableTray>();

            // A pre-existing selection may hold any element types. Only those resolving to
            // CableTray are kept, and an empty result leads to the Invalid Selection warning
            // further down.
            foreach (ElementId id in selectedIds)
            {
                if (doc.GetElement(id) is CableTray cableTray)
                {
                    cableTrays.Add(cableTray);
                }
            }

            // Only cableTrays[0] is passed to CablemanagerParameters.IsValidated; the remaining
            // trays are read and written without a separate check here.
            if (cableTrays.Count > 0)
            {
                // Check shared parameters
                if (CablemanagerParameters.IsValidated(cableTrays[0]))
                {
                    // Get Segment names for all selected Cable Trays
                    List<string> segregationCodes1 = new List<string>();
                    // Each list holds the distinct values one slot takes across all selected
                    // trays. Its length (0, 1 or more) decides whether the grid shows a blank,
                    // that value or Util.Varies.
                    List<string> segregationCodes2 = new List<string>();
                    List<string> segregationCodes3 = new List<string>();
                    List<string> segregationCodes4 = new List<string>();
                    List<string> segregationCodes5 = new List<string>();

                    // Get Segment widths for all selected Cable Trays
                    List<double> segregationWidths1 = new List<double>();
                    List<double> segregationWidths2 = new List<double>();
                    List<double> segregationWidths3 = new List<double>();
                    List<double> segregationWidths4 = new List<double>();
                    List<double> segregationWidths5 = new List<double>();

                    // Get Segment fill factors for all selected Cable Trays
                    List<double> segregationFillFactors1 = new List<double>();
                    List<double> segregationFillFactors2 = new List<double>();
                    List<double> segregationFillFactors3 = new List<double>();
                    List<double> segregationFillFactors4 = new List<double>();
                    List<double> segregationFillFactors5 = new List<double>();

                    // Get Segment installation methods for all selected Cable Trays
                    List<string> segregationInstallationMethods1 = new List<string>();
                    List<string> segregationInstallationMethods2 = new List<string>();
                    List<string> segregationInstallationMethods3 = new List<string>();
                    List<string> segregationInstallationMethods4 = new List<string>();
                    List<string> segregationInstallationMethods5 = new List<string>();

                    // Get widths for all selected Cable Trays
                    List<double> widths = new List<double>();

                    // For every tray, slots 1 to 5 (i runs 1 through 5 because of i < 6) are read
                    // through CablemanagerParameters, and each value is added to the list of the
                    // same slot.
                    foreach (CableTray cableTray in cableTrays)
                    {
                        // Get all named segments of current Cable Tray
                        for (int i = 1; i < 6; i++)
                        {
                            // Get Segment parameter values
                            string segregationCode = CablemanagerParameters.GetSegregationCode(cableTray, i);
                            double segmentWidth = CablemanagerParameters.GetSegmentWidth(cableTray, i);
                            double segmentFillFactor = CablemanagerParameters.GetSegmentFillFactor(cableTray, i);
                            string installationMethod = CablemanagerParameters.GetSegmentInstallationMethod(cableTray, i);

                            // Add parameter values
                            if (i == 1)
                            {
                                // Duplicates are dropped with Contains. For example, three trays
                                // with slot 1 codes "A", "A" and "B" give ["A", "B"], which later
                                // shows as Util.Varies. Doubles are compared exactly, so widths
                                // differing only in a tiny fraction count as different values.
                                if (!segregationCodes1.Contains(segregationCode))
                                {
                                    segregationCodes1.Add(segregationCode);
                                }

                                if (!segregationWidths1.Contains(segmentWidth))
                                {
                                    segregationWidths1.Add(segmentWidth);
                                }

                                if (!segregationFillFactors1.Contains(segmentFillFactor))
                                {
                                    segregationFillFactors1.Add(segmentFillFactor);
                                }

                                if (!segregationInstallationMethods1.Contains(installationMethod))
                                {
                                    segregationInstallationMethods1.Add(installationMethod);
                                }
                            }
                            else if (i == 2)
                            {
                                if (!segregationCodes2.Contains(segregationCode))
                                {
                                    segregationCodes2.Add(segregationCode);
                                }

                                if (!segregationWidths2.Contains(segmentWidth))
                                {
                                    segregationWidths2.Add(segmentWidth);
                                }

                                if (!segregationFillFactors2.Contains(segmentFillFactor))
                                {
                                    segregationFillFactors2.Add(segmentFillFactor);
                                }

                                if (!segregationInstallationMethods2.Contains(installationMethod))
                                {
                                    segregationInstallationMethods2.Add(installationMethod);
                                }
                            }
                            else if (i == 3)
                            {
                                if (!segregationCodes3.Contains(segregationCode))
                                {
                                    segregationCodes3.Add(segregationCode);
                                }

                                if (!segregationWidths3.Contains(segmentWidth))
                                {
                                    segregationWidths3.Add(segmentWidth);
                                }

                                if (!segregationFillFactors3.Contains(segmentFillFactor))
                                {
                                    segregationFillFactors3.Add(segmentFillFactor);
                                }

                                if (!segregationInstallationMethods3.Contains(installationMethod))
                                {
                                    segregationInstallationMethods3.Add(installationMethod);
                                }
                            }
                            else if (i == 4)
                            {
                                if (!segregationCodes4.Contains(segregationCode))
                                {
                                    segregationCodes4.Add(segregationCode);
                                }

                                if (!segregationWidths4.Contains(segmentWidth))
                                {
                                    segregationWidths4.Add(segmentWidth);
                                }

                                if (!segregationFillFactors4.Contains(segmentFillFactor))
                                {
                                    segregationFillFactors4.Add(segmentFillFactor);
                                }

                                if (!segregationInstallationMethods4.Contains(installationMethod))
                                {
                                    segregationInstallationMethods4.Add(installationMethod);
                                }
                            }
                            else if (i == 5)
                            {
                                if (!segregationCodes5.Contains(segregationCode))
                                {
                                    segregationCodes5.Add(segregationCode);
                                }

                                if (!segregationWidths5.Contains(segmentWidth))
                                {
                                    segregationWidths5.Add(segmentWidth);
                                }

                                if (!segregationFillFactors5.Contains(segmentFillFactor))
                                {
                                    segregationFillFactors5.Add(segmentFillFactor);
                                }

                                if (!segregationInstallationMethods5.Contains(installationMethod))
                                {
                                    segregationInstallationMethods5.Add(installationMethod);
                                }
                            }
                        }

                        // Get widths of current Cable Tray
                        double width = Util.ConvertValueToMM(cableTray.Width, 0);
                        // Tray widths are passed through Util.ConvertValueToMM with 0 as the
                        // second argument, then deduplicated. They feed only the read-only
                        // Cableway summary row and are never written back.
                        if (!widths.Contains(width))
                        {
                            widths.Add(width);
                        }
                    }

                    // Data for display
                    using EditSegmentsForm form = new EditSegmentsForm();

                    // Get data grid of the form
                    DataGridView dataGridView = form.SegmentsDataGridView;

                    // Add columns to DataGridView
                    DataGridViewTextBoxColumn column1 = new DataGridViewTextBoxColumn();
                    // The column order fixes columnIndex1 to columnIndex5, which are used for
                    // every cell access and for the write-back below. The first column only holds
                    // row labels and is read-only.
                    column1.HeaderText = "Cableway/Segment";
                    column1.ReadOnly = true;
                    DataGridViewTextBoxColumn column2 = new DataGridViewTextBoxColumn();
                    column2.HeaderText = "Code";
                    DataGridViewTextBoxColumn column3 = new DataGridViewTextBoxColumn();
                    // Width and fill factor columns are typed as double, so the grid parses
                    // entered text as a number. The write-back later reads these cells back
                    // through ToString().
                    column3.HeaderText = "Width"; column3.ValueType = typeof(double);
                    DataGridViewTextBoxColumn column4 = new DataGridViewTextBoxColumn();
                    column4.HeaderText = "Fill Factor"; column4.ValueType = typeof(double);
                    DataGridViewComboBoxColumn column5 = new DataGridViewComboBoxColumn();
                    column5.HeaderText = "Installation Method";
                    // Every combo cell starts with the installation methods from settings.
                    // GetSegmentInstallationMethod may add Util.Varies to the items of a single
                    // row's cell.
                    column5.Items.AddRange(CablemanagerSettings.GetInstallationMethods());
                    int columnIndex1 = dataGridView.Columns.Add(column1);
                    int columnIndex2 = dataGridView.Columns.Add(column2);
                    int columnIndex3 = dataGridView.Columns.Add(column3);
                    int columnIndex4 = dataGridView.Columns.Add(column4);
                    int columnIndex5 = dataGridView.Columns.Add(column5);

                    // Add rows to DataGridView
                    int rowIndex0 = dataGridView.Rows.Add(1);
                    // Six rows are added: a summary row followed by rows for slots 1 to 5. The
                    // write-back reads dataGridView[column, i] for i from 1 to 5, so these five
                    // rows must stay directly after the summary row and in this order.
                    int rowIndex1 = dataGridView.Rows.Add(1);
                    int rowIndex2 = dataGridView.Rows.Add(1);
                    int rowIndex3 = dataGridView.Rows.Add(1);
                    int rowIndex4 = dataGridView.Rows.Add(1);
                    int rowIndex5 = dataGridView.Rows.Add(1);
                    DataGridViewRow row0 = dataGridView.Rows[rowIndex0];
                    DataGridViewRow row1 = dataGridView.Rows[rowIndex1];
                    DataGridViewRow row2 = dataGridView.Rows[rowIndex2];
                    DataGridViewRow row3 = dataGridView.Rows[rowIndex3];
                    DataGridViewRow row4 = dataGridView.Rows[rowIndex4];
                    DataGridViewRow row5 = dataGridView.Rows[rowIndex5];

                    // Padding
                    Padding paddingLeft10 = new Padding();
                    // The left padding indents the label column, 10 for the Cableway row and 15
                    // for the segment rows under it.
                    paddingLeft10.Left = 10;
                    Padding paddingLeft15 = new Padding();
                    paddingLeft15.Left = 15;

                    // Style
                    Color color = Color.FromKnownColor(KnownColor.YellowGreen);
                    row0.Cells[columnIndex1].Style.Padding = paddingLeft10;
                    row1.Cells[columnIndex1].Style.Padding = paddingLeft15;
                    row2.Cells[columnIndex1].Style.Padding = paddingLeft15;
                    row3.Cells[columnIndex1].Style.Padding = paddingLeft15;
                    row4.Cells[columnIndex1].Style.Padding = paddingLeft15;
                    row5.Cells[columnIndex1].Style.Padding = paddingLeft15;
                    // The summary row's combo cell is swapped for a plain text cell so it shows no
                    // drop-down. This must happen before the BackColor line for that column,
                    // because a replaced cell does not keep the old cell's style.
                    row0.Cells[columnIndex5] = new DataGridViewTextBoxCell(); // Remove combo box
                    row0.Cells[columnIndex1].Style.BackColor = color;
                    row0.Cells[columnIndex2].Style.BackColor = color;
                    row0.Cells[columnIndex3].Style.BackColor = color;
                    row0.Cells[columnIndex4].Style.BackColor = color;
                    row0.Cells[columnIndex5].Style.BackColor = color;

                    // Data
                    row0.Cells[columnIndex1].Value = "Cableway";
                    // The summary row shows the common tray width, or a blank when widths are 0,
                    // or Util.Varies when they differ. The whole row is then made read-only.
                    row0.Cells[columnIndex3].Value = GetSegmentWidth(widths);
                    row0.ReadOnly = true;
                    row1.Cells[columnIndex1].Value = "Segment 1";
                    // Each segment row gets its own slot's lists. The installation-method helper
                    // also receives the row, so it can add Util.Varies to that row's combo items
                    // before the value is set. A combo cell whose value is not among its items
                    // makes the grid report a data error.
                    row1.Cells[columnIndex2].Value = GetSegregationCode(segregationCodes1);
                    row1.Cells[columnIndex3].Value = GetSegmentWidth(segregationWidths1);
                    row1.Cells[columnIndex4].Value = GetSegmentFillFactor(segregationFillFactors1);
                    row1.Cells[columnIndex5].Value = GetSegmentInstallationMethod(row1, segregationInstallationMethods1);
                    row2.Cells[columnIndex1].Value = "Segment 2";
                    row2.Cells[columnIndex2].Value = GetSegregationCode(segregationCodes2);
                    row2.Cells[columnIndex3].Value = GetSegmentWidth(segregationWidths2);
                    row2.Cells[columnIndex4].Value = GetSegmentFillFactor(segregationFillFactors2);
                    row2.Cells[columnIndex5].Value = GetSegmentInstallationMethod(row2, segregationInstallationMethods2);
                    row3.Cells[columnIndex1].Value = "Segment 3";
                    row3.Cells[columnIndex2].Value = GetSegregationCode(segregationCodes3);
                    row3.Cells[columnIndex3].Value = GetSegmentWidth(segregationWidths3);
                    row3.Cells[columnIndex4].Value = GetSegmentFillFactor(segregationFillFactors3);
                    row3.Cells[columnIndex5].Value = GetSegmentInstallationMethod(row3, segregationInstallationMethods3);
                    row4.Cells[columnIndex1].Value = "Segment 4";
                    row4.Cells[columnIndex2].Value = GetSegregationCode(segregationCodes4);
                    row4.Cells[columnIndex3].Value = GetSegmentWidth(segregationWidths4);
                    row4.Cells[columnIndex4].Value = GetSegmentFillFactor(segregationFillFactors4);
                    row4.Cells[columnIndex5].Value = GetSegmentInstallationMethod(row4, segregationInstallationMethods4);
                    row5.Cells[columnIndex1].Value = "Segment 5";
                    row5.Cells[columnIndex2].Value = GetSegregationCode(segregationCodes5);
                    row5.Cells[columnIndex3].Value = GetSegmentWidth(segregationWidths5);
                    row5.Cells[columnIndex4].Value = GetSegmentFillFactor(segregationFillFactors5);
                    row5.Cells[columnIndex5].Value = GetSegmentInstallationMethod(row5, segregationInstallationMethods5);
                    // Initial focus is set to column 0 of row 1, the "Segment 1" label.
                    dataGridView.CurrentCell = dataGridView[0, 1];
                    // The status line reports how many cable trays are being edited, for example
                    // "3 cable tray(s) selected".
                    form.StatusLabel.Text = string.Format("{0} cable tray(s) selected", cableTrays.Count);

                    // Show form and get user input
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        // DataGridView has been commited
                        // Form closed - Collect data and apply changes
                        using (Transaction transaction = new Transaction(doc))
                        {
                            // All trays and slots are written in one transaction named "Edit
                            // Segments", so the edits are committed together by the single Commit
                            // that follows.
                            transaction.Start("Edit Segments");
                            foreach (CableTray cableTray in cableTrays)
                            {
                                for (int i = 1; i < 6; i++)
                                {
                                    // Refresh data
                                    string segregationCode = dataGridView[columnIndex2, i].Value?.ToString() ?? "";
                                    string segmentWidth = dataGridView[columnIndex3, i].Value?.ToString() ?? "";
                                    string segmentFillFactor = dataGridView[columnIndex4, i].Value?.ToString() ?? "";
                                    string installationMethod = dataGridView[columnIndex5, i].Value?.ToString() ?? "";

                                    // Check if Name parameter is changed
                                    if (!string.IsNullOrEmpty(segregationCode) && segregationCode != Util.Varies)
                                    {
                                        // Blank and Util.Varies cells are skipped. Leaving
                                        // Util.Varies keeps each tray's own differing value, while
                                        // typing "C" over it sets "C" on every selected tray.
                                        // Clearing a cell to blank leaves the stored value
                                        // untouched instead of erasing it.
                                        CablemanagerParameters.SetSegregationCode(segregationCode, cableTray, i);
                                    }

                                    // Check if Width parameter is changed
                                    if (!string.IsNullOrEmpty(segmentWidth) && segmentWidth != Util.Varies)
                                    {
                                        // The width goes to CablemanagerParameters.SetSegmentWidth
                                        // as the cell's text, not as a double.
                                        CablemanagerParameters.SetSegmentWidth(segmentWidth, cableTray, i);
                                    }

                                    // Check if Fill Factor parameter is changed
                                    if (!string.IsNullOrEmpty(segmentFillFactor) && segmentFillFactor != Util.Varies)
                                    {
                                        // A fill factor shown blank, because every tray had 0 or
                                        // none, is written only if the user enters a value.
                                        CablemanagerParameters.SetSegmentFillFactor(segmentFillFactor, cableTray, i);
                                    }

                                    // Check if Installation Method parameter is changed
                                    if (!string.IsNullOrEmpty(installationMethod) && installationMethod != Util.Varies)
                                    {
                                        // The same skip rule as for the other columns applies to
                                        // the installation method.
                                        CablemanagerParameters.SetSegmentInstallationMethod(installationMethod, cableTray, i);
                                    }
                                }
                            }

                            // Edit committed
                            transaction.Commit();
                        }
                    }
                    else
                    {
                        // Abort and Exit
                        uiDoc.RefreshActiveView();
                        // On cancel nothing is written and the view is refreshed, while the
                        // selection is left as it was.
                        return Result.Cancelled;
                    }
                }
                else
                {
                    // Show warning dialog
                    TaskDialog taskDialog = new TaskDialog("Cablemanager");
                    taskDialog.MainIcon = TaskDialogIcon.TaskDialogIconWarning;
                    taskDialog.TitleAutoPrefix = false;
                    taskDialog.CommonButtons = TaskDialogCommonButtons.Close;
                    taskDialog.MainInstruction = "Missing Parameters";
                    taskDialog.MainContent = "Some mandatory Shared Parameters are missing.\nPlease check the Shared Parameters and try again.";
                    taskDialog.Show();
                    // When validation fails the command stops before any dialog or transaction,
                    // and the selection is left in place.
                    return Result.Failed;
                }
            }
            else
            {
                // Show warning dialog
                TaskDialog taskDialog = new TaskDialog("Cablemanager");
                taskDialog.MainIcon = TaskDialogIcon.TaskDialogIconWarning;
                taskDialog.TitleAutoPrefix = false;
                taskDialog.CommonButtons = TaskDialogCommonButtons.Close;
                taskDialog.MainInstruction = "Invalid Selection";
                taskDialog.MainContent = "No Cable Trays selected.\nPlease select some Cable Trays and try again.";
                // When no cable tray is found, the selection is cleared after the warning, and the
                // command then returns Failed.
                taskDialog.Show();

                // Release selection
                uiDoc.Selection.SetElementIds(new List<ElementId>());

                // Exit
                return Result.Failed;
            }

            // Release selection
            uiDoc.Selection.SetElementIds(new List<ElementId>());
            // After a successful edit the selection is cleared and the active view refreshed.
            uiDoc.RefreshActiveView();
            return Result.Succeeded;
        }

        /// <summary>
        /// Get installation method.
        /// </summary>
        /// <param name="dataGridViewRow"></param>
        /// <param name="installationMethods"></param>
        private object GetSegmentInstallationMethod(DataGridViewRow dataGridViewRow, List<string> installationMethods)
        {
            // Returns an empty string when no method was collected, the single method when all
            // trays agree, or Util.Varies when they differ. In the last case Util.Varies is first
            // added to this row's combo items. The cell is taken from index 4 of the row.
            DataGridViewComboBoxCell cell = dataGridViewRow.Cells[4] as DataGridViewComboBoxCell;
            if (installationMethods.Count == 0)
            {
                return string.Empty;
            }

            if (installationMethods.Count == 1)
            {
                return installationMethods[0];
            }

            // Varies
            cell.Items.Add(Util.Varies);
            return Util.Varies;
        }

        /// <summary>
        /// Get fill factor of segments.
        /// </summary>
        /// <param name="segmentFillFactors"></param>
        private object GetSegmentFillFactor(List<double> segmentFillFactors)
        {
            // Returns null when nothing was collected or the single shared value is 0, so the cell
            // shows blank. Returns the value itself when all trays share a non-zero value, and
            // Util.Varies when they differ. For example, [0] gives blank, [0.4] gives 0.4 and
            // [0.4, 0.5] gives Util.Varies.
            if (segmentFillFactors.Count == 0)
            {
                return null;
            }

            if (segmentFillFactors.Count == 1)
            {
                if (segmentFillFactors[0] == 0)
                {
                    return null;
                }
                return segmentFillFactors[0];
            }

            // Varies
            return Util.Varies;
        }

        /// <summary>
        /// Get width of cabletray segments.
        /// </summary>
        /// <param name="segmentWidths"></param>
        private object GetSegmentWidth(List<double> segmentWidths)
        {
            // Uses the same rule as the fill factor: blank for none or a single 0, the value when
            // all agree, and Util.Varies otherwise. It serves both the segment widths and the tray
            // widths in the summary row.
            if (segmentWidths.Count == 0)
            {
                return null;
            }

            if (segmentWidths.Count == 1)
            {
                if (segmentWidths[0] == 0)
                {
                    return null;
                }
                return segmentWidths[0];
            }

            // Varies
            return Util.Varies;
        }

        /// <summary>
        /// Get segregation code of segments.
        /// </summary>
        /// <param name="segregationCodes"></param>
        private object GetSegregationCode(List<string> segregationCodes)
        {
            // Unlike the numeric helpers, an empty list gives an empty string rather than null,
            // and a single code is returned as is. More than one distinct code gives Util.Varies.
            if (segregationCodes.Count == 0)
            {
                return string.Empty;
            }
            else if (segregationCodes.Count == 1)
            {
                return segregationCodes[0];
            }
            else
            {
                // More than one segregation code - set to <varies>
                return Util.Varies;
            }
        }

        /// <summary>
        /// Filter for cabletrays.
        /// </summary>
        private class SelectionFilter : ISelectionFilter
        {
            /// <summary>
            /// Only CableTray elements can be picked, so PickObjects never returns conduits or
            /// other elements.
            /// </summary>
            public bool AllowElement(Element element)
            {
                // OK if current element is a cable tray
                if (element is CableTray)
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Rejects every reference-level pick, so tray selection depends entirely on
            /// AllowElement.
            /// </summary>
            public bool AllowReference(Reference reference, XYZ position)
            {
                return false;
            }
        }
    }
}
