/*
 * Builds an in-memory model of cableways, nodes, location codes, segregation codes and cableway
 * types from Revit elements, held in static lists that every method shares and that only
 * ClearAllLists empties. CreateCableway wraps an element in a Cableway, and GetOrCreateNode turns
 * one connector of a cable tray or conduit into a node, reusing any node whose point almost equals
 * the connector origin. ConnectCablewayNodes then puts one node on a fitting and moves the ends of
 * cableways found at its connectors onto that node, so it only has effect after those cableways
 * exist. Equipment connectors get nodes of their own, and codes and types are deduplicated into
 * lists read back through the getters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;


namespace Cablemanager.Cablemanager
{
    class Cablemanager
    {
        /// <summary>
        /// Being static, these lists keep their contents across calls until ClearAllLists runs; the
        /// getters hand out these same list objects, so callers see later additions.
        /// </summary>
        private static readonly List<Cableway> s_cableways = new List<Cableway>();
        private static readonly List<Node> s_nodes = new List<Node>();
        private static readonly List<string> s_locationCodes = new List<string>();
        private static readonly List<SegregationCode> s_segregationCodes = new List<SegregationCode>();
        private static readonly List<CablewayType> s_cablewayTypes = new List<CablewayType>();

        static internal string FileName { get; set; } = null;

        static internal void CreateCableway(Element element)
        {
            var cableway = new Cableway(element);
            s_cableways.Add(cableway);
        }

       /// <summary>
       /// Empties all five shared lists; FileName keeps its value.
       /// </summary>
       static internal void ClearAllLists()
        {
            s_cableways.Clear();
            s_nodes.Clear();
            s_locationCodes.Clear();
            s_segregationCodes.Clear();
            s_cablewayTypes.Clear();
        }

        /// <summary>
        /// Does nothing for a fitting without an MEP model. The node point is the origin of a
        /// connected family instance when the fitting is a transition that has one, and otherwise
        /// the average of the fitting's connector origins.
        /// </summary>
        static internal void ConnectCablewayNodes(FamilyInstance fitting)
        {
            var mepModel = fitting.MEPModel;
            if (mepModel is not null)
            {
                var midpoint = fitting.GetTransform().Origin;
                var elementId = fitting.Id;
                var connectorManager = mepModel.ConnectorManager;
                var connectors = connectorManager.Connectors;

                if (FittingIsTransition(fitting) && TransitionIsConnectedToFitting(connectors, out var connectedFitting))
                {
                    // The transition takes the position and id of the neighbouring fitting, so
                    // both end up on one node and the description names the neighbour.
                    midpoint = connectedFitting.GetTransform().Origin;
                    elementId = connectedFitting.Id;

                }
                else
                {
                    // Averages the connector origins; for example connectors at (0,0,0) and
                    // (2,0,0) give a midpoint of (1,0,0).
                    var total = new XYZ();

                    int count = 0;
                    foreach (Connector c in connectors)
                    {
                        total += c.Origin;
                        count++;
                    }

                    midpoint = total / count;
                }


                // When a node already lies at the midpoint it is reused as it is, and no name,
                // description or location code is built.
                if (!NodeExists(midpoint, out Node node))
                {
                    string description = $"Cable Tray Fitting - {elementId}";
                    // A missing parameter or value gives an empty string, which is still recorded
                    // as a location code.
                    string locationCode = fitting.get_Parameter(BuiltInParameter.RBS_MEP_SYSTEM_LOCATION_CODE)?.AsValueString()?.ToUpper() ?? "";

                    // Add location code if it doesn't exist in the list
                    if (!s_locationCodes.Contains(locationCode))
                    {
                        s_locationCodes.Add(locationCode);
                    }

                    // Name and description both use the id of the fitting that holds the node.
                    long id_value = elementId.Value;

                    string name;
                    // For fitting id 1234 with location code "L2", building "B1" gives
                    // "B1_L2_1234" when the building setting is on, and "L2_1234" when it is off.
                    if (CablemanagerSettings.UseBuildingInNaming)
                    {
                        string building = GetBuildingParameterValue(fitting);
                        name = $"{building}_{locationCode}_{id_value}";
                    }
                    else
                    {
                        name = $"{locationCode}_{id_value}";
                    }
                    node = new Node(midpoint, name, description, locationCode);
                    s_nodes.Add(node);
                }

                //Look for cableway nodes to attach to this new fitting node
                foreach (Connector connector in connectors)
                {
                    // For each connector whose origin matches a node, every cableway ending at
                    // that point has the end replaced by the fitting node and the old end node is
                    // dropped from the list; the else-if moves only the From end when both ends
                    // match.
                    if (NodeExists(connector.Origin, out Node fittingNode))
                    {
                        foreach (Cableway cableway in s_cableways)
                        {
                            if (cableway.FromNode.Point.IsAlmostEqualTo(fittingNode.Point))
                            {
                                s_nodes.Remove(cableway.FromNode);
                                cableway.FromNode = node;
                            }
                            else if (cableway.ToNode.Point.IsAlmostEqualTo(fittingNode.Point))
                            {
                                s_nodes.Remove(cableway.ToNode);
                                cableway.ToNode = node;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the family's part type as an integer, with -1 when the parameter is missing, and
        /// counts only the values 39 and 47 as transitions.
        /// </summary>
        private static bool FittingIsTransition(FamilyInstance fitting)
        {
            var family = fitting.Symbol.Family;

            if (family is not null)
            {
                int familyType = family.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.FAMILY_CONTENT_PART_TYPE)?.AsInteger() ?? -1;

                if (familyType == 39 || familyType == 47)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Scans each connector's connected references and returns the first owner that is a
        /// FamilyInstance; cable trays and conduits are not family instances, so they are passed
        /// over.
        /// </summary>
        private static bool TransitionIsConnectedToFitting(ConnectorSet connectors, out FamilyInstance connectedFitting)
        {
            foreach (Connector connector in connectors)
            {
                var allRefs = connector.AllRefs;

                if (!allRefs.IsEmpty)
                {
                    foreach (Connector c in allRefs)
                    {
                        if (c.Owner is FamilyInstance fitting)
                        {

                            connectedFitting = fitting;
                            return true;
                        }
                    }
                }
            }

            connectedFitting = null;
            return false;
        }

        /// <summary>
        /// Adds one node per connector with no NodeExists check, so an equipment node can share a
        /// point with an existing node. An exception while building one connector's node skips just
        /// that connector.
        /// </summary>
        internal static void CreateEquipmentNodes(FamilyInstance familyInstance)
        {
            var mepModel = familyInstance.MEPModel;
            if (mepModel is not null)
            {
                var connectorManager = mepModel.ConnectorManager;
                if (connectorManager is not null)
                {
                    foreach (Connector connector in connectorManager.Connectors)
                    {
                        try
                        {

                            XYZ point = connector.Origin;

                            string name = familyInstance.Name;
                            long categoryId = familyInstance.Category.Id.Value;
                            long elementId = familyInstance.Id.Value;

                            // For electrical equipment, a non-empty circuit name replaces the
                            // instance name in the description; the node name does not use it.
                            if (categoryId == (long)BuiltInCategory.OST_ElectricalEquipment)
                            {
                                // For electrical equipment, use the name parameter for both symbol name and description
                                var circuitNameParameter =
                                    familyInstance.get_Parameter(BuiltInParameter.RBS_ELEC_CIRCUIT_NAME)?.AsValueString();
                                if (!string.IsNullOrEmpty(circuitNameParameter))
                                {
                                    name = circuitNameParameter;
                                }
                            }


                            // For example "Panel A - 5678" for an instance named "Panel A" with id
                            // 5678.
                            string desc = $"{name} - {elementId}";

                            string locationCode = familyInstance.get_Parameter(BuiltInParameter.RBS_MEP_SYSTEM_LOCATION_CODE)
                                ?.AsValueString()?.ToUpper() ?? "";

                            // Fallback to WBS number if location code is empty
                            if (string.IsNullOrEmpty(locationCode))
                            {
                                locationCode = familyInstance.get_Parameter(BuiltInParameter.ASSEMBLY_CODE)
                                    ?.AsValueString()?.ToUpper() ?? "";
                            }

                            // Add location code if it doesn't exist in the list
                            if (!s_locationCodes.Contains(locationCode))
                            {
                                s_locationCodes.Add(locationCode);
                            }

                            string nodeName;
                            // Connector 2 of element 5678 with code "L2" gives "L2_5678-2", or
                            // "B1_L2_5678-2" with the building setting on.
                            if (CablemanagerSettings.UseBuildingInNaming)
                            {
                                string building = GetBuildingParameterValue(familyInstance);
                                nodeName = $"{building}_{locationCode}_{elementId}-{connector.Id}";
                            }
                            else
                            {
                                nodeName = $"{locationCode}_{elementId}-{connector.Id}";
                            }

                            var node = new Node(point, nodeName, desc, locationCode);
                            s_nodes.Add(node);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only cable trays and conduits are handled; any other element, or an index that Lookup
        /// resolves to no connector, returns null. The index is a connector id passed to Lookup,
        /// not a position in a list.
        /// </summary>
        static internal Node GetOrCreateNode(Element element, int index)
        {
            ConnectorManager connectorManager = null;

            if (element is CableTray cableTray)
            {
                connectorManager = cableTray.ConnectorManager;
            }
            else if (element is Conduit conduit)
            {
                connectorManager = conduit.ConnectorManager;
            }

            if (connectorManager is not null)
            {
                var connector = connectorManager.Lookup(index);
                if (connector is not null)
                {
                    XYZ point = connector.Origin;

                    // Check if the node already exists
                    if (NodeExists(point, out Node node))
                    {
                        return node;
                    }

                    string description = $"Cableway - {element.Id}";

                    // For cableways the service type is used as the location code, not the system
                    // location code. A missing or empty service type gives an empty code.
                    string locationCode = element.get_Parameter(BuiltInParameter.RBS_CTC_SERVICE_TYPE)
                        ?.AsValueString()?.ToUpper() ?? "";


                    // Add location code if it doesn't exist in the list
                    if (!s_locationCodes.Contains(locationCode))
                    {
                        s_locationCodes.Add(locationCode);
                    }

                    long id_value = element.Id.Value;

                    string name;
                    if (CablemanagerSettings.UseBuildingInNaming)
                    {
                        string building = GetBuildingParameterValue(element);
                        // For element 1234 at connector index 0 with service type "power", this
                        // gives "B1_POWER_1234-0".
                        name = $"{building}_{locationCode}_{id_value}-{index}";
                    }
                    else
                    {
                        name = $"{locationCode}_{id_value}-{index}";
                    }
                    node = new Node(point, name, description, locationCode);
                    s_nodes.Add(node);

                    return node;
                }
            }

            return null;
        }

        /// <summary>
        /// Matching is by exact, case-sensitive name; a new code is built with an empty string and
        /// 1 as its other two constructor arguments.
        /// </summary>
        internal static SegregationCode GetOrCreateSegregationCode(string code)
        {
            if (SegregationCodeExists(code, out SegregationCode existingCode))
            {
                return existingCode;
            }

            var newCode = new SegregationCode(code, "", 1);
            s_segregationCodes.Add(newCode);
            return newCode;
        }

        /// <summary>
        /// Names a type from the upper-cased category text and sizes in millimetres, e.g. a 300 by
        /// 100 tray gives "&lt;category&gt;_300x100" and a 25 conduit "&lt;category&gt;_25". Other
        /// elements all share the name "UNKNOWN". Types match by name only, so the fill and weight
        /// factors come from whichever element created the type first.
        /// </summary>
        static internal CablewayType GetOrCreateCablewayType(Element element)
        {
            string categoryName = element.get_Parameter(BuiltInParameter.ELEM_CATEGORY_PARAM_MT).AsValueString().ToUpper();
            string name = "UNKNOWN";
            string sizing = "UNKNOWN";

            double width = 0;
            double height = 0;
            double diameter = 0;

            if (element is CableTray cableTray)
            {
                sizing = "Width/Height";
                width = CablemanagerUtils.ConvertValueToMM(cableTray.Width, 0);
                height = CablemanagerUtils.ConvertValueToMM(cableTray.Height, 0);

                name = $"{categoryName}_{width}x{height}";
            }
            else if (element is Conduit conduit)
            {
                sizing = "Diameter";
                diameter = CablemanagerUtils.ConvertValueToMM(conduit.Diameter, 0);
                name = $"{categoryName}_{diameter}";
            }

            if (CablewayTypesExists(name, out CablewayType existingCablewayType))
            {
                return existingCablewayType;
            }

            var newCablewayType = new CablewayType(name, sizing, width, height, diameter, CablemanagerSettings.GetDefaultFillFactor(), CablemanagerSettings.GetDefaultWeightFactor());
            s_cablewayTypes.Add(newCablewayType);
            return newCablewayType;
        }

        internal static IEnumerable<Cableway> GetCableways()
        {
            return s_cableways;
        }

        internal static IEnumerable<CablewayType> GetCablewayTypes()
        {
            return s_cablewayTypes;
        }

        internal static IEnumerable<string> GetLocationCodes()
        {
            return s_locationCodes;
        }

        internal static IEnumerable<Node> GetNodes()
        {
            return s_nodes;
        }

        internal static IEnumerable<SegregationCode> GetSegregationCodes()
        {
            return s_segregationCodes;
        }

        internal static int GetNodeCount()
        {
            return s_nodes.Count;
        }

        internal static int GetSegregationCodeCount()
        {
            return s_segregationCodes.Count;
        }

        internal static int GetLocationCodeCount()
        {
            return s_locationCodes.Count;
        }

        internal static int GetCablewayCount()
        {
            return s_cableways.Count;
        }

        internal static int GetCablewayTypeCount()
        {
            return s_cablewayTypes.Count;
        }

        /// <summary>
        /// Reads the building parameter by its shared-parameter GUID; a missing parameter or value
        /// gives "?", so node names then begin with "?_".
        /// </summary>
        private static string GetBuildingParameterValue(Element element)
        {
            // Try to get building parameter using GUID
            return element.get_Parameter(CablemanagerParameters.GetGuid(CablemanagerParameter.Building))?.AsString()?.ToUpper() ?? "?";
        }

        /// <summary>
        /// Linear scan returning the first node within IsAlmostEqualTo's default tolerance, so the
        /// cost of each lookup grows with the node count.
        /// </summary>
        private static bool NodeExists(XYZ point, out Node foundNode)
        {
            foreach (var node in s_nodes)
            {
                if (node.Point.IsAlmostEqualTo(point))
                {
                    foundNode = node;
                    return true;
                }
            }
            foundNode = null;
            return false;
        }

        /// <summary>
        /// Exact, case-sensitive comparison, so codes that differ only in case are kept apart.
        /// </summary>
        private static bool SegregationCodeExists(string name, out SegregationCode foundSegregationCode)
        {
            foreach (var segregationCode in s_segregationCodes)
            {
                if (segregationCode.Name == name)
                {
                    foundSegregationCode = segregationCode;
                    return true;
                }
            }
            foundSegregationCode = null;
            return false;
        }

        /// <summary>
        /// Exact name comparison, the key GetOrCreateCablewayType builds from category and size.
        /// </summary>
        private static bool CablewayTypesExists(string name, out CablewayType foundCablewayType)
        {
            foreach (var cablewayType in s_cablewayTypes)
            {
                if (cablewayType.Name == name)
                {
                    foundCablewayType = cablewayType;
                    return true;
                }
            }
            foundCablewayType = null;
            return false;
        }
    }
}
