namespace Cablemanager.Cablemanager
{
    /// <summary>
    /// Class to represent a Cableway Type.
    /// </summary>
    internal class CablewayType
    {
        /// <summary>
        /// Cableway Type name.
        /// </summary>
        internal string Name { get; }

        /// <summary>
        /// Cableway Type shape.
        /// </summary>
        internal string Shape { get; }

        /// <summary>
        /// Cableway Type Width.
        /// </summary>
        internal double Width { get; }

        /// <summary>
        /// Cableway Type Depth.
        /// </summary>
        internal double Depth { get; }

        /// <summary>
        /// Cableway Type Diameter.
        /// </summary>
        internal double Diameter { get; }

        /// <summary>
        /// Cableway Type Fill Factor.
        /// </summary>
        internal double FillFactor { get; }

        /// <summary>
        /// Cableway Type Weight Factor.
        /// </summary>
        internal double WeightFactor { get; }

        /// <summary>
        /// Cableway Type constructor.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="shape"></param>
        /// <param name="width"></param>
        /// <param name="depth"></param>
        /// <param name="diameter"></param>
        /// <param name="fillFactor"></param>
        /// <param name="weightFactor"></param>
        internal CablewayType(string name, string shape,
            double width, double depth, double diameter,
            double fillFactor, double weightFactor)
        {
            // The values are kept as given, with no checks on them. This type is read-only after
            // construction.
            Name = name;
            Shape = shape;
            Width = width;
            Depth = depth;
            Diameter = diameter;
            // A type-level fill factor is kept separate from the per-segment fill factors stored
            // on each Cableway.
            FillFactor = fillFactor;
            // The weight factor is not used by any code in this class.
            WeightFactor = weightFactor;
        }
    }
}
