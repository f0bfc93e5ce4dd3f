/*
 * Exports cable trays, conduits, their fittings and a range of electrical device categories from
 * the open Revit model to an Excel workbook with five worksheets. Execute clears the shared
 * Cablemanager lists, initialises CablemanagerSettings from the document, shows the options form,
 * and copies any valid form values over the initialised defaults. For each ticked category it
 * passes the collected elements to Cablemanager, which builds cableways and nodes. It then reads
 * the segregation codes, cableway types, location codes, nodes and cableway segments back from
 * Cablemanager and writes one sheet for each. The workbook is saved to Cablemanager.FileName, and
 * a task dialog reports the counts or the save error.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;

namespace Cablemanager.Cablemanager
{
    /// <summary>
    /// Manual mode leaves transactions to the command; none is opened here because the export only
    /// reads the model and writes a file.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class ExportToCablemanager : IExternalCommand
    {
        /// <summary>
        /// The return value depends only on the dialog result: OK gives Succeeded even when saving
        /// the workbook fails, because that failure is reported in a task dialog rather than
        /// through the Result.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // The application, UI document and database document are taken in turn, so the export
            // always works on the document that is active when the command runs.
            UIApplication uiapp = commandData.Application;
            UIDocument uidoc = uiapp.ActiveUIDocument;
            Document document = uidoc.Document;

            // Clear all previous settings from the lists
            Cablemanager.ClearAllLists();
            // Reset all settings for a new export
            CablemanagerSettings.Initialize(document);

            using ExportToCablemanagerForm form = new ExportToCablemanagerForm();
            // ShowDialog blocks until the form closes, and its result picks one of the three
            // return paths below.
            DialogResult dialogResult = form.ShowDialog();

            if (dialogResult == DialogResult.OK)
            {
                // Validate the values from the form
                double maxFillFactor;
                // TryParse uses the current Windows culture's separators; text that does not
                // parse, including an empty box, leaves the fill factor that Initialize set.
                if (double.TryParse(form.MaxFillFactorTextBox.Text, out maxFillFactor))
                {
                    CablemanagerSettings.SetDefaultFillFactor(maxFillFactor);
                }

                double maxWeightFactor;
                // As with the fill factor, a weight factor that does not parse is skipped, so the
                // default from Initialize stays in effect.
                if (double.TryParse(form.MaxWeightFactorTextBox.Text, out maxWeightFactor))
                {
                    CablemanagerSettings.SetDefaultWeightFactor(maxWeightFactor);
                }

                // An empty segregation code box leaves the default segregation code unchanged
                // instead of setting it to an empty string.
                if (!string.IsNullOrEmpty(form.SegregationCodeTextBox.Text))
                {
                    CablemanagerSettings.SetDefaultSegregationCode(form.SegregationCodeTextBox.Text);
                }

                // The combo box Text is read, so a typed value is used as well as a picked item;
                // an empty text keeps the existing installation method.
                if (!string.IsNullOrEmpty(form.ReferenceInstallationMethodComboBox.Text))
                {
                    CablemanagerSettings.SetDefaultInstallationMethod(form.ReferenceInstallationMethodComboBox.Text);
                }

                // Retrieve the checkbox state and add it to the list
                CablemanagerSettings.UseBuildingInNaming = form.BuildingCheckBox.Checked;
                // True collects every matching element in the project; false limits each collector
                // to elements in the active view (see GetAllElementsOfCategory).
                bool selectAllInProject = form.ProjectRadioButton.Checked;

                // Collect and store nodes based on the checkboxes
                if (form.CableTraysCheckBox.Checked)
                {
                    // Individually storing the Node lists for Cable trays
                    foreach (Element element in GetAllElementsOfCategory(document, selectAllInProject, BuiltInCategory.OST_CableTray))
                    {
                        // Every element of the tray category is passed on, without a type check,
                        // so each tray becomes a cableway before any fitting is handled.
                        Cablemanager.CreateCableway(element);
                    }
                    // Fittings are read only after all trays of this category have been passed to
                    // CreateCableway, so ConnectCablewayNodes runs with every tray already in
                    // Cablemanager.
                    foreach (Element element in GetAllElementsOfCategory(document, selectAllInProject, BuiltInCategory.OST_CableTrayFitting))
                    {
                        // The pattern match skips any element in the fitting category that is not
                        // a FamilyInstance; such elements are ignored without a message.
                        if (element is FamilyInstance fitting)
                        {
                            Cablemanager.ConnectCablewayNodes(fitting);
                        }
                    }
                }
                // Conduits follow the tray pattern: each conduit becomes a cableway first, then
                // each conduit fitting is passed to ConnectCablewayNodes.
                if (form.ConduitsCheckBox.Checked)
                {
                    // Individually storing the Node lists for Conduits
                    foreach (Element element in GetAllElementsOfCategory(document, selectAllInProject, BuiltInCategory.OST_Conduit))
                    {
                        Cablemanager.CreateCableway(element);
                    }
                    foreach (Element element in GetAllElementsOfCategory(document, selectAllInProject, BuiltInCategory.OST_ConduitFitting))
                    {
                        if (element is FamilyInstance fitting)
                        {
                            Cablemanager.ConnectCablewayNodes(fitting);
                        }
                    }
                }
                if (form.ElectricalEquipmentCheckBox.Checked)
                {
                    // Individually storing the Node lists for Electrical equipment
                    foreach (Element element in GetAllElementsOfCategory(document, selectAllInProject, BuiltInCategory.OST_ElectricalEquipment))
                    {
                        // Device categories produce no cableways; each family instance is handed
                        // to CreateEquipmentNodes, and non-instance elements are skipped.
                        if (element is FamilyInstance instance)
                        {
                            Cablemanager.CreateEquipmentNodes(instance);
                        }
                    }
                }
                // The fixture and device blocks below repeat the equipment pattern with a
                // different built-in category each, and the categories do not overlap, so no
                // element is collected by two checkboxes.
                if (form.ElectricalFixturesCheckBox.Checked)
                {
                    // Individually storing the Node lists for Electrical fixtures
                    foreach (Element element in GetAllElementsOfCategory(document, selectAllInProject, BuiltInCategory.OST_ElectricalFixtures))
                    {
                        if (element is FamilyInstance instance)
                        {
                            Cablemanager.CreateEquipmentNodes(instance);
                        }
                    }
                }
                if (form.LightingFixturesCheckBox.Checked)
                {
                    // Individually storing the Node lists for lightning fixtures
                    foreach (Element element in GetAllElementsOfCategory(document, selectAllInProject, BuiltInCategory.OST_LightingFixtures))
                    {
                        if (element is FamilyInstance instance)
                        {
                            Cablemanager.CreateEquipmentNodes(instance);
                        }
                    }
                }
                if (form.LightingDevicesCheckBox.Checked)
                {
                    // Individually storing the Node lists for Lighting Devices
                    foreach (Element element in GetAllElementsOfCategory(document, selectAllInProject, BuiltInCategory.OST_LightingDevices))
                    {
                        if (element is FamilyInstance instance)
                        {
                            Cablemanager.CreateEquipmentNodes(instance);
                        }
                    }
                }
                if (form.CommunicationDevicesCheckBox.Checked)
                {
                    // Individually storing the Node lists for Communication Devices
                    foreach (Element element in GetAllElementsOfCategory(document, selectAllInProject, BuiltInCategory.OST_CommunicationDevices))
                    {
                        if (element is FamilyInstance instance)
                        {
                            Cablemanager.CreateEquipmentNodes(instance);
                        }
                    }
                }
                if (form.DataDevicesCheckBox.Checked)
                {
                    // Individually storing the Node lists for Data Devices
                    foreach (Element element in GetAllElementsOfCategory(document, selectAllInProject, BuiltInCategory.OST_DataDevices))
                    {
                        if (element is FamilyInstance instance)
                        {
                            Cablemanager.CreateEquipmentNodes(instance);
                        }
                    }
                }
                if (form.FireAlarmCheckBox.Checked)
                {
                    // Individually storing the Node lists for Fire Alarm Devices
                    foreach (Element element in GetAllElementsOfCategory(document, selectAllInProject, BuiltInCategory.OST_FireAlarmDevices))
                    {
                        if (element is FamilyInstance instance)
                        {
                            Cablemanager.CreateEquipmentNodes(instance);
                        }
                    }
                }
                if (form.NurseCallCheckBox.Checked)
                {
                    // Individually storing the Node lists for Nurse Call Devices
                    foreach (Element element in GetAllElementsOfCategory(document, selectAllInProject, BuiltInCategory.OST_NurseCallDevices))
                    {
                        if (element is FamilyInstance instance)
                        {
                            Cablemanager.CreateEquipmentNodes(instance);
                        }
                    }
                }
                if (form.SecurityDevicesCheckBox.Checked)
                {
                    // Individually storing the Node lists for Security Devices
                    foreach (Element element in GetAllElementsOfCategory(document, selectAllInProject, BuiltInCategory.OST_SecurityDevices))
                    {
                        if (element is FamilyInstance instance)
                        {
                            Cablemanager.CreateEquipmentNodes(instance);
                        }
                    }
                }
                if (form.TelephoneDevicesCheckBox.Checked)
                {
                    // Individually storing the Node lists for Telephone Devices
                    foreach (Element element in GetAllElementsOfCategory(document, selectAllInProject, BuiltInCategory.OST_TelephoneDevices))
                    {
                        if (element is FamilyInstance instance)
                        {
                            Cablemanager.CreateEquipmentNodes(instance);
                        }
                    }
                }
                

                // The package lives only in memory until SaveAs, and the using block disposes it
                // afterwards. Sheets appear in the workbook in the order they are added:
                // segregation code, cableway type, location, node, cableway segment.
                using (ExcelPackage excelPackage = new ExcelPackage())
                {
                    // Create tabel for Segregation codes
                    ExcelWorksheet worksheetSegregationCode = excelPackage.Workbook.Worksheets.Add("segregation code");
                    // The header range spans three columns to match the three header strings
                    // passed to CreateHeaders.
                    string headerRangeSegregationCode = "A1:C1";
                    List<string[]> headerRowSegregationCode = new List<string[]>()
                    {
                           new string[] {"Segregation Code", "Description", "Sort Order" }
                    };
                    // Create segregation codes headers
                    CreateHeaders(worksheetSegregationCode, headerRangeSegregationCode, headerRowSegregationCode);
                    // set position and populate data codes
                    int segregationRowNumber = 2; // row starts on row 2
                    // Each code takes one row, starting at row 2 below the header; an empty
                    // collection leaves the sheet with the header only.
                    foreach (SegregationCode segregationCode in Cablemanager.GetSegregationCodes())
                    {
                        // Load data - insert range
                        string dataRange = "A" + segregationRowNumber + ":" + "F" + segregationRowNumber;
                        // LoadFromArrays writes the array from the first cell of the range, so the
                        // three values fill columns A to C of the current row.
                        List<String[]> rowData = new List<String[]>()
                        {
                            new string[] {segregationCode.Name, segregationCode.Description, segregationCode.SortOrder.ToString() }
                        };
                        // Every value is passed as a string, so SortOrder and any other numbers
                        // are stored as text cells.
                        worksheetSegregationCode.Cells[dataRange].LoadFromArrays(rowData);
                        segregationRowNumber++;
                    }

                    // Create tabel for Cableway types
                    ExcelWorksheet worksheetCableway = excelPackage.Workbook.Worksheets.Add("cableway type");
                    // Seven header columns, A to G, match the seven values written for each
                    // cableway type.
                    string headerRangeCableway = "A1:G1";
                    List<string[]> headerRowCableway = new List<string[]>()
                    {
                           new string[] {"Cableway type", "Shape", "Width [mm]", "Depth [mm]", "Diameter [mm]", "Def. fill factor", "Def. weight factor"}
                    };
                    // Create cableway type headers
                    CreateHeaders(worksheetCableway, headerRangeCableway, headerRowCableway);
                    // set position and populate data codes
                    int cablewayRowNumber = 2; // row starts on row 2
                    foreach (CablewayType cablewayType in Cablemanager.GetCablewayTypes())
                    {
                        // Load data - insert range
                        string dataRange = "A" + cablewayRowNumber + ":" + "G" + cablewayRowNumber;
                        // The numeric values are turned into strings with ToString() and no
                        // culture argument, so they follow the current culture, unlike the node
                        // coordinates, which use a fixed Danish culture.
                        List<String[]> rowData = new List<String[]>()
                        {
                            new string[] {cablewayType.Name, cablewayType.Shape, cablewayType.Width.ToString(), cablewayType.Depth.ToString(), cablewayType.Diameter.ToString(), cablewayType.FillFactor.ToString(), cablewayType.WeightFactor.ToString()}
                        };
                        worksheetCableway.Cells[dataRange].LoadFromArrays(rowData);
                        cablewayRowNumber++;
                    }

                    // Create tabel for Locations
                    ExcelWorksheet worksheetLocation = excelPackage.Workbook.Worksheets.Add("location");
                    // The location sheet has a single column, so both the header range and each
                    // data range cover column A only.
                    string headerRangeLocation = "A1:A1";
                    List<string[]> headerRowLocation = new List<string[]>()
                    {
                           new string[] {"LOCATION_CODE" }
                    };
                    // Create location headers
                    CreateHeaders(worksheetLocation, headerRangeLocation, headerRowLocation);
                    // set position and populate data codes
                    int locationRowNumber = 2; // row starts on row 2
                    // Each location code is written as one row, starting at A2.
                    foreach (string locationCode in Cablemanager.GetLocationCodes())
                    {
                        // Load data - insert range
                        string dataRange = "A" + locationRowNumber + ":" + "A" + locationRowNumber;
                        List<String[]> rowData = new List<String[]>()
                        {
                            new string[] {locationCode}
                        };
                        worksheetLocation.Cells[dataRange].LoadFromArrays(rowData);
                        locationRowNumber++;
                    }

                    // Create tabel for Nodes
                    ExcelWorksheet worksheetNode = excelPackage.Workbook.Worksheets.Add("node");
                    // Six header columns, A to F, match the name, description, location code and
                    // three coordinates written for each node.
                    string headerRangeNode = "A1:F1";
                    List<string[]> headerRowNode = new List<string[]>()
                    {
                           new string[] {"Node name", "Description", "Location code", "X [m]", "Y [m]", "Z [m]"}
                    };
                    // Create node headers
                    CreateHeaders(worksheetNode, headerRangeNode, headerRowNode);
                    // set position and populate data codes
                    int nodeRowNumber = 2; // row starts on row 2
                    // Culture info for danish (,)
                    CultureInfo danishCulture = new CultureInfo("da-DK");
                    // The parameterless XYZ is the origin (0,0,0). If neither base point radio
                    // button is checked, the offset stays zero and node points are written as they
                    // are stored in Revit.
                    XYZ basePointOffset = new XYZ();

                    // Set Base Point origin
                    if (form.ProjectBasePointRadioButton.Checked)
                    {
                        // Store the unshared project base point location
                        BasePoint projectLocation = new FilteredElementCollector(document).OfClass(typeof(BasePoint)).Cast<BasePoint>().FirstOrDefault(bp => !bp.IsShared);
                        // When no matching base point is found, the offset stays at the origin
                        // rather than failing.
                        if (projectLocation != null)
                        {
                            basePointOffset = projectLocation.Position;
                        }
                    }
                    else if (form.SurveyBasePointRadioButton.Checked)
                    {
                        // Store the shared survey base point location
                        BasePoint surveyPoint = new FilteredElementCollector(document).OfClass(typeof(BasePoint)).Cast<BasePoint>().FirstOrDefault(bp => bp.IsShared);
                        // If the survey point is missing, the zero offset is kept, as in the
                        // project base point branch.
                        if (surveyPoint != null)
                        {
                            basePointOffset = surveyPoint.Position;
                        }
                    }

                    // Each node gives one row. The offset is a plain vector subtraction with no
                    // rotation. For example, a node at X = 50 ft with the base point at X = 10 ft
                    // gives 40 ft, which converts to about 12.19 m and is written as "12,19"
                    // because the Danish culture uses a comma.
                    foreach (Node node in Cablemanager.GetNodes())
                    {
                        // Load data - insert range
                        string dataRange = "A" + nodeRowNumber + ":" + "F" + nodeRowNumber;
                        // Compensate for moving from model space to project space
                        XYZ offsetAdjustedNodePositon = node.Point - basePointOffset;
                        // Convert values from feet to metric and format with 2 decimals
                        List<String[]> rowData = new List<String[]>()
                        {
                            new string[] {
                                node.Name, 
                                node.Description, 
                                node.LocationCode, 
                                CablemanagerUtils.ConvertValueToMeters(offsetAdjustedNodePositon.X, 2).ToString("0.00", danishCulture),
                                CablemanagerUtils.ConvertValueToMeters(offsetAdjustedNodePositon.Y, 2).ToString("0.00", danishCulture),
                                CablemanagerUtils.ConvertValueToMeters(offsetAdjustedNodePositon.Z, 2).ToString("0.00", danishCulture)
                                }
                        };
                        // The six strings fill columns A to F of the current node row.
                        worksheetNode.Cells[dataRange].LoadFromArrays(rowData);
                        nodeRowNumber++;
                    }

                    // Create tabel for Cableway segment
                    ExcelWorksheet worksheetCablewaySegment = excelPackage.Workbook.Worksheets.Add("cableway segment");
                    // Sixteen header columns, A to P, match the sixteen values written for each
                    // segment row.
                    string headerRangeCablewaySegment = "A1:P1";
                    List<string[]> headerRowCablewaySegment = new List<string[]>()
                    {
                           new string[] {"From node", "To node", "Node connection description", "Offset From X [m]", "Offset From Y [m]", "Offset From Z [m]", "Offset To X [m]", "Offset To Y [m]", "Offset To Z [m]", "Cableway type", "Weight factor", "Segment name", "Cableway fill %", "Segregation code", "Reference installation method", "Fill factor"}
                    };
                    // Create cableway segment headers
                    CreateHeaders(worksheetCablewaySegment, headerRangeCablewaySegment, headerRowCablewaySegment);
                    // set position and populate data codes
                    int cablewaySegmentRowNumber = 2; // row starts on row 2

                    // The sheet has one row for each segment, not for each cableway: a cableway
                    // with three segments produces three rows that repeat the same from and to
                    // node names.
                    foreach (Cableway cableway in Cablemanager.GetCableways())
                    {
                        foreach (Segment cablewaySegment in cableway.GetSegments())
                        {
                            // Load data - insert range
                            string dataRange = "A" + cablewaySegmentRowNumber + ":" + "P" + cablewaySegmentRowNumber;
                            // The element id goes into the connection description column, and the
                            // six offset columns are always "0". Fill % is the segment width over
                            // the cableway width times 100; for example, 100 over 400 gives "25".
                            // The installation method and fill factor come from the segment, but
                            // the weight factor comes from the cableway type.
                            List<String[]> rowData = new List<String[]>()
                        {
                            new string[] {cableway.FromNode.Name, cableway.ToNode.Name, cableway.ElementId.ToString(), "0", "0", "0", "0", "0", "0", cableway.CablewayType.Name , cableway.CablewayType.WeightFactor.ToString(), cablewaySegment.Name, (cablewaySegment.Width / cableway.Width * 100).ToString(), cablewaySegment.SegregationCode.Name, cablewaySegment.InstallationMethod, cablewaySegment.FillFactor.ToString()}
                        };
                            // Loading at the row's first cell writes all sixteen values across
                            // columns A to P.
                            worksheetCablewaySegment.Cells[dataRange].LoadFromArrays(rowData);
                            // The row counter is shared across all cableways, so segments of
                            // successive cableways follow each other with no gap. After this loop
                            // every sheet has its columns autofitted and its header row frozen.
                            cablewaySegmentRowNumber++;
                        }
                    }


                    // Resize all the column in all the worksheets
                    foreach (ExcelWorksheet excelWorksheet in excelPackage.Workbook.Worksheets)
                    {
                        // Resize all the columns in the column
                        excelWorksheet.Cells.AutoFitColumns();
                        // Freeze header row
                        excelWorksheet.View.FreezePanes(2, 1);
                    }

                    // Convert filename string to fileinfo object
                    FileInfo excelFile = new FileInfo(Cablemanager.FileName);
                    // The FileInfo is built before the try, so only the save and the building of
                    // the success message are covered by the catch.
                    try
                    {
                        // SaveAs writes the whole workbook to the path; any exception it throws,
                        // for example because the target file is open elsewhere, is shown in the
                        // catch branch below.
                        excelPackage.SaveAs(excelFile);
                        // Show message when export completes
                        TaskDialogIcon taskDialogIcon = CablemanagerUtils.GetTaskDialogIcon();
                        string mainInstruction = "Export successful";
                        // The counts come from Cablemanager's own totals, not from the number of
                        // rows written. On the segment sheet the two can differ, because the sheet
                        // has one row per segment.
                        string mainContent = $"Segregation code(s) exported: {Cablemanager.GetSegregationCodeCount()}";
                        mainContent += $"\nCableway type(s) exported: {Cablemanager.GetCablewayTypeCount()}";
                        mainContent += $"\nLocation code(s) exported: {Cablemanager.GetLocationCodeCount()}";
                        mainContent += $"\nNode(s) exported: {Cablemanager.GetNodeCount()}";
                        mainContent += $"\nCableway(s) exported: {Cablemanager.GetCablewayCount()}";

                        ShowTaskDialog(taskDialogIcon, mainInstruction, mainContent);
                    }
                    catch (Exception ex)
                    {
                        // Only the exception message is shown; the command continues and still
                        // returns Succeeded.
                        TaskDialogIcon taskDialogIcon = CablemanagerUtils.GetTaskDialogIcon();
                        string mainInstruction = "File not saved";
                        string mainContent = ex.Message;

                        ShowTaskDialog(taskDialogIcon, mainInstruction, mainContent);
                    }
                }

                // Reached after OK whether the save worked or not; the outcome is known only from
                // the task dialog.
                return Result.Succeeded;
            }
            else if (dialogResult == DialogResult.Cancel)
            {
                // User cancelled the operation
                return Result.Cancelled;
            }
            else
            {
                // Handle any other cases (e.g., form closed without selecting OK or Cancel)
                return Result.Failed;
            }
        }

        /// <summary>
        /// Returns a collector that is not run until it is enumerated, so each foreach in Execute
        /// runs its own query. WhereElementIsNotElementType drops family and element types, leaving
        /// placed instances only.
        /// </summary>
        private FilteredElementCollector GetAllElementsOfCategory(Document document, bool selectAllInProject, BuiltInCategory builtInCategory)
        {
            if (selectAllInProject == true)
            {
                // Create a FilteredElementCollector to collect all elements of the specfied category
                return new FilteredElementCollector(document).OfCategory(builtInCategory).WhereElementIsNotElementType();
            }

            // Select only elements of the specified category in the active view
            ElementId viewId = document.ActiveView.Id;
            // A collector built with a view id returns only elements visible in that view, so
            // hidden or cropped-out elements are not exported.
            return new FilteredElementCollector(document, viewId).OfCategory(builtInCategory).WhereElementIsNotElementType();
        }

        // Helper method to show TaskDialog, also for the import's messages
        internal static void ShowTaskDialog(TaskDialogIcon icon, string mainInstruction, string mainContent, string title = "Export To Cablemanager")
        {
            // Display the message using a TaskDialog
            TaskDialog taskDialog = new TaskDialog(title)
            {
                MainIcon = icon,
                TitleAutoPrefix = false,
                CommonButtons = TaskDialogCommonButtons.Ok,
                MainInstruction = mainInstruction,
                MainContent = mainContent
            };
            // Show blocks until the user presses OK. TitleAutoPrefix false stops Revit from adding
            // its prefix, so the title appears exactly as passed, with "Export To Cablemanager" as
            // the default.
            taskDialog.Show();
        }

        /// <summary>
        /// Writes one header row into the given range and shades it light grey. The range must span
        /// as many columns as the header array, otherwise the styling and the text will not line
        /// up. The pattern type is set to Solid before the colour, because EPPlus applies a
        /// background colour only to a filled pattern.
        /// </summary>
        static void CreateHeaders(ExcelWorksheet worksheet, string headerRange, List<string[]> headerRow)
        {
            // Add Type names to header
            worksheet.Cells[headerRange].LoadFromArrays(headerRow);
            // Set fill style
            worksheet.Cells[headerRange].Style.Fill.PatternType = ExcelFillStyle.Solid;
            // Add fill color
            worksheet.Cells[headerRange].Style.Fill.BackgroundColor.SetColor(Color.LightGray);
        }

    }




}
