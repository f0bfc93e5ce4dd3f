/*
 * Maps Cablemanager's shared parameters (segregation code, width, fill factor and installation
 * method for up to five segments, plus a building value) to fixed GUIDs, and reads and writes them
 * on Revit elements. Cable trays use segments 1 to 5, while conduits use only segment 1 and take
 * their width from the built-in Diameter. LoadSharedParameters finds definitions by name in a
 * shared parameter file the user picks, checks the file's groups against the GUID lists, and binds
 * the definitions to project categories. IsValidated then checks that an element carries every
 * GUID it needs. Because the getters and setters find each parameter by GUID, those bindings must
 * exist before the getters and setters run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI;

namespace Cablemanager.Cablemanager
{
    /// <summary>
    /// Holds only static lookups and helpers; the GUID fields declared at the bottom are read,
    /// never assigned, by the methods here.
    /// </summary>
    internal class CablemanagerParameters
    {
        // Place new parameters at the bottom of the lists
        /// <summary>Returns ALL Guids within the Cablemanager application</summary>
        /// <returns>A list of Guids</returns>
        internal static List<Guid> GetAllCablemanagerGuids()
        {
            // The cable tray list already contains all four conduit GUIDs, so it covers every GUID
            // either element kind uses. Its 21 entries are what DefinitionGroupIsValid matches the
            // file's definitions against.
            return GetCableTrayGuids();
        }

        /// <summary>Return ALL Guids for Conduit</summary>
        private static List<Guid> GetConduitGuids()
        {
            // These are the four GUIDs IsValidated requires on a conduit. Segment 1 width is left
            // out because LoadSharedParameters binds that parameter to cable trays only.
            return new List<Guid>
            {
                s_segment1Code,
                s_segment1FillFactor,
                s_segment1InstallationMethod,
                s_building,
            };
        }

        /// <summary>Return ALL Guids for CableTray</summary>
        private static List<Guid> GetCableTrayGuids()
        {
            // Holds 21 GUIDs: four per segment for segments 1 to 5, in the order code, width, fill
            // factor, installation method, and then building. IsValidated requires every one of
            // them on a cable tray.
            return new List<Guid>
            {
                s_segment1Code, s_segment1Width, s_segment1FillFactor, s_segment1InstallationMethod,
                s_segment2Code, s_segment2Width, s_segment2FillFactor, s_segment2InstallationMethod,
                s_segment3Code, s_segment3Width, s_segment3FillFactor, s_segment3InstallationMethod,
                s_segment4Code, s_segment4Width, s_segment4FillFactor, s_segment4InstallationMethod,
                s_segment5Code, s_segment5Width, s_segment5FillFactor, s_segment5InstallationMethod,
                s_building
            };
        }

        /// <summary>Return ALL Parameter names for CableTray</summary>
        /// This must match what it is defined in the following file:
        /// Cablemanager/Support Files/Cablemanager Shared Parameters 20210301.txt
        private static List<string> GetParameterNames()
        {
            // GetDefinition matches these names exactly, case included, against definition names
            // during LoadSharedParameters. The same literals are tested again there to choose each
            // binding's categories, so renaming an entry here needs the matching change in both
            // places.
            return new List<string>
            {
                "Segment 1: Code",
                "Segment 1: Width",
                "Segment 1: Fill Factor",
                "Segment 1: Installation Method",
                "Segment 2: Code",
                "Segment 2: Width",
                "Segment 2: Fill Factor",
                "Segment 2: Installation Method",
                "Segment 3: Code",
                "Segment 3: Width",
                "Segment 3: Fill Factor",
                "Segment 3: Installation Method",
                "Segment 4: Code",
                "Segment 4: Width",
                "Segment 4: Fill Factor",
                "Segment 4: Installation Method",
                "Segment 5: Code",
                "Segment 5: Width",
                "Segment 5: Fill Factor",
                "Segment 5: Installation Method",
                "Building"
            };
        }

        /// <summary>
        /// Translates an enum value to its field GUID for GetParameterValue; None and any value
        /// without a case give Guid.Empty.
        /// </summary>
        internal static Guid GetGuid(CablemanagerParameter cablemanagerParameter)
        {
            switch (cablemanagerParameter)
            {
                case CablemanagerParameter.None:
                    return Guid.Empty;
                case CablemanagerParameter.SegregationCode1:
                    return s_segment1Code;
                case CablemanagerParameter.SegregationWidth1:
                    return s_segment1Width;
                case CablemanagerParameter.SegregationFillFactor1:
                    return s_segment1FillFactor;
                case CablemanagerParameter.SegregationInstallationMethod1:
                    return s_segment1InstallationMethod;
                case CablemanagerParameter.SegregationCode2:
                    return s_segment2Code;
                case CablemanagerParameter.SegregationWidth2:
                    return s_segment2Width;
                case CablemanagerParameter.SegregationFillFactor2:
                    return s_segment2FillFactor;
                case CablemanagerParameter.SegregationInstallationMethod2:
                    return s_segment2InstallationMethod;
                case CablemanagerParameter.SegregationCode3:
                    return s_segment3Code;
                case CablemanagerParameter.SegregationWidth3:
                    return s_segment3Width;
                case CablemanagerParameter.SegregationFillFactor3:
                    return s_segment3FillFactor;
                case CablemanagerParameter.SegregationInstallationMethod3:
                    return s_segment3InstallationMethod;
                case CablemanagerParameter.SegregationCode4:
                    return s_segment4Code;
                case CablemanagerParameter.SegregationWidth4:
                    return s_segment4Width;
                case CablemanagerParameter.SegregationFillFactor4:
                    return s_segment4FillFactor;
                case CablemanagerParameter.SegregationInstallationMethod4:
                    return s_segment4InstallationMethod;
                case CablemanagerParameter.SegregationCode5:
                    return s_segment5Code;
                case CablemanagerParameter.SegregationWidth5:
                    return s_segment5Width;
                case CablemanagerParameter.SegregationFillFactor5:
                    return s_segment5FillFactor;
                case CablemanagerParameter.SegregationInstallationMethod5:
                    return s_segment5InstallationMethod;
                case CablemanagerParameter.Building:
                    return s_building;
                // Reached by enum members not listed above and by casts of undefined integers.
                default:
                    return Guid.Empty;
            }
        }

        /// <summary>Returns the project path GlobalParameter to be used by the calculator</summary>
        /// <returns></returns>
        internal static string GetProjectPathGlobalParameterName()
        {
            // CablemanagerSettings looks this name up with GlobalParametersManager.FindByName. If
            // the name changes, projects holding the old name get a second, newly created global
            // parameter, and the old one is left in place.
            return s_projectPathGlobalParameterName;
        }

        /// <summary>Gets the segregation code for the provided element and segment.</summary>
        /// <param name="element">The element to get info from.</param>
        /// <param name="segmentIndex">The index of the segment information to grab.</param>
        /// <returns></returns>
        internal static string GetSegregationCode(Element element, int segmentIndex)
        {
            // Starts empty so that an unsupported element type or an index outside 1 to 5 falls
            // through to the empty result.
            var code = string.Empty;
            if (element is CableTray cableTray)
            {
                // Each index picks its own segment GUID. The parameter must be bound to the
                // element for get_Parameter to find it, which is what IsValidated checks for
                // trays.
                if (segmentIndex == 1)
                {
                    code = element.get_Parameter(s_segment1Code).AsString();
                }
                else if (segmentIndex == 2)
                {
                    code = element.get_Parameter(s_segment2Code).AsString();
                }
                else if (segmentIndex == 3)
                {
                    code = element.get_Parameter(s_segment3Code).AsString();
                }
                else if (segmentIndex == 4)
                {
                    code = element.get_Parameter(s_segment4Code).AsString();
                }
                else if (segmentIndex == 5)
                {
                    code = element.get_Parameter(s_segment5Code).AsString();
                }
                // A null or empty stored string becomes string.Empty, so callers never receive
                // null.
                if (!string.IsNullOrEmpty(code)) return code;
            }
            else if (element is Conduit conduit)
            {
                // Conduits have a single segment, so segmentIndex plays no part here and segment 1
                // is always read.
                code = element.get_Parameter(s_segment1Code).AsString();
                if (!string.IsNullOrEmpty(code)) return code;
            }

            return string.Empty;
        }

        /// <summary>Gets the segment width for the provided element and segment.</summary>
        /// <param name="element">The element to get info from.</param>
        /// <param name="segmentIndex">The index of the segment information to grab.</param>
        /// <returns></returns>
        internal static double GetSegmentWidth(Element element, int segmentIndex)
        {
            // An element that is neither a cable tray nor a conduit gets this 0.0 back
            // unconverted.
            var width = 0.0;
            if (element is CableTray cableTray)
            {
                if (segmentIndex == 1)
                {
                    width = element.get_Parameter(s_segment1Width).AsDouble();
                }
                else if (segmentIndex == 2)
                {
                    width = element.get_Parameter(s_segment2Width).AsDouble();
                }
                else if (segmentIndex == 3)
                {
                    width = element.get_Parameter(s_segment3Width).AsDouble();
                }
                else if (segmentIndex == 4)
                {
                    width = element.get_Parameter(s_segment4Width).AsDouble();
                }
                else if (segmentIndex == 5)
                {
                    width = element.get_Parameter(s_segment5Width).AsDouble();
                }

                // Widths are stored in internal units (feet) and returned in millimetres rounded
                // to two decimals; for example, 0.5 ft gives 152.4. An index outside 1 to 5 leaves
                // width at 0, so 0 is returned.
                return CablemanagerUtils.ConvertValueToMM(width, 2);
            }
            else if (element is Conduit conduit)
            {
                // For every segmentIndex, a conduit's width is its built-in Diameter, converted
                // the same way, because conduits have no segment width parameter here.
                return CablemanagerUtils.ConvertValueToMM(conduit.Diameter, 2);
            }

            return width;
        }

        /// <summary>Gets the fill factor for the provided element and segment.</summary>
        /// <param name="element">The element to get info from.</param>
        /// <param name="segmentIndex">The index of the segment information to grab.</param>
        /// <returns></returns>
        internal static double GetSegmentFillFactor(Element element, int segmentIndex)
        {
            // Stays 0.0 for unsupported element types and for tray indexes outside 1 to 5.
            var fillValue = 0.0;
            if (element is CableTray cableTray)
            {
                if (segmentIndex == 1)
                {
                    fillValue = element.get_Parameter(s_segment1FillFactor).AsDouble();
                }
                else if (segmentIndex == 2)
                {
                    fillValue = element.get_Parameter(s_segment2FillFactor).AsDouble();
                }
                else if (segmentIndex == 3)
                {
                    fillValue = element.get_Parameter(s_segment3FillFactor).AsDouble();
                }
                else if (segmentIndex == 4)
                {
                    fillValue = element.get_Parameter(s_segment4FillFactor).AsDouble();
                }
                else if (segmentIndex == 5)
                {
                    fillValue = element.get_Parameter(s_segment5FillFactor).AsDouble();
                }

                // The fill factor goes through the same ConvertValueToMM step as widths.
                // SetSegmentFillFactor stores it with the inverse ConvertMMToInternalUnits, so a
                // value written as 0.4 reads back as 0.4, with at most two decimals kept.
                return CablemanagerUtils.ConvertValueToMM(fillValue, 2);
            }
            else if (element is Conduit conduit)
            {
                // Conduits always read the segment 1 fill factor, whatever segmentIndex is.
                fillValue = element.get_Parameter(s_segment1FillFactor).AsDouble();
                return CablemanagerUtils.ConvertValueToMM(fillValue, 2);
            }

            return fillValue;
        }

        /// <summary>Gets the installation method for the provided element and segment.</summary>
        /// <param name="element">The element to get info from.</param>
        /// <param name="segmentIndex">The index of the segment information to grab.</param>
        /// <returns></returns>
        internal static string GetSegmentInstallationMethod(Element element, int segmentIndex)
        {
            // Starts empty so an unsupported element or an index outside 1 to 5 yields
            // string.Empty.
            var method = string.Empty;
            if (element is CableTray cableTray)
            {
                if (segmentIndex == 1)
                {
                    method = element.get_Parameter(s_segment1InstallationMethod).AsString();
                }
                else if (segmentIndex == 2)
                {
                    method = element.get_Parameter(s_segment2InstallationMethod).AsString();
                }
                else if (segmentIndex == 3)
                {
                    method = element.get_Parameter(s_segment3InstallationMethod).AsString();
                }
                else if (segmentIndex == 4)
                {
                    method = element.get_Parameter(s_segment4InstallationMethod).AsString();
                }
                else if (segmentIndex == 5)
                {
                    method = element.get_Parameter(s_segment5InstallationMethod).AsString();
                }
                // Null or empty text is turned into string.Empty rather than returned.
                if (!string.IsNullOrEmpty(method)) return method;
            }
            else if (element is Conduit conduit)
            {
                // Only segment 1 exists for conduits, so the index is not consulted.
                method = element.get_Parameter(s_segment1InstallationMethod).AsString();
                if (!string.IsNullOrEmpty(method)) return method;
            }

            return string.Empty;
        }

        /// <summary>Sets the segregation code for the provided element and segment.</summary>
        /// <param name="value">The value to set the code.</param>
        /// <param name="element">The element to set info in.</param>
        /// <param name="segmentIndex">The index of the segment information to set.</param>
        internal static void SetSegregationCode(string value, Element element, int segmentIndex)
        {
            // Writing a parameter needs an open transaction, which the caller must provide.
            // Elements that are neither trays nor conduits, and tray indexes outside 1 to 5, are
            // left unchanged. The string is written as given, including an empty one.
            if (element is CableTray cableTray)
            {
                if (segmentIndex == 1)
                {
                    element.get_Parameter(s_segment1Code).Set(value);
                }
                else if (segmentIndex == 2)
                {
                    element.get_Parameter(s_segment2Code).Set(value);
                }
                else if (segmentIndex == 3)
                {
                    element.get_Parameter(s_segment3Code).Set(value);
                }
                else if (segmentIndex == 4)
                {
                    element.get_Parameter(s_segment4Code).Set(value);
                }
                else if (segmentIndex == 5)
                {
                    element.get_Parameter(s_segment5Code).Set(value);
                }
            }
            else if (element is Conduit conduit)
            {
                // Only segment 1 exists on a conduit, so other indexes write nothing.
                if (segmentIndex == 1)
                {
                    element.get_Parameter(s_segment1Code).Set(value);
                }
            }
        }

        /// <summary>Sets the segment width for the provided element and segment.</summary>
        /// <param name="value">The value to set the width.</param>
        /// <param name="element">The element to set info in.</param>
        /// <param name="segmentIndex">The index of the segment information to set.</param>
        internal static void SetSegmentWidth(string value, Element element, int segmentIndex)
        {
            // Text that does not parse as a number under the current culture writes nothing. The
            // number is taken as millimetres, so "150" is stored as about 0.492 ft.
            if (double.TryParse(value, out var d))
            {
                if (element is CableTray cableTray)
                {
                    if (segmentIndex == 1)
                    {
                        element.get_Parameter(s_segment1Width).Set(CablemanagerUtils.ConvertMMToInternalUnits(d));
                    }
                    else if (segmentIndex == 2)
                    {
                        element.get_Parameter(s_segment2Width).Set(CablemanagerUtils.ConvertMMToInternalUnits(d));
                    }
                    else if (segmentIndex == 3)
                    {
                        element.get_Parameter(s_segment3Width).Set(CablemanagerUtils.ConvertMMToInternalUnits(d));
                    }
                    else if (segmentIndex == 4)
                    {
                        element.get_Parameter(s_segment4Width).Set(CablemanagerUtils.ConvertMMToInternalUnits(d));
                    }
                    else if (segmentIndex == 5)
                    {
                        element.get_Parameter(s_segment5Width).Set(CablemanagerUtils.ConvertMMToInternalUnits(d));
                    }
                }
                else if (element is Conduit conduit)
                {
                    // Other indexes are ignored for conduits.
                    if (segmentIndex == 1)
                    {
                        // Conduits are not bound to the Segment 1 Width parameter during loading,
                        // so nothing is written where get_Parameter returns null.
                        element.get_Parameter(s_segment1Width)?.Set(CablemanagerUtils.ConvertMMToInternalUnits(d));
                    }
                }
            }
        }

        /// <summary>Sets the segment diameter for the provided element and segment.</summary>
        /// <param name="value">The value to set the diameter.</param>
        /// <param name="conduit">The conduit to set info in.</param>
        /// <param name="segmentIndex">The index of the segment information to set.</param>
        internal static void SetSegmentDiameter(string value, Conduit conduit, int segmentIndex)
        {
            // Unlike the other setters, this writes a built-in conduit parameter rather than a
            // shared one, so it does not depend on LoadSharedParameters. Unparseable text changes
            // nothing, and segmentIndex is not used.
            if (double.TryParse(value, out var d))
            {
                conduit.get_Parameter(BuiltInParameter.RBS_CONDUIT_DIAMETER_PARAM).Set(CablemanagerUtils.ConvertMMToInternalUnits(d));
            }
        }

        /// <summary>Sets the fill factor for the provided element and segment.</summary>
        /// <param name="value">The value to set the fill factor.</param>
        /// <param name="element">The element to set info in.</param>
        /// <param name="segmentIndex">The index of the segment information to set.</param>
        internal static void SetSegmentFillFactor(string value, Element element, int segmentIndex)
        {
            // Parsed like widths and stored through ConvertMMToInternalUnits, the conversion that
            // GetSegmentFillFactor reverses.
            if (double.TryParse(value, out var d))
            {
                if (element is CableTray cableTray)
                {
                    if (segmentIndex == 1)
                    {
                        element.get_Parameter(s_segment1FillFactor).Set(CablemanagerUtils.ConvertMMToInternalUnits(d));
                    }
                    else if (segmentIndex == 2)
                    {
                        element.get_Parameter(s_segment2FillFactor).Set(CablemanagerUtils.ConvertMMToInternalUnits(d));
                    }
                    else if (segmentIndex == 3)
                    {
                        element.get_Parameter(s_segment3FillFactor).Set(CablemanagerUtils.ConvertMMToInternalUnits(d));
                    }
                    else if (segmentIndex == 4)
                    {
                        element.get_Parameter(s_segment4FillFactor).Set(CablemanagerUtils.ConvertMMToInternalUnits(d));
                    }
                    else if (segmentIndex == 5)
                    {
                        element.get_Parameter(s_segment5FillFactor).Set(CablemanagerUtils.ConvertMMToInternalUnits(d));
                    }
                }
                else if (element is Conduit conduit)
                {
                    // Conduits only accept segment 1.
                    if (segmentIndex == 1)
                    {
                        element.get_Parameter(s_segment1FillFactor).Set(CablemanagerUtils.ConvertMMToInternalUnits(d));
                    }
                }
            }
        }

        /// <summary>Sets the installation method for the provided element and segment.</summary>
        /// <param name="value">The value to set the method.</param>
        /// <param name="element">The element to set info in.</param>
        /// <param name="segmentIndex">The index of the segment information to set.</param>
        internal static void SetSegmentInstallationMethod(string value, Element element, int segmentIndex)
        {
            // The text is not checked against CablemanagerSettings.GetInstallationMethods, so any
            // string is stored.
            if (element is CableTray cableTray)
            {
                if (segmentIndex == 1)
                {
                    element.get_Parameter(s_segment1InstallationMethod).Set(value);
                }
                else if (segmentIndex == 2)
                {
                    element.get_Parameter(s_segment2InstallationMethod).Set(value);
                }
                else if (segmentIndex == 3)
                {
                    element.get_Parameter(s_segment3InstallationMethod).Set(value);
                }
                else if (segmentIndex == 4)
                {
                    element.get_Parameter(s_segment4InstallationMethod).Set(value);
                }
                else if (segmentIndex == 5)
                {
                    element.get_Parameter(s_segment5InstallationMethod).Set(value);
                }
            }
            else if (element is Conduit conduit)
            {
                // Only segment 1 is written for conduits.
                if (segmentIndex == 1)
                {
                    element.get_Parameter(s_segment1InstallationMethod).Set(value);
                }
            }
        }

        /// <summary>Lets the user browse for a shared parameter file and binds its parameters to the project.</summary>
        internal static void LoadSharedParameters(UIApplication uiApp)
        {
            // Get the Document from the provided UI Application
            var doc = uiApp.ActiveUIDocument.Document;

            // Browse for the shared parameter file
            var openFileDialog = new System.Windows.Forms.OpenFileDialog
            {
                Title = "Browse for Shared Parameter File",
                Filter = "Shared Parameter Files (*.txt)|*.txt"
            };
            // Cancelling the dialog returns before the application or the document is changed.
            if (openFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;

            // Set the shared parameter path
            uiApp.Application.SharedParametersFilename = openFileDialog.FileName;

            // Open the shared parameter file
            var definitionFile = uiApp.Application.OpenSharedParameterFile();
            // The chosen file stays set as the application's shared parameter file even if this
            // check rejects it. To pass, the file needs both a General and a Segments group, each
            // holding at least one known GUID.
            if (DefinitionFileIsValid(definitionFile))
            {
                // Get the groups
                var definitionGroups = definitionFile.Groups;

                // Get the bindings
                var bindings = doc.ParameterBindings;

                // Make clones of the current bindings for comparison
                var previousBindingsSize = bindings.Size;

                // Define the cable tray and conduit categories
                var cableTrayAndConduitCategories = new CategorySet();
                // The categories come from the document settings. These three sets decide which
                // element kinds receive each parameter.
                cableTrayAndConduitCategories.Insert(doc.Settings.Categories[BuiltInCategory.OST_CableTray]);
                cableTrayAndConduitCategories.Insert(doc.Settings.Categories[BuiltInCategory.OST_Conduit]);

                // Define the cable tray category
                var cableTrayCategories = new CategorySet();
                // Cable trays alone receive the width parameters and all of segments 2 to 5.
                cableTrayCategories.Insert(doc.Settings.Categories[BuiltInCategory.OST_CableTray]);

                // Define the build category
                var buildingCategories = new CategorySet();
                // Building goes on trays, conduits, their fittings and the listed electrical,
                // lighting and device categories.
                buildingCategories.Insert(doc.Settings.Categories[BuiltInCategory.OST_CableTray]);
                buildingCategories.Insert(doc.Settings.Categories[BuiltInCategory.OST_CableTrayFitting]);
                buildingCategories.Insert(doc.Settings.Categories[BuiltInCategory.OST_Conduit]);
                buildingCategories.Insert(doc.Settings.Categories[BuiltInCategory.OST_ConduitFitting]);
                buildingCategories.Insert(doc.Settings.Categories[BuiltInCategory.OST_ElectricalEquipment]);
                buildingCategories.Insert(doc.Settings.Categories[BuiltInCategory.OST_ElectricalFixtures]);
                buildingCategories.Insert(doc.Settings.Categories[BuiltInCategory.OST_LightingFixtures]);
                buildingCategories.Insert(doc.Settings.Categories[BuiltInCategory.OST_LightingDevices]);
                buildingCategories.Insert(doc.Settings.Categories[BuiltInCategory.OST_CommunicationDevices]);
                buildingCategories.Insert(doc.Settings.Categories[BuiltInCategory.OST_DataDevices]);
                buildingCategories.Insert(doc.Settings.Categories[BuiltInCategory.OST_FireAlarmDevices]);
                buildingCategories.Insert(doc.Settings.Categories[BuiltInCategory.OST_NurseCallDevices]);
                buildingCategories.Insert(doc.Settings.Categories[BuiltInCategory.OST_SecurityDevices]);
                buildingCategories.Insert(doc.Settings.Categories[BuiltInCategory.OST_TelephoneDevices]);

                // Create a transaction
                using (var trans = new Transaction(doc))
                {
                    // All bindings are inserted inside this single transaction and committed
                    // together.
                    trans.Start("Load Shared Parameters");
                    // Every group is searched for every name. Definitions the document bindings
                    // already contain are skipped, and names missing from a group give null and
                    // are skipped too.
                    foreach (DefinitionGroup definitionGroup in definitionGroups)
                    {
                        foreach (var parameterName in GetParameterNames())
                        {
                            // Get the particular definition for the given parameter name
                            var def = GetDefinition(definitionGroup.Definitions, parameterName);

                            // Check if the definition is not null
                            if (def != null && !bindings.Contains(def))
                            {
                                // Create the parameter binding
                                Binding binding;
                                // Building gets the wide category set. The three segment 1
                                // parameters that conduits use go to trays and conduits. Every
                                // other name, including Segment 1: Width, goes to cable trays
                                // only, matching GetConduitGuids. Building is then grouped under
                                // Identity Data, and all others under Segments and Fittings.
                                if (def.Name == "Building") binding = uiApp.Application.Create.NewInstanceBinding(buildingCategories);
                                else if (def.Name == "Segment 1: Code" 
                                         || def.Name == "Segment 1: Fill Factor"
                                         || def.Name == "Segment 1: Installation Method") 
                                    binding = uiApp.Application.Create.NewInstanceBinding(cableTrayAndConduitCategories);
                                else binding = uiApp.Application.Create.NewInstanceBinding(cableTrayCategories);

                                // Filter on the shared parameters
                                if (def.Name == "Building") doc.ParameterBindings.Insert(def, binding, GroupTypeId.IdentityData);
                                else doc.ParameterBindings.Insert(def, binding, GroupTypeId.SegmentsFittings);
                            }
                        }
                    }
                    // Commit the transaction
                    trans.Commit();

                    // The binding count before and after is the only success signal, so when
                    // nothing new was bound, no dialog appears at all.
                    var newBindingsSize = doc.ParameterBindings.Size;
                    if (previousBindingsSize != newBindingsSize)
                    {
                        var taskDialog = new TaskDialog("Load Shared Parameters")
                        {
                            MainIcon = TaskDialogIcon.TaskDialogIconInformation,
                            TitleAutoPrefix = false,
                            CommonButtons = TaskDialogCommonButtons.Ok,
                            MainInstruction = "Parameters loaded",
                            MainContent = "The Shared Parameters was loaded successfully.",
                        };
                        taskDialog.Show();
                    }
                }
            }
            else
            {
                // Shown when no file could be opened or the file failed DefinitionFileIsValid; no
                // transaction is started in that case.
                var taskDialog = new TaskDialog("Load Shared Parameters")
                {
                    MainIcon = TaskDialogIcon.TaskDialogIconWarning,
                    TitleAutoPrefix = false,
                    CommonButtons = TaskDialogCommonButtons.Ok,
                    MainInstruction = "Not a valid file",
                    MainContent = "The Shared Parameter file was not valid.\nPlease select a valid file and try again.",
                };
                taskDialog.Show();
            }
            return;
        }

        /// <summary>
        /// A file passes only if it was opened and has both a group named General and one named
        /// Segments, each containing at least one definition whose GUID is a Cablemanager GUID.
        /// Other groups are not checked here, although LoadSharedParameters then searches all of
        /// them.
        /// </summary>
        private static bool DefinitionFileIsValid(DefinitionFile definitionFile)
        {
            if (definitionFile != null)
            {
                var definitionGroups = definitionFile.Groups;
                var generalDefinitionGroup = definitionGroups["General"];
                var segmentsDefinitionGroup = definitionGroups["Segments"];
                if (generalDefinitionGroup != null && segmentsDefinitionGroup != null)
                {
                    if (DefinitionGroupIsValid(generalDefinitionGroup) && DefinitionGroupIsValid(segmentsDefinitionGroup)) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true at the first ExternalDefinition whose GUID is in the cable tray list, so
        /// one match is enough. Definitions that are not ExternalDefinition are ignored.
        /// </summary>
        private static bool DefinitionGroupIsValid(DefinitionGroup definitionGroup)
        {
            if (definitionGroup != null)
            {
                var cablemanagerGuids = GetAllCablemanagerGuids();
                foreach (Definition definition in definitionGroup.Definitions)
                {
                    if (definition is ExternalDefinition externalDefinition)
                    {
                        var guid = externalDefinition.GUID;
                        if (cablemanagerGuids.Contains(guid)) return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Linear search that returns the first definition whose name equals definitionName
        /// exactly, or null when none does.
        /// </summary>
        private static Definition GetDefinition(Definitions definitions, string definitionName)
        {
            foreach (Definition definition in definitions)
            {
                if (definition.Name == definitionName)
                {
                    return definition;
                }
            }
            return null;
        }

        /// <summary>
        /// Element types other than cable tray and conduit always fail. A cable tray needs all 21
        /// GUIDs from GetCableTrayGuids and a conduit the 4 from GetConduitGuids; extra shared
        /// parameters make no difference.
        /// </summary>
        internal static bool IsValidated(Element element)
        {
            // Retrieve all Guids assigned to a given element
            var guids = new List<Guid>();
            foreach (Parameter parameter in element.Parameters)
            {
                // Only shared parameters are collected, because all the Cablemanager parameters
                // are shared ones identified by GUID.
                if (parameter.IsShared)
                {
                    var guid = parameter.GUID;
                    guids.Add(guid);
                }
            }

            // Validate that all the Cablemanager Guids are assigned to the given element
            if (element is CableTray)
            {
                var ctGuids = GetCableTrayGuids();
                foreach (var guid in ctGuids)
                {
                    // The first missing GUID ends the check with false.
                    if (!guids.Contains(guid)) return false;
                }
            }
            else if (element is Conduit)
            {
                var cGuids = GetConduitGuids();
                foreach (var guid in cGuids)
                {
                    if (!guids.Contains(guid)) return false;
                }
            }
            else
            {
                return false;
            }

            // All the Cablemanager Guids were found
            return true;
        }

        /// <summary>
        /// Finds the parameter by its enum's GUID and boxes the stored value. A double comes back
        /// in internal units, not converted to millimetres as in the Get methods above; a string
        /// comes back as is. The result is null when the parameter is absent, has no value, or uses
        /// another storage type such as Integer or ElementId.
        /// </summary>
        internal static object GetParameterValue(Element element, CablemanagerParameter cablemanagerParameter)
        {
            var guid = GetGuid(cablemanagerParameter);
            var parameter = element.get_Parameter(guid);
            if (parameter != null && parameter.HasValue)
            {
                switch (parameter.StorageType)
                {
                    case StorageType.Double:
                        return parameter.AsDouble();
                    case StorageType.String:
                        return parameter.AsString();
                }
            }

            return null;
        }

        /// <summary>
        /// These GUIDs must equal the ones in the shared parameter file, because lookups, element
        /// validation and the file check all match on them.
        /// </summary>
        private static Guid s_segment1Code = new Guid("701230c0-616c-415f-b983-337614ee9b5d");
        private static Guid s_segment2Code = new Guid("6395c9b1-730b-4bcf-aff4-ba05457651f7");
        private static Guid s_segment3Code = new Guid("39ff6926-78e7-406a-8502-40af33d5effb");
        private static Guid s_segment4Code = new Guid("0ff2c6b7-6aec-4c72-bb4b-81f50d808ff2");
        private static Guid s_segment5Code = new Guid("1fc9bdde-27a2-4a31-96f0-ee5a9542e9f6");
        private static Guid s_segment1Width = new Guid("a20b5510-71c3-45f9-bc37-ea9233f85b52");
        private static Guid s_segment2Width = new Guid("de1e90b1-d739-4919-9839-8810a4d5a831");
        private static Guid s_segment3Width = new Guid("1baa8c06-978c-4995-b150-84799024a1d9");
        private static Guid s_segment4Width = new Guid("1b05b497-1657-4191-bc04-e8d5512e73fe");
        private static Guid s_segment5Width = new Guid("e3c0cecb-eff8-49d5-b25b-e068a2aa3c5d");
        private static Guid s_segment1FillFactor = new Guid("96da6b6e-ca8f-4864-a6c7-408a74984fd1");
        private static Guid s_segment2FillFactor = new Guid("59466bf4-669b-493f-9995-3adc4ab6f81c");
        private static Guid s_segment3FillFactor = new Guid("8e1b2896-1b49-41f8-a7f5-8beee553b80e");
        private static Guid s_segment4FillFactor = new Guid("d3771bdf-a425-455e-a2be-b24ec1e3166f");
        private static Guid s_segment5FillFactor = new Guid("e6f644d6-cd67-4179-bc8b-78e054fa2845");
        private static Guid s_segment1InstallationMethod = new Guid("4a4fedcf-5635-48cc-9694-6b564cf78fff");
        private static Guid s_segment2InstallationMethod = new Guid("25b21e2b-98a6-4e21-96a7-faf9cf76e966");
        private static Guid s_segment3InstallationMethod = new Guid("36d2c6db-67be-4211-a438-615cb4a83bf4");
        private static Guid s_segment4InstallationMethod = new Guid("6a613a2a-42ec-4312-9ee5-c39b1c2220f0");
        private static Guid s_segment5InstallationMethod = new Guid("e0d9b22e-89a8-4254-83ea-573a0bf167e1");
        private static Guid s_building = new Guid("449baf7c-0eed-4b21-b2d0-823150209828");
        /// <summary>
        /// Name of the project global parameter in which CablemanagerSettings keeps the project
        /// path.
        /// </summary>
        private static readonly string s_projectPathGlobalParameterName = "CM Project Path";
    }
}
