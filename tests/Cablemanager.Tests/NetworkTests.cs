/*
 * Tests how the add-in builds its network, without any dialogs. Each test writes a small model,
 * turns every curve into a cableway and connects fittings to the cableways' end nodes. It then
 * reads back the gathered nodes, cableway types, location codes and segregation codes. Those lists
 * and settings are statics, so every model is opened after clearing them. The cases cover nodes
 * merged at fittings and transitions, ends that meet at one point, names taken from location or
 * assembly codes, default segments, and segments read from shared parameter values.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Cablemanager.Cablemanager;
using Xunit;
using CM = Cablemanager.Cablemanager.Cablemanager;

namespace Cablemanager.Tests
{
    /// <summary>The rules that the export rests on, run on models of the stand-in Revit.</summary>
    public class NetworkTests
    {
        private static Document Model(string text)
        {
            // Clears the lists and sets the naming option the same way each time, so no test sees
            // what an earlier one gathered.
            CM.ClearAllLists();
            CablemanagerSettings.UseBuildingInNaming = false;
            return Revit.Open(Revit.Model(text));
        }

        /// <summary>
        /// Trays carry the lower-case service type l01, which the tests expect upper-cased in
        /// names. The default width gives the type CABLE TRAYS_300x100.
        /// </summary>
        private static string Tray(long id, string start, string end, string width = "0.9842519685039369") =>
            $"CableTray {id}\n  width: {width}\n  height: 0.32808398950131235\n  start: {start}\n  end: {end}\n  text RBS_CTC_SERVICE_TYPE: l01\n";

        /// <summary>
        /// Fittings get location code l02 and one connector line for each point given. Part type 39
        /// marks a transition, as the test below states.
        /// </summary>
        private static string Fitting(long id, string point, int partType, params string[] connectors) =>
            $"FamilyInstance {id}\n  category: OST_CableTrayFitting\n  parttype: {partType}\n  point: {point}\n"
            + string.Concat(connectors.Select(c => $"  connector: {c}\n")) + "  text RBS_MEP_SYSTEM_LOCATION_CODE: l02\n";

        private static Cableway[] Cableways(Document document)
        {
            // Every curve is made into a cableway before any fitting is connected, so each fitting
            // finds the cableway end nodes it merges.
            foreach (var element in new FilteredElementCollector(document).OfClass(typeof(MEPCurve))) CM.CreateCableway(element);
            foreach (var element in new FilteredElementCollector(document).OfClass(typeof(FamilyInstance))) CM.ConnectCablewayNodes((FamilyInstance)element);
            return CM.GetCableways().ToArray();
        }

        [Fact]
        public void EndNodesOfTraysMergeIntoOneNodeAtTheirFitting()
        {
            var cableways = Cableways(Model(Tray(1, "0 0 0", "10 0 0") + Fitting(2, "11 0 0", 5, "10 0 0", "11 1 0") + Tray(3, "11 1 0", "11 10 0")));

            var node = cableways[0].ToNode;
            Assert.Same(node, cableways[1].FromNode);
            Assert.Equal(("L02_2", "Cable Tray Fitting - 2"), (node.Name, node.Description));
            // The merged node sits halfway between the fitting's connectors (10,0,0) and (11,1,0),
            // not at its origin (11,0,0).
            Assert.True(node.Point.IsAlmostEqualTo(new XYZ(10.5, 0.5, 0)));
            // Sorting by the fifth character picks out the id digit in these names, which gives
            // the order 1, 2, 3.
            Assert.Equal(new[] { "L01_1-0", "L02_2", "L01_3-1" }, CM.GetNodes().Select(n => n.Name).OrderBy(n => n[4]).ToArray());
            // The fitting's own location code is gathered along with the trays' codes.
            Assert.Equal(new[] { "L01", "L02" }, CM.GetLocationCodes());
        }

        [Fact]
        public void TransitionJoinedToAFittingSharesThatFittingsNode()
        {
            // Transition 2 (part type 39) is joined to coupling 3, whose origin is the middle of its connectors.
            var cableways = Cableways(Model(Tray(1, "0 0 0", "8 0 0") + Fitting(2, "8.5 0 0", 39, "8 0 0", "9 0 0")
                + Fitting(3, "10 0 0", 5, "9 0 0", "11 0 0") + Tray(4, "11 0 0", "20 0 0", "0.6561679790026247")));

            Assert.Same(cableways[0].ToNode, cableways[1].FromNode);
            Assert.Equal(("L02_3", "Cable Tray Fitting - 3"), (cableways[0].ToNode.Name, cableways[0].ToNode.Description));
            // The three nodes are tray 1's start, the node shared through coupling 3 and tray 4's
            // end. The transition adds no node of its own.
            Assert.Equal(3, CM.GetNodeCount());
        }

        [Fact]
        public void CablewaysMeetingAtOnePointShareANodeAndEqualSizesShareAType()
        {
            var cableways = Cableways(Model(Tray(1, "0 0 0", "10 0 0") + Tray(2, "10 0 0", "20 0 0")
                + "Conduit 3\n  diameter: 0.08202099737532809\n  start: 20 0 0\n  end: 20 0 -5\n"));

            // Ends that meet at (10,0,0) and at (20,0,0) share one node each, named after the
            // earlier element's end: L01_1-1 and L01_2-1.
            Assert.Same(cableways[0].ToNode, cableways[1].FromNode);
            Assert.Same(cableways[1].ToNode, cableways[2].FromNode);
            // The conduit has no service type, so its lower end node is named _3-1.
            Assert.Equal(new[] { "_3-1", "L01_1-0", "L01_1-1", "L01_2-1" }, CM.GetNodes().Select(n => n.Name).OrderBy(n => n).ToArray());
            Assert.Equal(new[] { "CABLE TRAYS_300x100", "CONDUITS_25" }, CM.GetCablewayTypes().Select(t => t.Name));
            // Trays of equal size share one type object, and the conduit gets a type of shape
            // Diameter with diameter 25.
            Assert.Same(cableways[0].CablewayType, cableways[1].CablewayType);
            Assert.Equal(("Diameter", 25.0), (cableways[2].CablewayType.Shape, cableways[2].CablewayType.Diameter));
        }

        [Fact]
        public void EquipmentWithAnEmptyLocationCodeIsNamedAfterItsAssemblyCode()
        {
            var document = Model("FamilyInstance 5\n  category: OST_ElectricalEquipment\n  point: 0 0 0\n  connector: 0 0 0\n"
                + "  text RBS_MEP_SYSTEM_LOCATION_CODE:\n  text ASSEMBLY_CODE: a1\n");
            CM.CreateEquipmentNodes((FamilyInstance)document.GetElement(new ElementId(5)));

            // The location code is empty, so the upper-cased assembly code a1 names the node.
            Assert.Equal("A1_5-1", CM.GetNodes().Single().Name);
        }

        [Fact]
        public void CablewayWithoutSegmentsGetsOneDefaultSegment()
        {
            // This setting survives the clearing in Model, and it supplies the code for the single
            // segment a tray gets when it has no segment values.
            CablemanagerSettings.SetDefaultSegregationCode("NA");
            var cableway = Cableways(Model(Tray(1, "0 0 0", "10 0 0"))).Single();

            var segment = cableway.GetSegments().Single();
            Assert.Equal(("Segment 1", "NA", cableway.Width, "Area"), (segment.Name, segment.SegregationCode.Name, segment.Width, segment.InstallationMethod));
            Assert.Equal(CablemanagerSettings.GetDefaultFillFactor(), segment.FillFactor);
        }

        [Fact]
        public void SegmentsComeFromSharedParameterValuesAndCodesAreGatheredOnce()
        {
            const string code1 = "701230c0-616c-415f-b983-337614ee9b5d", width1 = "a20b5510-71c3-45f9-bc37-ea9233f85b52";
            const string fill1 = "96da6b6e-ca8f-4864-a6c7-408a74984fd1", method1 = "4a4fedcf-5635-48cc-9694-6b564cf78fff";
            const string code3 = "39ff6926-78e7-406a-8502-40af33d5effb", width3 = "1baa8c06-978c-4995-b150-84799024a1d9";
            const string code4 = "0ff2c6b7-6aec-4c72-bb4b-81f50d808ff2";
            // Tray 1 carries values for two segments, plus a DATA code on its own with no width.
            var cableways = Cableways(Model(Revit.Bound("OST_CableTray OST_Conduit")
                + Tray(1, "0 0 0", "10 0 0") + $"  text {code1}: LV\n  number {width1}: 0.5\n  number {fill1}: 0.0013123359580052493\n  text {method1}: One Layer\n"
                + $"  text {code3}: HV\n  number {width3}: 0.25\n  text {code4}: DATA\n"
                + Tray(2, "0 5 0", "10 5 0") + $"  text {code1}: LV\n  number {width1}: 0.5\n"
                + $"Conduit 3\n  diameter: 0.08202099737532809\n  start: 0 9 0\n  end: 9 9 0\n  text {code1}: HV\n  text {method1}: One Layer\n"));

            var segments = cableways[0].GetSegments().ToArray();
            // The DATA code on its own produces no segment, and it is also missing from the
            // gathered codes below.
            Assert.Equal(new[] { "Segment 1", "Segment 3" }, segments.Select(s => s.Name));
            // The stored fill value reads back as a fill factor of 0.4, while the width 0.5 is
            // taken as it stands.
            Assert.Equal(("LV", 0.5, 0.4, "One Layer"), (segments[0].SegregationCode.Name, segments[0].Width, segments[0].FillFactor, segments[0].InstallationMethod));
            // Segment 3 has only a code and a width, so its fill factor and method fall back to
            // the settings' defaults.
            Assert.Equal(("HV", 0.25, CablemanagerSettings.GetDefaultFillFactor(), CablemanagerSettings.GetDefaultInstallationMethod()),
                (segments[1].SegregationCode.Name, segments[1].Width, segments[1].FillFactor, segments[1].InstallationMethod));
            var conduit = cableways[2].Segment1;
            // For a conduit, the width is its diameter, the fill factor is 1.0 and the method is
            // Area, even though One Layer was set on it.
            Assert.Equal(("HV", cableways[2].Diameter, 1.0, "Area"), (conduit.SegregationCode.Name, conduit.Width, conduit.FillFactor, conduit.InstallationMethod));
            // Each code is gathered once, in the order first seen, and tray 2's LV is the same
            // object as tray 1's.
            Assert.Equal(new[] { "LV", "HV" }, CM.GetSegregationCodes().Select(c => c.Name));
            Assert.Same(segments[0].SegregationCode, cableways[1].Segment1.SegregationCode);
        }
    }
}
