/*
 * Builds the add-in's ribbon when Revit starts: one tab, one panel, and buttons that launch
 * external commands by full class name from this same assembly. A pulldown groups the two
 * segment-editing commands, and the other buttons sit on the panel split by separators. Icons come
 * from embedded resources, and a missing or unreadable one shows a dialog and leaves that button
 * without the image instead of stopping startup.
 */
using Autodesk.Revit.UI;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Media.Imaging;
using Image = System.Drawing.Image;
using System.Text;


namespace Cablemanager
{
    class App : IExternalApplication
    {
        public Result OnStartup(UIControlledApplication uIControlledApplication)
        {
           
            // Registers code-page encodings for the whole process, so later calls to
            // Encoding.GetEncoding can return non-Unicode code pages that .NET does not supply by
            // default.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);


            string tabName = "TORTANO";
            uIControlledApplication.CreateRibbonTab(tabName);

            string panelName = "Cablemanager";
            // The panel is placed by tab name, so this must use the same name as the tab created
            // above.
            RibbonPanel ribbonPanel = uIControlledApplication.CreateRibbonPanel(tabName, panelName);

            string assemblyLocation = System.Reflection.Assembly.GetExecutingAssembly().Location;
            string nameSpace = "Cablemanager.Resources";

            PulldownButtonData editButtonData = new PulldownButtonData("EditSegments", "Edit\nSegments")
            {
                Image = GetEmbeddedImage($"{nameSpace}.EditSegments_16x16.png"),
                LargeImage = GetEmbeddedImage($"{nameSpace}.EditSegments.png"),
                ToolTip = "Edit segments on cable trays or conduits"
            };

            // The class-name string must match the full name of a command class in the assembly at
            // assemblyLocation; Revit resolves it only when the button is clicked, so a mismatch
            // shows up then, not here.
            PushButtonData editCableTraySegmentsButtonData = new PushButtonData("EditCableTraySegments", "Edit Cable Tray Segments", assemblyLocation, "Cablemanager.Cablemanager.EditCableTraySegments")
            {
                LargeImage = GetEmbeddedImage($"{nameSpace}.EditCableTraySegments.png"),
                ToolTip = "Edit segments on cable trays"
            };

            PushButtonData editConduitSegmentButtonData = new PushButtonData("EditConduitSegment", "Edit Conduit Segment", assemblyLocation, "Cablemanager.Cablemanager.EditConduitSegment")
            {
                LargeImage = GetEmbeddedImage($"{nameSpace}.EditConduitSegment.png"),
                ToolTip = "Edit segments on conduits"
            };

            PushButtonData tagNodesButtonData = new PushButtonData("TagNodes", "Place\nNode Id", assemblyLocation, "Cablemanager.Cablemanager.TagNodes")
            {
                Image = GetEmbeddedImage($"{nameSpace}.TagNodes_16x16.png"),
                LargeImage = GetEmbeddedImage($"{nameSpace}.TagNodes.png"),
                ToolTip = "Place node id on cable trays, conduits and fittings"
            };

            PushButtonData exportToCablemanagerButtonData = new PushButtonData("ExportToCablemanager", "Export to\nCablemanager", assemblyLocation, "Cablemanager.Cablemanager.ExportToCablemanager")
            {
                Image = GetEmbeddedImage($"{nameSpace}.ExportToCablemanager_16x16.png"),
                LargeImage = GetEmbeddedImage($"{nameSpace}.ExportToCablemanager.png"),
                ToolTip = "Export data from Revit to Cablemanager"
            };

            PushButtonData importFromCablemanagerButtonData = new PushButtonData("ImportFromCablemanager", "Import from\nCablemanager", assemblyLocation, "Cablemanager.Cablemanager.ImportFromCablemanager")
            {
                Image = GetEmbeddedImage($"{nameSpace}.ImportFromCablemanager_16x16.png"),
                LargeImage = GetEmbeddedImage($"{nameSpace}.ImportFromCablemanager.png"),
                ToolTip = "Import data from Cablemanager to Revit"
            };

            PushButtonData loadSharedParametersButtonData = new PushButtonData("LoadSharedParameters", "Load Shared\nParameters", assemblyLocation, "Cablemanager.Cablemanager.LoadSharedParameters")
            {
                Image = GetEmbeddedImage($"{nameSpace}.LoadSharedParameters_16x16.png"),
                LargeImage = GetEmbeddedImage($"{nameSpace}.LoadSharedParameters.png"),
                ToolTip = "Load shared parameters used for segments on cable trays"
            };

            // The order of AddItem and AddSeparator calls sets the left-to-right layout; the
            // pulldown must be added to the panel before push buttons are added to it.
            PulldownButton editPullDownButton = ribbonPanel.AddItem(editButtonData) as PulldownButton;
            editPullDownButton.AddPushButton(editCableTraySegmentsButtonData);
            editPullDownButton.AddPushButton(editConduitSegmentButtonData);
            ribbonPanel.AddItem(tagNodesButtonData);
            ribbonPanel.AddSeparator();
            ribbonPanel.AddItem(exportToCablemanagerButtonData);
            ribbonPanel.AddItem(importFromCablemanagerButtonData);
            ribbonPanel.AddSeparator();
            ribbonPanel.AddItem(loadSharedParametersButtonData);
            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication uIControlledApplication)
        {
            return Result.Succeeded;
        }

        private static System.Windows.Media.Imaging.BitmapSource GetEmbeddedImage(string name)
        {
            var asm = System.Reflection.Assembly.GetExecutingAssembly();
            var stream = asm.GetManifestResourceStream(name);

            if (stream == null)
            {
                TaskDialog.Show("Missing embedded image",
                    "Could not find embedded image:\n" + name);
                return null;
            }

            using (stream)
            {
                try
                {
                    // OnLoad caching reads the whole image while the stream is still open, since
                    // the using block disposes it on return; Freeze makes the bitmap immutable so
                    // Revit's UI can use it from any thread.
                    var frame = System.Windows.Media.Imaging.BitmapFrame.Create(
                        stream,
                        System.Windows.Media.Imaging.BitmapCreateOptions.PreservePixelFormat,
                        System.Windows.Media.Imaging.BitmapCacheOption.OnLoad);

                    frame.Freeze();
                    return frame;
                }
                catch (System.Exception ex)
                {
                    TaskDialog.Show("Invalid embedded image",
                        "Could not load embedded image:\n" + name + "\n\n" + ex.Message);
                    return null;
                }
            }
        }

    }
}
