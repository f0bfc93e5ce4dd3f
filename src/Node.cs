using Autodesk.Revit.DB;

namespace Cablemanager.Cablemanager
{
    /// <summary>
    /// Class to represent a Node.
    /// </summary>
    internal class Node
    {
        /// <summary>
        /// Node point in internal units.
        /// </summary>
        internal XYZ Point { get; }

        /// <summary>
        /// Node name.
        /// </summary>
        internal string Name { get; }

        /// <summary>
        /// Node description.
        /// </summary>
        internal string Description { get; }

        /// <summary>
        /// Node location code.
        /// </summary>
        internal string LocationCode { get; }

        /// <summary>
        /// Node constructor.
        /// </summary>
        /// <param name="point"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="locationCode"></param>
        internal Node(XYZ point, string name, string description, string locationCode)
        {
            Point = point;
            Name = name;
            Description = description;
            LocationCode = locationCode;
        }
    }
}
