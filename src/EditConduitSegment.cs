/*
 * Runs a Revit command that edits the first cable segment of the chosen conduits. Execute takes
 * the current selection, or lets the user pick conduits when nothing is selected, and keeps only
 * conduits. It collects the distinct segment values of all conduits, shows them in a two-row grid
 * on EditSegmentsForm, and shows the Varies marker where the conduits disagree. On OK it writes
 * the code, fill factor and installation method to every conduit in one transaction. The private
 * Get helpers turn each distinct-value list into the text a grid cell shows, and SelectionFilter
 * limits picking to conduits.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;
using System.Windows.Forms;
using TaskDialog = Autodesk.Revit.UI.TaskDialog;
using TaskDialogIcon = Autodesk.Revit.UI.TaskDialogIcon;

namespace Cablemanager.Cablemanager
{
    /// <summary>
    /// Manual mode means Revit opens no transaction of its own, so the edits below need the
    /// explicit Transaction started after the dialog.
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(TransactionMode.Manual)]
    public class EditConduitSegment : IExternalCommand
    {
        /// <summary>
        /// Returns Cancelled when picking or the dialog is aborted, Failed when no conduit is
        /// chosen or the parameter check fails, and Succeeded after the edits are committed.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Get the UI document
            UIDocument uidoc = commandData.Application.ActiveUIDocument;

            // Get the document
            Document doc = uidoc.Document;

            // Define a reference to Element
            ICollection<ElementId> elementIds = new System.Collections.ObjectModel.Collection<ElementId>();

            // Get the Selection from the UIDocument
            Selection sel = uidoc.Selection;

            // If Selection is empty, allow selection of conduits
            if (sel.GetElementIds().Count == 0)
            {
                // Select a filter to only filter Conduits
                SelectionFilter filter = new SelectionFilter();

                // PickObjects throws the Revit OperationCanceledException when the user presses
                // Esc, and the catch below turns that into a Cancelled result.
                try
                {
                    // Pick objects and return elements. 
                    // Syntax: PickObjects(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
                    IList<Reference> selectedElements = sel.PickObjects(ObjectType.Element, filter, "Please select conduits.");

                    // Generate an ElementID Collection from list of references
                    foreach (Reference reference in selectedElements)
                    {
                        // Each Reference comes from an element that SelectionFilter allowed, so
                        // all picked ids are conduits.
                        elementIds.Add(reference.ElementId);
                    }
                }
                catch (OperationCanceledException)
                {
                    // If the operation is interrupted or cancelled, return Cancelled
                    return Result.Cancelled;
                }
            }
            else
            {
                // Otherwise generate an ElementId Collection from list of selected Elements
                elementIds = sel.GetElementIds();
            }

            // Define a list of Conduits
            List<Conduit> conduits = new List<Conduit>();

            // Cast selected elements to Conduits and add to list
            foreach (ElementId elementId in elementIds)
            {
                // Non-conduit elements in a pre-selection are dropped here without a message, and
                // the pattern match also skips a null returned by GetElement.
                if (doc.GetElement(elementId) is Conduit conduit)
                {
                    // The list keeps the selection order, so conduits[0] below is the first
                    // selected or picked conduit.
                    conduits.Add(conduit);
                }
            }

            // Check if at least one Conduit is selected, else return Failure
            if (conduits.Count > 0)
            {
                // Check if Cablemanager Parameters are present
                if (CablemanagerParameters.IsValidated(conduits[0]))
                {
                    // Define segments
                    List<string> segregationCodes = new List<string>();
                    // Each list holds the distinct values seen across the conduits. One entry
                    // means all conduits agree, and more than one makes the helper show the Varies
                    // marker.
                    List<double> segmentWidths = new List<double>();
                    List<double> segmentFillFactors = new List<double>();
                    List<string> installationMethods = new List<string>();
                    List<double> diameters = new List<double>();

                    // Filter out conduit segment properties
                    foreach (Conduit conduit in conduits)
                    {
                        // Define properties
                        string segregationCode = CablemanagerParameters.GetSegregationCode(conduit, 1);
                        // The argument 1 selects segment 1, the only segment this command reads
                        // and writes.
                        double segmentWidth = CablemanagerParameters.GetSegmentWidth(conduit, 1);
                        double segmentFillFactor = CablemanagerParameters.GetSegmentFillFactor(conduit, 1);
                        string installationMethod = CablemanagerParameters.GetSegmentInstallationMethod(conduit, 1);
                        // The diameter goes into its own list so that the read-only cableway row
                        // can show it.
                        double diameter = CablemanagerUtils.ConvertValueToMM(conduit.Diameter, 0);

                        // Add unique properties
                        if (!segregationCodes.Contains(segregationCode))
                        {
                            segregationCodes.Add(segregationCode);
                        }

                        // Contains compares doubles exactly, so widths that differ only by
                        // rounding count as distinct and give Varies.
                        if (!segmentWidths.Contains(segmentWidth))
                        {
                            segmentWidths.Add(segmentWidth);
                        }

                        if (!segmentFillFactors.Contains(segmentFillFactor))
                        {
                            segmentFillFactors.Add(segmentFillFactor);
                        }

                        if (!installationMethods.Contains(installationMethod))
                        {
                            installationMethods.Add(installationMethod);
                        }

                        if (!diameters.Contains(diameter))
                        {
                            diameters.Add(diameter);
                        }
                    }

                    // Define Edit Segment form
                    using EditSegmentsForm form = new EditSegmentsForm();

                    // Setup DataGridView
                    DataGridView dataGridView = form.SegmentsDataGridView;

                    // Define Cableway Name column
                    DataGridViewTextBoxColumn cablewayNameColumn = new DataGridViewTextBoxColumn();
                    cablewayNameColumn.HeaderText = "Cableway/Segment";
                    cablewayNameColumn.ReadOnly = true;

                    // Define Segregation Code column
                    DataGridViewTextBoxColumn segregationCodeColumn = new DataGridViewTextBoxColumn();
                    segregationCodeColumn.HeaderText = "Code";

                    // Define Segment Width column
                    DataGridViewTextBoxColumn segmentWidthColumn = new DataGridViewTextBoxColumn();
                    // This column shows the segment width, but the save loop below never reads it
                    // back.
                    segmentWidthColumn.HeaderText = "Diameter";
                    segmentWidthColumn.ValueType = typeof(double);

                    // Define Segment Fill Factor column
                    DataGridViewTextBoxColumn segmentFillFactorColumn = new DataGridViewTextBoxColumn();
                    segmentFillFactorColumn.HeaderText = "Fill Factor";
                    segmentFillFactorColumn.ValueType = typeof(double);

                    // Define Installation Method column
                    DataGridViewComboBoxColumn installationMethodColumn = new DataGridViewComboBoxColumn();
                    installationMethodColumn.HeaderText = "Installation Method";
                    // A combo cell only accepts values found in its Items, which is why
                    // GetSegmentInstallationMethod adds the Varies marker to the cell before using
                    // it as a value.
                    installationMethodColumn.Items.AddRange(CablemanagerSettings.GetInstallationMethods());

                    // Define columns in DataGridView
                    int cablewayNameColumnIndex = dataGridView.Columns.Add(cablewayNameColumn);
                    // The column order fixes the indices 0 to 4, and GetSegmentInstallationMethod
                    // (Cells[4]) and the form's Load and DataError handlers use these literal
                    // numbers.
                    int segregationCodeColumnIndex = dataGridView.Columns.Add(segregationCodeColumn);
                    int segmentWidthColumnIndex = dataGridView.Columns.Add(segmentWidthColumn);
                    int segmentFillFactorColumnIndex = dataGridView.Columns.Add(segmentFillFactorColumn);
                    int installationMethodColumnIndex = dataGridView.Columns.Add(installationMethodColumn);

                    // Define rows in DataGridView
                    _ = dataGridView.Rows.Add(1);
                    // Two calls give exactly two rows: row 0 for the cableway and row 1 for
                    // segment 1. The form's Load handler reads Rows[1], so it needs both.
                    _ = dataGridView.Rows.Add(1);

                    // Define individual rows in DataGridView
                    DataGridViewRow row0 = dataGridView.Rows[0];
                    DataGridViewRow row1 = dataGridView.Rows[1];

                    // Define padding for cells
                    Padding padding1 = new Padding
                    {
                        Left = 10
                    };

                    Padding padding2 = new Padding
                    {
                        Left = 15
                    };

                    // Define color
                    System.Drawing.Color color = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.YellowGreen);

                    // Setup DataGridView
                    row0.Cells[cablewayNameColumnIndex].Style.Padding = padding1;
                    row1.Cells[cablewayNameColumnIndex].Style.Padding = padding2;
                    // The cableway row's installation cell is replaced by a plain text cell, so no
                    // dropdown appears in that read-only row.
                    row0.Cells[installationMethodColumnIndex] = new DataGridViewTextBoxCell();

                    // Set cell color
                    row0.Cells[cablewayNameColumnIndex].Style.BackColor = color;
                    row0.Cells[segregationCodeColumnIndex].Style.BackColor = color;
                    row0.Cells[segmentWidthColumnIndex].Style.BackColor = color;
                    row0.Cells[segmentFillFactorColumnIndex].Style.BackColor = color;
                    row0.Cells[installationMethodColumnIndex].Style.BackColor = color;

                    // Fill first row with Cableway name and width
                    row0.Cells[cablewayNameColumnIndex].Value = "Cableway";
                    // The cableway row shows the conduit diameters in millimetres. For example,
                    // conduits of 20 and 25 mm give two list entries and show Varies.
                    row0.Cells[segmentWidthColumnIndex].Value = GetSegmentWidth(diameters);
                    row0.ReadOnly = true;


                    // Fill second row with Segment name, code, width, fill factor and installation method
                    row1.Cells[cablewayNameColumnIndex].Value = "Segment 1";
                    row1.Cells[segregationCodeColumnIndex].Value = GetSegregationCode(segregationCodes);
                    row1.Cells[segmentWidthColumnIndex].Value = GetSegmentWidth(segmentWidths);
                    // The segment width can be seen but not edited, which matches that it is not
                    // written back.
                    row1.Cells[segmentWidthColumnIndex].ReadOnly = true;
                    row1.Cells[segmentFillFactorColumnIndex].Value = GetSegmentFillFactor(segmentFillFactors);
                    // Row1 is passed so that the Varies marker goes into the items of this row's
                    // own combo cell.
                    row1.Cells[installationMethodColumnIndex].Value = GetSegmentInstallationMethod(row1, installationMethods);

                    // Set current cell to first cell of the segment row
                    dataGridView.CurrentCell = dataGridView[0, 1];

                    // Add selected Conduits count to Status Bar
                    form.StatusLabel.Text = $"{conduits.Count} conduit(s) selected";


                    // ShowDialog raises the form's Load event, which sizes the window to the rows
                    // filled in above.
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        // Start new  transaction
                        using (Transaction t = new Transaction(doc))
                        {
                            // All conduit changes share this one transaction, so they appear as a
                            // single undo step.
                            t.Start("Edit Segments");

                            // Edit Segments of selected countuits

                            foreach (Conduit conduit in conduits)
                            {
                                // The values come from row 1 and are the same for every conduit.
                                // An empty cell gives null, which becomes "" and is skipped below.
                                string newSegregationCode = dataGridView[segregationCodeColumnIndex, 1].Value?.ToString() ?? "";
                                string newSegmentFillFactor = dataGridView[segmentFillFactorColumnIndex, 1].Value?.ToString() ?? "";
                                string newInstallationMethod = dataGridView[installationMethodColumnIndex, 1].Value?.ToString() ?? "";

                                // Empty and "<varies>" are skipped, so a field the user left alone
                                // keeps each conduit's own value.
                                if (!string.IsNullOrEmpty(newSegregationCode) && newSegregationCode != CablemanagerUtils.Varies)
                                {
                                    CablemanagerParameters.SetSegregationCode(newSegregationCode, conduit, 1);
                                }

                                if (!string.IsNullOrEmpty(newSegmentFillFactor) && newSegmentFillFactor != CablemanagerUtils.Varies)
                                {
                                    // The fill factor is passed as the cell's text and not as a
                                    // double.
                                    CablemanagerParameters.SetSegmentFillFactor(newSegmentFillFactor, conduit, 1);
                                }

                                if (!string.IsNullOrEmpty(newInstallationMethod) && newInstallationMethod != CablemanagerUtils.Varies)
                                {
                                    CablemanagerParameters.SetSegmentInstallationMethod(newInstallationMethod, conduit, 1);
                                }
                            }

                            // Commit transaction
                            t.Commit();
                        }
                    }
                    else
                    {
                        // After Cancel the command exits as cancelled and keeps the selection.
                        uidoc.RefreshActiveView();
                        return Result.Cancelled;
                    }

                }
                else
                {
                    // Shown when the first conduit fails the parameter check; nothing has been
                    // changed at this point.
                    TaskDialog dialog = new TaskDialog("Cablemanager")
                    {
                        MainIcon = TaskDialogIcon.TaskDialogIconWarning,
                        TitleAutoPrefix = false,
                        CommonButtons = TaskDialogCommonButtons.Close,
                        MainInstruction = "Missing Parameters",
                        MainContent = "Some mandatory Shared Parameters are missing." +
                        "\nPlease check the Shared Parameters and try again."
                    };

                    dialog.Show();

                    return Result.Failed;
                }
            }
            else
            {
                // Shown when the selection or the pick held no conduits.
                TaskDialog dialog = new TaskDialog("Cablemanager")
                {
                    MainIcon = TaskDialogIcon.TaskDialogIconWarning,
                    TitleAutoPrefix = false,
                    CommonButtons = TaskDialogCommonButtons.Close,
                    MainInstruction = "Invalid Selection",
                    MainContent = "No Conduits selected." +
                        "\nPlease select some Conduits and try again."
                };

                dialog.Show();

                // Clear selection
                uidoc.Selection.SetElementIds(new List<ElementId>());

                // The selection is cleared before this return, unlike the Cancel path above.
                return Result.Failed;
            }

            // Clear selection
            uidoc.Selection.SetElementIds(new List<ElementId>());

            // Refresh active view
            uidoc.RefreshActiveView();

            return Result.Succeeded;
        }

        /// <summary>
        /// Cells[4] is the installation method column, and the cast yields a combo cell for the
        /// segment row. No values gives "", one value gives that value, and more than one adds the
        /// Varies marker to the cell's items and returns it.
        /// </summary>
        private object GetSegmentInstallationMethod(DataGridViewRow dataGridViewRow, List<string> installationMethods)
        {
            DataGridViewComboBoxCell installationMethodCell =
                        dataGridViewRow.Cells[4] as DataGridViewComboBoxCell;

            if (installationMethods.Count == 0)
            {
                return string.Empty;
            }
            else if (installationMethods.Count == 1)
            {
                return installationMethods[0];
            }
            else
            {
                installationMethodCell.Items.Add(CablemanagerUtils.Varies);
                return CablemanagerUtils.Varies;
            }
        }

        /// <summary>
        /// A single fill factor of 0.0 is shown as an empty cell. For example, {0.0} gives null,
        /// {0.4} gives 0.4, and {0.4, 0.5} gives Varies.
        /// </summary>
        private object GetSegmentFillFactor(List<double> segmentFillFactors)
        {
            if (segmentFillFactors.Count == 0)
            {
                return null;
            }
            else if (segmentFillFactors.Count == 1)
            {
                if (segmentFillFactors[0] == 0.0)
                {
                    return null;
                }
                return segmentFillFactors[0];
            }
            else
            {
                return CablemanagerUtils.Varies;
            }
        }

        /// <summary>
        /// Works like GetSegmentFillFactor and is used for both segment widths and diameters, so a
        /// single width of 0.0 shows as an empty cell.
        /// </summary>
        private object GetSegmentWidth(List<double> segmentWidths)
        {
            if (segmentWidths.Count == 0)
            {
                return null;
            }
            else if (segmentWidths.Count == 1)
            {
                if (segmentWidths[0] == 0.0)
                {
                    return null;
                }
                return segmentWidths[0];
            }
            else
            {
                return CablemanagerUtils.Varies;
            }
        }

        /// <summary>
        /// Unlike the numeric helpers, a single empty code is returned as it is, and no values give
        /// string.Empty.
        /// </summary>
        private object GetSegregationCode(List<string> segregationCodes)
        {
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
                return CablemanagerUtils.Varies;
            }
        }

        /// <summary>
        /// A class to filter selection in the Revit GUI to only Conduits
        /// </summary>
        private class SelectionFilter : ISelectionFilter
        {
            /// <summary>
            /// Only conduits can be highlighted or picked during PickObjects.
            /// </summary>
            public bool AllowElement(Element element)
            {
                if (element is Conduit)
                {
                    return true;
                }
                else return false;
            }

            /// <summary>
            /// Returns false for every reference, so picking works only through AllowElement.
            /// </summary>
            public bool AllowReference(Reference reference, XYZ position)
            {
                return false;
            }
        }
    }
}
