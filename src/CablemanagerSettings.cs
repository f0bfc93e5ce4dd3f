/*
 * Holds process-wide defaults for fill factor, segregation code, installation method and weight
 * factor, plus a project folder, all in static fields. Initialize stores the active document and
 * reconciles the folder with a string global parameter whose name comes from
 * CablemanagerParameters: an existing non-empty value wins, otherwise the current folder is
 * written to it. SetProjectPath later writes changes back to the same parameter through the stored
 * document, so Initialize must run first.
 */
using System;
using Autodesk.Revit.DB;
using System.IO;
using Autodesk.Revit.UI.Events;

namespace Cablemanager.Cablemanager
{
    internal class CablemanagerSettings
    {
        /// <summary>
        /// Set by Initialize and reused by SetProjectPath. It is shared by all callers until
        /// Initialize runs again with another document.
        /// </summary>
        private static Document s_document;
        private static double s_fillFactor = 1.0;
        private static string s_segregationCode = "NA";
        private static string s_installationMethod = "Area";
        private static double s_weightFactor = 1.0;
        /// <summary>
        /// Starts as the user's Documents folder and is replaced when Initialize finds a non-empty
        /// global parameter value.
        /// </summary>
        private static string s_projectPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        internal static bool UseBuildingInNaming { get; set; } = false;

        private static readonly string[] s_installationMethods =
        {
            "Area",
            "One Layer",
            "One Layer With Spacing",
            "One Layer Triplex",
            "One Layer Incl. Cable Spacing"
        };

        /// <summary>
        /// Opens its own transaction, so it must be called where the document can be modified and
        /// no other transaction is open. It always returns true, even when global parameters are
        /// not allowed and nothing is synchronised.
        /// </summary>
        internal static bool Initialize(Document document)
        {
            s_document = document;

            // Check if project supports global parameters
            var areAllowed = GlobalParametersManager.AreGlobalParametersAllowed(s_document);
            if (areAllowed)
            {
                using (var transaction = new Transaction(s_document))
                {
                    transaction.Start("Global Parameters");
                    var globalParameterName = CablemanagerParameters.GetProjectPathGlobalParameterName();
                    var globalParameterId = GlobalParametersManager.FindByName(s_document, globalParameterName);
                    var parameterValue = new StringParameterValue(s_projectPath);

                    // Check if parameter already exists and get the value
                    if (globalParameterId != ElementId.InvalidElementId)
                    {
                        var globalParameterElement = s_document.GetElement(globalParameterId) as GlobalParameter;
                        if (globalParameterElement != null)
                        {
                            var value = globalParameterElement.GetValue() as StringParameterValue;
                            if (value != null)
                            {
                                var path = value.Value;

                                // Check if project path is valid, otherwise set the project path to the global parameter defined
                                if (!string.IsNullOrEmpty(path))
                                {
                                    // A stored value is taken as is, without the Directory.Exists
                                    // check that SetProjectPath applies.
                                    s_projectPath = path;
                                }
                                else
                                {
                                    // An empty stored value is overwritten with the current
                                    // in-memory path, which is the Documents folder unless it was
                                    // changed earlier.
                                    globalParameterElement.SetValue(parameterValue);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Create a new string global parameter
                        var globalParameter = GlobalParameter.Create(s_document, globalParameterName, SpecTypeId.String.Text);
                        // Grouped under Segments and Fittings in the global parameter list.
                        globalParameter.GetDefinition().SetGroupTypeId(GroupTypeId.SegmentsFittings);
                        globalParameter.SetValue(parameterValue);
                    }

                    transaction.Commit();
                }
            }

            return true;
        }

        internal static double GetDefaultFillFactor()
        {
            return s_fillFactor;
        }

        internal static void SetDefaultFillFactor(double value)
        {
            s_fillFactor = value;
        }

        internal static string GetDefaultSegregationCode()
        {
            return s_segregationCode;
        }

        internal static void SetDefaultSegregationCode(string value)
        {
            s_segregationCode = value;
        }

        internal static string GetDefaultInstallationMethod()
        {
            return s_installationMethod;
        }

        internal static void SetDefaultInstallationMethod(string value)
        {
            s_installationMethod = value;
        }

        internal static double GetDefaultWeightFactor()
        {
            return s_weightFactor;
        }

        internal static void SetDefaultWeightFactor(double value)
        {
            s_weightFactor = value;
        }

        internal static string[] GetInstallationMethods()
        {
            // Returns the array instance itself, so any change a caller makes to an entry is seen
            // by every later caller.
            return s_installationMethods;
        }

        internal static string GetProjectPath()
        {
            return s_projectPath;
        }

        internal static void SetProjectPath(string projectPath)
        {
            // Paths that are not existing directories are ignored silently, leaving both the
            // in-memory path and the global parameter as they were.
            if (Directory.Exists(projectPath))
            {
                s_projectPath = projectPath;

                // Check if project support global parameters
                var areAllowed = GlobalParametersManager.AreGlobalParametersAllowed(s_document);
                // The in-memory path is already updated at this point, so it changes even when the
                // document does not allow global parameters.
                if (areAllowed)
                {
                    using (var transaction = new Transaction(s_document))
                    {
                        transaction.Start("Global Parameters");
                        var globalParameterName = CablemanagerParameters.GetProjectPathGlobalParameterName();
                        var globalParameterId = GlobalParametersManager.FindByName(s_document, globalParameterName);

                        // Check if parameter already exist and update the value
                        if (globalParameterId != ElementId.InvalidElementId)
                        {
                            var globalParameterElement = s_document.GetElement(globalParameterId) as GlobalParameter;
                            if (globalParameterElement != null)
                            {
                                var value = globalParameterElement.GetValue() as StringParameterValue;
                                if (value != null)
                                {
                                    // The existing value object is edited and set back. If the
                                    // parameter holds something other than a string value, nothing
                                    // is written.
                                    value.Value = projectPath;
                                    globalParameterElement.SetValue(value);
                                }
                            }
                        }
                        else // Create a new string global parameter
                        {
                            var globalParameter = GlobalParameter.Create(s_document, globalParameterName, SpecTypeId.String.Text);
                            globalParameter.GetDefinition().SetGroupTypeId(GroupTypeId.SegmentsFittings);
                            var parameterValue = new StringParameterValue(projectPath);
                            globalParameter.SetValue(parameterValue);
                        }

                        transaction.Commit();
                    }
                }
            }
        }
    }
}
