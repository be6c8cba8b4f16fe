// Stand-in for the platform's SDK: lookup tables and the data set form of table data.
namespace Torvonix.Foundation.BusinessObjects
{
    using System.Collections.ObjectModel;
    using Torvonix.Foundation.Common.Base;

    /// <summary>
    /// Whether a lookup table's values may be changed.
    /// </summary>
    public enum LookupTableLock
    {
        /// <summary>The values may be changed.</summary>
        UnLocked
    }

    /// <summary>
    /// A lookup table: a named list of values.
    /// </summary>
    public class LookupTable : Entity
    {
        /// <summary>Gets or sets the lock.</summary>
        public LookupTableLock LockType { get; set; }

        /// <summary>Gets or sets the values.</summary>
        public LookupTableValueCollection Values { get; set; }
    }

    /// <summary>
    /// A value of a lookup table.
    /// </summary>
    public class LookupTableValue : CoreBase
    {
        /// <summary>Gets or sets the value.</summary>
        public string Value { get; set; }

        /// <summary>Gets or sets the description.</summary>
        public string Description { get; set; }

        /// <summary>Gets or sets the parent value.</summary>
        public long? ParentValueId { get; set; }
    }

    /// <summary>
    /// A collection of lookup table values.
    /// </summary>
    public class LookupTableValueCollection : Collection<LookupTableValue>
    {
    }

    /// <summary>
    /// Table data as sent across the wire: a data set's XML schema and its XML data.
    /// </summary>
    public class NgpDataSet
    {
        /// <summary>Gets or sets the XML schema.</summary>
        public string XMLSchema { get; set; }

        /// <summary>Gets or sets the XML data.</summary>
        public string DataXML { get; set; }
    }
}
