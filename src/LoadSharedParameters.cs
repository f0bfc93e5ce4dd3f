using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Cablemanager.Cablemanager
{
    /// <summary>
    /// Manual mode is needed because CablemanagerParameters.LoadSharedParameters opens its own
    /// Transaction to bind the parameters.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class LoadSharedParameters : IExternalCommand
    {
        /// <summary>
        /// Lets the user browse for the shared parameter file and binds its parameters to their
        /// categories; the dialogs tell how it went.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            CablemanagerParameters.LoadSharedParameters(commandData.Application);
            return Result.Succeeded;
        }
    }
}
