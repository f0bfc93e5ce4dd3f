/*
 * Static helpers that convert between Revit internal length units and millimetres or metres,
 * rounding on the way out.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Cablemanager.Cablemanager
{
    internal static class CablemanagerUtils
    {
        internal const string Varies = "<varies>";

        /// <summary>
        /// Rounds after converting, so 1 ft with 2 digits gives 304.8.
        /// </summary>
        internal static double ConvertValueToMM(double value, int digits)
        {
            var v = UnitUtils.ConvertFromInternalUnits(value, UnitTypeId.Millimeters);
            v = System.Math.Round(v, digits);
            return v;
        }

        /// <summary>
        /// Unrounded inverse of ConvertValueToMM.
        /// </summary>
        internal static double ConvertMMToInternalUnits(double value)
        {
            return UnitUtils.ConvertToInternalUnits(value, UnitTypeId.Millimeters);
        }

        internal static double ConvertValueToMeters(double value, int digits)
        {
            var v = UnitUtils.ConvertFromInternalUnits(value, UnitTypeId.Meters);
            v = System.Math.Round(v, digits);
            return v;
        }

        /// <summary>
        /// Always returns the information icon.
        /// </summary>
        internal static TaskDialogIcon GetTaskDialogIcon()
        {
            return TaskDialogIcon.TaskDialogIconInformation;
        }
    }
}
