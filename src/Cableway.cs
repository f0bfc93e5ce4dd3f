/*
 * Builds an in-memory model of one Revit cable tray or conduit: its id, its two end nodes, its
 * size, a cableway type and up to five segments read from the element's segregation parameters.
 * The constructor fills everything from the element in a fixed order. Size is read before segments
 * because the fallback segment reuses Width. GetSegment turns one numbered slot of parameters into
 * a Segment or null, and GetSegments later hands out the non-null slots in slot order. When no
 * slot yields a segment, a single Segment 1 is built from the settings defaults, so every
 * constructed Cableway has at least one segment.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;

namespace Cablemanager.Cablemanager
{
    /// <summary>
    /// Class to represent a Cableway.
    /// </summary>
    class Cableway
    {
        /// <summary>
        /// Cableway Id.
        /// </summary>
        internal long ElementId { get; }

        /// <summary>
        /// Cableway start Node.
        /// </summary>
        internal Node FromNode { get; set; }

        /// <summary>
        /// Cableway end Node.
        /// </summary>
        internal Node ToNode { get; set; }

        /// <summary>
        /// Cableway width.
        /// </summary>
        internal double Width { get; }

        /// <summary>
        /// Cableway height.
        /// </summary>
        internal double Height { get; }

        /// <summary>
        /// Cableway diameter.
        /// </summary>
        internal double Diameter { get; }

        /// <summary>
        /// Cableway type.
        /// </summary>
        internal CablewayType CablewayType { get; }

        /// <summary>
        /// Cableway 1st Segment.
        /// </summary>
        internal Segment Segment1 { get; }

        /// <summary>
        /// Cableway 2nd Segment.
        /// </summary>
        internal Segment Segment2 { get; }

        /// <summary>
        /// Cableway 3rd Segment.
        /// </summary>
        internal Segment Segment3 { get; }

        /// <summary>
        /// Cableway 4th Segment.
        /// </summary>
        internal Segment Segment4 { get; }

        /// <summary>
        /// Cableway 5th Segment.
        /// </summary>
        internal Segment Segment5 { get; }

        /// <summary>
        /// Cableway constructor.
        /// </summary>
        /// <param name="element"></param>
        internal Cableway(Element element)
        {
            // The Revit element id is kept as its raw long value, so the object holds no reference
            // back to the Revit element after construction.
            ElementId = element.Id.Value;
            // Both end nodes come from Cablemanager.GetOrCreateNode on the same element, with 0
            // passed for the start node and 1 for the end node. These are the only settable
            // properties, so callers can replace the nodes later while every other value stays
            // fixed.
            FromNode = Cablemanager.GetOrCreateNode(element, 0);
            ToNode = Cablemanager.GetOrCreateNode(element, 1);
            // Width has to be assigned before the segment code below runs, because the default
            // Segment 1 built at the end of the constructor takes this value as its width.
            Width = GetWidth(element);
            Height = GetHeight(element);
            Diameter = GetDiameter(element);
            // The type comes from Cablemanager.GetOrCreateCablewayType and is not built here; see
            // CablewayType for the values it carries.
            CablewayType = Cablemanager.GetOrCreateCablewayType(element);

            // Cabletray
            if (element is CableTray)
            {
                // A cable tray is checked for all five slots independently. An empty slot 2 does
                // not stop slot 3 from being read, so GetSegments can return, for example,
                // Segment1 and Segment3 with nothing in between.
                Segment1 = GetSegment(element, 1);
                Segment2 = GetSegment(element, 2);
                Segment3 = GetSegment(element, 3);
                Segment4 = GetSegment(element, 4);
                Segment5 = GetSegment(element, 5);
            }

            // Conduit
            if (element is Conduit)
            {
                // A conduit is read only for slot 1, so Segment2 to Segment5 stay null even if the
                // conduit carries codes for those slots. Any other element type reads no slot at
                // all and always ends in the default segment below.
                Segment1 = GetSegment(element, 1);
            }

            // Check if element has any valid segments
            if (Segment1 == null &&
                Segment2 == null &&
                Segment3 == null &&
                Segment4 == null &&
                Segment5 == null)
            {
                // Create new Segment base on Default values from settings
                string segregationCode = CablemanagerSettings.GetDefaultSegregationCode();
                // This fallback runs for a tray or conduit with no usable slot and for any other
                // element type. For a conduit of diameter d with an empty SegregationCode1,
                // Segment1 becomes ("Segment 1", default code, d, default fill factor, default
                // method). For an unrecognised element type, its width is 0.
                double fillFactor = CablemanagerSettings.GetDefaultFillFactor();
                string installationMethod = CablemanagerSettings.GetDefaultInstallationMethod();
                Segment1 = new Segment("Segment 1", segregationCode, Width, fillFactor, installationMethod);
            }
        }

        /// <summary>
        /// Get width of element.
        /// </summary>
        /// <param name="element"></param>
        private double GetWidth(Element element)
        {
            // A conduit reports its diameter as its width, so Width is non-zero for both trays and
            // round conduits. Any other element type gets 0.
            if (element is CableTray cabletray)
            {
                return cabletray.Width;
            }

            if (element is Conduit conduit)
            {
                return conduit.Diameter;
            }

            return 0;
        }

        /// <summary>
        /// Get height of cabletray.
        /// </summary>
        /// <param name="element"></param>
        private double GetHeight(Element element)
        {
            // Cabletray
            if (element is CableTray cabletray)
            {
                // Only cable trays have a height here; conduits and other elements get 0.
                return cabletray.Height;
            }

            return 0;
        }

        /// <summary>
        /// Get diameter of conduit.
        /// </summary>
        /// <param name="element"></param>
        private double GetDiameter(Element element)
        {
            // Only conduits have a diameter here; trays and other elements get 0. GetSegment also
            // reuses this value as the width of a conduit's Segment 1.
            if (element is Conduit conduit)
            {
                return conduit.Diameter;
            }

            return 0;
        }

        /// <summary>
        /// Get Segment data of element.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="index"></param>
        private Segment GetSegment(Element element, int index)
        {
            // Any exception while reading parameters makes the slot count as absent instead of
            // aborting the constructor. For example, the (string) casts below throw
            // InvalidCastException when a code parameter holds a non-string value, and that lands
            // in the catch and returns null.
            try
            {
                string segregationCode;

                double width;
                double fillFactor;
                string installationMethod;

                // Segment 1
                if (index == 1)
                {
                    // Get parameters
                    segregationCode = (string)CablemanagerParameters.GetParameterValue(element, CablemanagerParameter.SegregationCode1);

                    // Check exists
                    if (string.IsNullOrEmpty(segregationCode))
                    {
                        // A null or empty segregation code marks the slot as unused. No other
                        // parameter of the slot is read in that case.
                        return null;
                    }

                    // Cabletray
                    if (element is CableTray)
                    {
                        // Get values
                        if (CablemanagerParameters.GetParameterValue(element, CablemanagerParameter.SegregationWidth1) is double storedWidth)
                        {
                            width = storedWidth;
                        }
                        else
                        {
                            // For trays the stored width is mandatory: a slot with a code but no
                            // double width gives no segment at all. The fill factor and
                            // installation method below only fall back to defaults.
                            return null;
                        }

                        if (CablemanagerParameters.GetParameterValue(element, CablemanagerParameter.SegregationFillFactor1) is double storedFillFactor)
                        {
                            // A stored fill factor is passed through
                            // CablemanagerUtils.ConvertValueToMM with 2 as the second argument
                            // before use. A missing or non-double value takes the settings default
                            // unchanged.
                            fillFactor = CablemanagerUtils.ConvertValueToMM(storedFillFactor, 2);
                        }
                        else
                        {
                            fillFactor = CablemanagerSettings.GetDefaultFillFactor();
                        }

                        if (CablemanagerParameters.GetParameterValue(element, CablemanagerParameter.SegregationInstallationMethod1) is string storedInstallationMethod)
                        {
                            installationMethod = storedInstallationMethod;
                        }
                        else
                        {
                            // A missing or non-string installation method takes the default from
                            // settings.
                            installationMethod = CablemanagerSettings.GetDefaultInstallationMethod();
                        }

                        return new Segment("Segment 1", segregationCode, width, fillFactor, installationMethod);
                    }
                    // Conduit
                    if (element is Conduit)
                    {
                        // Get values
                        width = GetDiameter(element);
                        // A conduit's Segment 1 ignores the stored width, fill factor and method
                        // parameters. It always uses the conduit diameter, a fill factor of
                        // exactly 1 and the method "Area", and only the code comes from the
                        // element.
                        fillFactor = 1;
                        installationMethod = "Area";
                        return new Segment("Segment 1", segregationCode, width, fillFactor, installationMethod);
                    }
                }

                // Segment 2
                if (index == 2)
                {
                    // Get parameter
                    segregationCode = (string)CablemanagerParameters.GetParameterValue(element, CablemanagerParameter.SegregationCode2);

                    // Check exists
                    if (string.IsNullOrEmpty(segregationCode))
                    {
                        // Slots 2 to 5 have only a cable tray branch. A conduit that has a code
                        // here skips the branch and ends at the final return null.
                        return null;
                    }

                    // Cabeltray
                    if (element is CableTray)
                    {
                        // Get values
                        if (CablemanagerParameters.GetParameterValue(element, CablemanagerParameter.SegregationWidth2) is double storedWidth)
                        {
                            width = storedWidth;
                        }
                        else
                        {
                            return null;
                        }
                        if (CablemanagerParameters.GetParameterValue(element, CablemanagerParameter.SegregationFillFactor2) is double storedFillFactor)
                        {
                            fillFactor = CablemanagerUtils.ConvertValueToMM(storedFillFactor, 2);
                        }
                        else
                        {
                            fillFactor = CablemanagerSettings.GetDefaultFillFactor();
                        }
                        if (CablemanagerParameters.GetParameterValue(element, CablemanagerParameter.SegregationInstallationMethod2) is string storedInstallationMethod)
                        {
                            installationMethod = storedInstallationMethod;
                        }
                        else
                        {
                            installationMethod = CablemanagerSettings.GetDefaultInstallationMethod();
                        }
                        return new Segment("Segment 2", segregationCode, width, fillFactor, installationMethod);
                    }
                }

                // Segment 3
                if (index == 3)
                {
                    // Get parameter
                    segregationCode = (string)CablemanagerParameters.GetParameterValue(element, CablemanagerParameter.SegregationCode3);

                    // Check exists
                    if (string.IsNullOrEmpty(segregationCode))
                    {
                        return null;
                    }

                    // Cabletray
                    if (element is CableTray)
                    {
                        // Get values
                        if (CablemanagerParameters.GetParameterValue(element, CablemanagerParameter.SegregationWidth3) is double storedWidth)
                        {
                            width = storedWidth;
                        }
                        else
                        {
                            return null;
                        }
                        if (CablemanagerParameters.GetParameterValue(element, CablemanagerParameter.SegregationFillFactor3) is double storedFillFactor)
                        {
                            fillFactor = CablemanagerUtils.ConvertValueToMM(storedFillFactor, 2);
                        }
                        else
                        {
                            fillFactor = CablemanagerSettings.GetDefaultFillFactor();
                        }
                        if (CablemanagerParameters.GetParameterValue(element, CablemanagerParameter.SegregationInstallationMethod3) is string storedInstallationMethod)
                        {
                            installationMethod = storedInstallationMethod;
                        }
                        else
                        {
                            installationMethod = CablemanagerSettings.GetDefaultInstallationMethod();
                        }
                        return new Segment("Segment 3", segregationCode, width, fillFactor, installationMethod);
                    }
                }

                // Segment 4
                if (index == 4)
                {
                    // Get parameter
                    segregationCode = (string)CablemanagerParameters.GetParameterValue(element, CablemanagerParameter.SegregationCode4);

                    // Check exists
                    if (string.IsNullOrEmpty(segregationCode))
                    {
                        return null;
                    }

                    // Cabletray
                    if (element is CableTray)
                    {
                        // Get values
                        if (CablemanagerParameters.GetParameterValue(element, CablemanagerParameter.SegregationWidth4) is double storedWidth)
                        {
                            width = storedWidth;
                        }
                        else
                        {
                            return null;
                        }
                        if (CablemanagerParameters.GetParameterValue(element, CablemanagerParameter.SegregationFillFactor4) is double storedFillFactor)
                        {
                            fillFactor = CablemanagerUtils.ConvertValueToMM(storedFillFactor, 2);
                        }
                        else
                        {
                            fillFactor = CablemanagerSettings.GetDefaultFillFactor();
                        }
                        if (CablemanagerParameters.GetParameterValue(element, CablemanagerParameter.SegregationInstallationMethod4) is string storedInstallationMethod)
                        {
                            installationMethod = storedInstallationMethod;
                        }
                        else
                        {
                            installationMethod = CablemanagerSettings.GetDefaultInstallationMethod();
                        }
                        return new Segment("Segment 4", segregationCode, width, fillFactor, installationMethod);
                    }
                }

                // Segment 5
                if (index == 5)
                {
                    // Get parameter
                    segregationCode = (string)CablemanagerParameters.GetParameterValue(element, CablemanagerParameter.SegregationCode5);

                    // Check exists
                    if (string.IsNullOrEmpty(segregationCode))
                    {
                        return null;
                    }

                    // Cabletray
                    if (element is CableTray)
                    {
                        // Get values
                        if (CablemanagerParameters.GetParameterValue(element, CablemanagerParameter.SegregationWidth5) is double storedWidth)
                        {
                            width = storedWidth;
                        }
                        else
                        {
                            return null;
                        }
                        if (CablemanagerParameters.GetParameterValue(element, CablemanagerParameter.SegregationFillFactor5) is double storedFillFactor)
                        {
                            fillFactor = CablemanagerUtils.ConvertValueToMM(storedFillFactor, 2);
                        }
                        else
                        {
                            fillFactor = CablemanagerSettings.GetDefaultFillFactor();
                        }
                        if (CablemanagerParameters.GetParameterValue(element, CablemanagerParameter.SegregationInstallationMethod5) is string storedInstallationMethod)
                        {
                            installationMethod = storedInstallationMethod;
                        }
                        else
                        {
                            installationMethod = CablemanagerSettings.GetDefaultInstallationMethod();
                        }
                        return new Segment("Segment 5", segregationCode, width, fillFactor, installationMethod);
                    }
                }

                // This point is reached for an index outside 1 to 5, or for an element that is
                // neither a tray nor a conduit, or is a conduit asking for slot 2 to 5, once its
                // code check has passed.
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Method to enumerate Cableway Segments.
        /// </summary>
        internal IEnumerable<Segment> GetSegments()
        {
            // The iterator is lazy and walks the slots in order 1 to 5, skipping null ones.
            // Because the constructor guarantees a non-null Segment1 when all slots are empty,
            // enumeration always yields at least one segment.
            if (Segment1 != null)
            {
                yield return Segment1;
            }

            if (Segment2 != null)
            {
                yield return Segment2;
            }

            if (Segment3 != null)
            {
                yield return Segment3;
            }

            if (Segment4 != null)
            {
                yield return Segment4;
            }

            if (Segment5 != null)
            {
                yield return Segment5;
            }
        }
    }
}
