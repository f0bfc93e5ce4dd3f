namespace Cablemanager.Cablemanager
{
    /// <summary>
    /// Class to represent a Segment of a Cableway.
    /// </summary>
    internal class Segment
    {
        /// <summary>
        /// Segment name, for example "Segment 1".
        /// </summary>
        internal string Name { get; }

        /// <summary>
        /// Segment segregation code, shared with every segment of the same code.
        /// </summary>
        internal SegregationCode SegregationCode { get; }

        /// <summary>
        /// Segment width in internal units.
        /// </summary>
        internal double Width { get; }

        /// <summary>
        /// Segment fill factor.
        /// </summary>
        internal double FillFactor { get; }

        /// <summary>
        /// Segment installation method.
        /// </summary>
        internal string InstallationMethod { get; }

        /// <summary>
        /// Segment constructor.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="segregationCode"></param>
        /// <param name="width"></param>
        /// <param name="fillFactor"></param>
        /// <param name="installationMethod"></param>
        internal Segment(string name, string segregationCode, double width, double fillFactor, string installationMethod)
        {
            Name = name;
            // The code is looked up or added in the export's list, which fills the "segregation code" sheet.
            SegregationCode = Cablemanager.GetOrCreateSegregationCode(segregationCode);
            Width = width;
            FillFactor = fillFactor;
            InstallationMethod = installationMethod;
        }
    }
}
