namespace Cablemanager.Cablemanager
{
    /// <summary>
    /// Class to represent a Segregation Code.
    /// </summary>
    internal class SegregationCode
    {
        /// <summary>
        /// Segregation Code name.
        /// </summary>
        internal string Name { get; }

        /// <summary>
        /// Segregation Code description.
        /// </summary>
        internal string Description { get; }

        /// <summary>
        /// Segregation Code sort order.
        /// </summary>
        internal int SortOrder { get; }

        /// <summary>
        /// Segregation Code constructor.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="sortOrder"></param>
        internal SegregationCode(string name, string description, int sortOrder)
        {
            Name = name;
            Description = description;
            SortOrder = sortOrder;
        }
    }
}
