using System;
using System.Data;
using System.Drawing;
using System.Linq;

using Autodesk.Revit;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace Cablemanager.Cablemanager
{
	/// <summary>
	/// Represents Cablemanager parameters that can be used in a Cablemanager.
	/// </summary>
	internal enum CablemanagerParameter
	{
		None,
		SegregationCode1,
		SegregationWidth1,
		SegregationFillFactor1,
		SegregationInstallationMethod1,
		SegregationCode2,
		SegregationWidth2,
		SegregationFillFactor2,
		SegregationInstallationMethod2,
		SegregationCode3,
		SegregationWidth3,
		SegregationFillFactor3,
		SegregationInstallationMethod3,
		SegregationCode4,
		SegregationWidth4,
		SegregationFillFactor4,
		SegregationInstallationMethod4,
		SegregationCode5,
		SegregationWidth5,
		SegregationFillFactor5,
		SegregationInstallationMethod5,
		Building,
		ProjectPath
	}

	[Transaction(TransactionMode.Manual)]
	public class TagNodes : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			/////
			// Cablemanager Tags
			/////
			UIDocument uidoc = commandData.Application.ActiveUIDocument;
			Document doc = uidoc.Document;

			// ask weather to add building to node id
			TaskDialog taskDialog = new TaskDialog("Cablemanager")
			{
				TitleAutoPrefix = false,
				MainInstruction = "Node Naming",
				MainContent = "Use building identification in node names?"
			};
			taskDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, "Yes", "(BUILDING_LEVEL_ID)");
			taskDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink2, "No", "(LEVEL_ID)");

			bool useBuildingInNaming;
			if (taskDialog.Show() == TaskDialogResult.CommandLink1)
			{
				useBuildingInNaming = true;
			}
			else
			{
				useBuildingInNaming = false;
			}

			// Get tag definitions
			var selectionFilter = new SelectionFilter();
			using (TransactionGroup transactionGroup = new TransactionGroup(doc))
			{
				transactionGroup.Start("Node Id");

				// Get tag type
				var textNoteTypeID = GetOrCreateTextNoteType(doc).Id;
				var activeViewID = doc.ActiveView.Id;

				try
				{
					while (true)
					{
						using (Transaction transaction = new Transaction(doc))
						{
							transaction.Start("Create Text Note");

							// Get Element
							Reference reference = uidoc.Selection.PickObject(ObjectType.Element, selectionFilter, "Please pick a cable tray, conduit or fitting");
							XYZ globalPoint = reference.GlobalPoint;

							// Get Text Position
							XYZ textPosition = uidoc.Selection.PickPoint("Please pick id placement");

							Element element = doc.GetElement(reference);
							XYZ leaderEndPoint = GetLeaderEndPoint(element, globalPoint);
							string textNoteText = CreateTextNoteText(element, globalPoint, useBuildingInNaming);

							// hack: Use connector angle that is closed to the textPoint
							double leaderRotationAngle = (textPosition.Subtract(leaderEndPoint)).Normalize().AngleOnPlaneTo(XYZ.BasisX, XYZ.BasisZ) * (180 / Math.PI);

							// Create text Note
							TextNote textNote = TextNote.Create(doc, activeViewID, textPosition, textNoteText, textNoteTypeID);
							textNote.LeaderLeftAttachment = LeaderAtachement.Midpoint;
							textNote.LeaderRightAttachment = LeaderAtachement.Midpoint;

							textNote.VerticalAlignment = VerticalTextAlignment.Bottom;
							textNote.HorizontalAlignment = GetHorizontalAlignment(leaderRotationAngle);

							// Create leader
							Leader leader = textNote.AddLeader(TextNoteLeaderTypes.TNLT_STRAIGHT_R);
							leader.End = leaderEndPoint;

							transaction.Commit();
						}
					}
				}
				catch (Autodesk.Revit.Exceptions.OperationCanceledException) { }

				// assimilate
				transactionGroup.Assimilate();
			}

			// terminate
			return Result.Succeeded;
		}

		/// <summary>
		/// Get or create 
		/// </summary>
		/// <param name="doc"></param>
		/// <returns></returns>
		private TextNoteType GetOrCreateTextNoteType(Document doc)
		{
			// parameters
			string tagtypeName = "Cablemanager";

			// get tag types
			FilteredElementCollector fec = new FilteredElementCollector(doc);
			fec.OfClass(typeof(TextNoteType));

			// to avoid starting multiple transactions in an enumration..
			var tagtypes = fec.ToElements();
			foreach (Element tagtype in tagtypes)
			{
				if (tagtype.Name == tagtypeName)
				{
					return tagtype as TextNoteType;
				}
			}

			// if we couldn't find a tag type, than we make one by duplicating the first tag type.
			using (Transaction trans = new Transaction(doc))
			{
				trans.Start("Create Text Note Type");
				var textNoteType = (fec.FirstElement() as TextNoteType).Duplicate(tagtypeName) as TextNoteType;

				// parameters
				textNoteType.get_Parameter(BuiltInParameter.LEADER_LINE_WEIGHT).Set(0);
				textNoteType.get_Parameter(BuiltInParameter.LEADER_SIZE_BASED_ON_LINE_WEIGHT).Set(1);
				textNoteType.get_Parameter(BuiltInParameter.LINE_COLOR).Set(1);
				textNoteType.get_Parameter(BuiltInParameter.TEXT_DRAW_LEADER_LEADER).Set(0);
				textNoteType.get_Parameter(BuiltInParameter.LEADER_OFFSET_SHEET).Set(CablemanagerUtils.ConvertMMToInternalUnits(2));
				textNoteType.get_Parameter(BuiltInParameter.TEXT_BOX_VISIBILITY).Set(0);
				textNoteType.get_Parameter(BuiltInParameter.LINE_WEIGHT).Set(0);
				textNoteType.get_Parameter(BuiltInParameter.TEXT_FONT).Set("Arial");
				textNoteType.get_Parameter(BuiltInParameter.TEXT_SIZE).Set(CablemanagerUtils.ConvertMMToInternalUnits(2));
				textNoteType.get_Parameter(BuiltInParameter.LEADER_LENGTH_SHEET_EXCEPTIONS).Set(CablemanagerUtils.ConvertMMToInternalUnits(10));
				textNoteType.get_Parameter(BuiltInParameter.TEXT_BACKGROUND).Set(0);
				textNoteType.get_Parameter(BuiltInParameter.TEXT_BOX_VISIBILITY).Set(0);
				textNoteType.get_Parameter(BuiltInParameter.TEXT_BOX).Set(0);
				textNoteType.get_Parameter(BuiltInParameter.TEXT_DRAW_LEADER).Set(1);
				trans.Commit();

				return textNoteType;
			}
		}

		/// <summary>
		/// Determines the horizontal alignment for a tag based on rotation angle.
		/// </summary>
		/// <param name="rotationAngle"></param>
		/// <returns></returns>
		private HorizontalTextAlignment GetHorizontalAlignment(double rotationAngle)
		{
			int angleRightHorLower = 260;
			int angleRightHorUpper = 280;
			int angleLeftHorLower = 80;
			int angleLeftHorUpper = 100;

			if (rotationAngle > angleRightHorLower && rotationAngle < angleRightHorUpper)
			{
				return HorizontalTextAlignment.Right;
			}
			else if (rotationAngle > angleLeftHorLower && rotationAngle < angleLeftHorUpper)
			{
				return HorizontalTextAlignment.Left;
			}
			else if (rotationAngle > angleLeftHorUpper && rotationAngle < angleRightHorLower)
			{
				return HorizontalTextAlignment.Center;
			}
			return HorizontalTextAlignment.Left;
		}

		/// <summary>
		/// generate the cablemanager id as the text of the text note
		/// </summary>
		/// <param name="element"></param>
		/// <param name="globalPoint"></param>
		/// <param name="useBuildingInNaming"></param>
		/// <returns></returns>
		private string CreateTextNoteText(Element element, XYZ globalPoint, Boolean useBuildingInNaming)
		{
			if (element == null)
				return "";

			if (globalPoint == null)
				return "";

			var elementId = element.Id;

			// generate tag
			if (element is Autodesk.Revit.DB.Electrical.CableTray || element is Autodesk.Revit.DB.Electrical.Conduit)
			{
				var endpointType = element.get_Parameter(BuiltInParameter.RBS_FAMILY_TYPE_PARAM)?.AsValueString()?.ToUpper() ?? "";

				if (ElementIsVertical(element))
				{
					// high probability that we have an elevator in this node and that the direction of the globalPoint is not the real connectionpoint
					Connector connector0 = GetConnector(element, 0);
					Connector connector1 = GetConnector(element, 1);

					if (useBuildingInNaming == true)
					{
						var building = element.get_Parameter(CablemanagerParameters.GetGuid(CablemanagerParameter.Building))?.AsString()?.ToUpper() ?? "?";
						return $"{building}_{endpointType}_{elementId}-{connector0.Id}\n{building}_{endpointType}_{elementId}-{connector1.Id}";
					}
					return $"{endpointType}_{elementId}-{connector0.Id}\n{endpointType}_{elementId}-{connector1.Id}";
				}
				else
				{
					Connector connector = GetNearestConnector(element, globalPoint);
					if (useBuildingInNaming == true)
					{
						var building = element.get_Parameter(CablemanagerParameters.GetGuid(CablemanagerParameter.Building))?.AsString()?.ToUpper() ?? "?";
						return $"{building}_{endpointType}_{elementId}-{connector.Id}";
					}
					return $"{endpointType}_{elementId}-{connector.Id}";
				}

			}
			else if (element is FamilyInstance)
			{
				// Fitting
				var endpointType = element.get_Parameter(BuiltInParameter.ELEM_FAMILY_AND_TYPE_PARAM)?.AsValueString()?.ToUpper() ?? "";

				if (useBuildingInNaming == true)
				{
					var building = element.get_Parameter(CablemanagerParameters.GetGuid(CablemanagerParameter.Building))?.AsString()?.ToUpper() ?? "?";
					return $"{building}_{endpointType}_{elementId}";
				}
				return $"{endpointType}_{elementId}";
			}

			return "";
		}

		private Connector GetConnector(Element element, int index)
		{
			if (element is Autodesk.Revit.DB.Electrical.CableTray cableTray)
			{
				return cableTray.ConnectorManager.Lookup(index);
			}
			else if (element is Autodesk.Revit.DB.Electrical.Conduit conduit)
			{
				return conduit.ConnectorManager.Lookup(index);
			}
			return null;
		}

		private bool ElementIsVertical(Element element)
		{
			XYZ downDirection = new XYZ(0, 0, -1);
			XYZ upDirection = new XYZ(0, 0, 1);

			LocationCurve lc = (element.Location as LocationCurve);

			if (lc != null)
			{
				XYZ direction = ((lc.Curve as Line).Direction);
				if (direction.IsAlmostEqualTo(downDirection) || direction.IsAlmostEqualTo(upDirection))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// finds the leaderEndPoint based on the input element
		/// </summary>
		/// <param name="element"></param>
		/// <param name="globalPoint"></param>
		/// <returns></returns>
		private XYZ GetLeaderEndPoint(Element element, XYZ globalPoint)
		{
			if (element == null)
				return null;

			if (globalPoint == null)
				return null;

			if (element is Autodesk.Revit.DB.Electrical.CableTray || element is Autodesk.Revit.DB.Electrical.Conduit)
			{
				return GetNearestConnector(element, globalPoint).Origin;
			}
			else if (element is FamilyInstance familyInstance)
			{
				// Fitting
				LocationPoint locationPoint = familyInstance.Location as LocationPoint;
				if (locationPoint != null)
				{
					return locationPoint.Point;
				}
			}
			return null;
		}

		/// <summary>
		/// return the connector (startpoint or endpoint) of element that is closed to the given globalpoint.
		/// </summary>
		/// <param name="element"></param>
		/// <param name="globalPoint"></param>
		/// <returns></returns>
		private Connector GetNearestConnector(Element element, XYZ globalPoint)
		{
			if (element == null)
				return null;

			if (globalPoint == null)
				return null;

			if (element is Autodesk.Revit.DB.Electrical.CableTray cableTray)
			{
				// By default take the elements end points
				Connector connector0 = cableTray.ConnectorManager.Lookup(0);
				Connector connector1 = cableTray.ConnectorManager.Lookup(1);

				XYZ connectorXYZ0 = connector0.Origin;
				XYZ connectorXYZ1 = connector1.Origin;

				double distance0 = connectorXYZ0.DistanceTo(globalPoint);
				double distance1 = connectorXYZ1.DistanceTo(globalPoint);

				// Get closest point to select the correct point that is used as leader line end.
				if (distance0 < distance1)
				{
					return connector0;
				}
				else
				{
					return connector1;
				}
			}
			else if (element is Autodesk.Revit.DB.Electrical.Conduit conduit)
			{
				// By default take the elements end points
				Connector connector0 = conduit.ConnectorManager.Lookup(0);
				Connector connector1 = conduit.ConnectorManager.Lookup(1);

				XYZ connectorXYZ0 = connector0.Origin;
				XYZ connectorXYZ1 = connector1.Origin;

				double distance0 = connectorXYZ0.DistanceTo(globalPoint);
				double distance1 = connectorXYZ1.DistanceTo(globalPoint);

				// Get closest point to select the correct point that is used as leader line end.
				if (distance0 < distance1)
				{
					return connector0;
				}
				else
				{
					return connector1;
				}
			}
			return null;

		}

		private class SelectionFilter : ISelectionFilter
		{
			public bool AllowElement(Element element)
			{
				// check if it's a cable tray, conduit or fitting
				if (GetBuiltInCategory(element) == BuiltInCategory.OST_CableTray) return true;
				if (GetBuiltInCategory(element) == BuiltInCategory.OST_CableTrayFitting) return true;
				if (GetBuiltInCategory(element) == BuiltInCategory.OST_Conduit) return true;
				if (GetBuiltInCategory(element) == BuiltInCategory.OST_ConduitFitting) return true;

				// not what we want. discard
				return false;
			}

			public bool AllowReference(Reference reference, XYZ position) => false;

			public BuiltInCategory GetBuiltInCategory(Element element)
			{
				var category = element.Category;

				if (category == null)
				{
					throw new InvalidOperationException("Element does not have a category");
				}

				// Iterate through BuiltInCategory enum to find a match
				var builtInCategory = Enum.GetValues(typeof(BuiltInCategory))
					.Cast<BuiltInCategory>()
					.FirstOrDefault(bic => Category.GetCategory(element.Document, bic)?.Id == category.Id);

				return builtInCategory;
			}
		}
	}
}
