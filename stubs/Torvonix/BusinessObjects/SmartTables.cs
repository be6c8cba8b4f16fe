// Stand-in for the platform's SDK: smart tables, their properties and precedence keys.
namespace Torvonix.Foundation.BusinessObjects.SmartTables
{
    using System.Collections;
    using System.Collections.ObjectModel;

    /// <summary>
    /// A smart table.
    /// </summary>
    public class SmartTable : TableEntity
    {
        /// <summary>Gets or sets whether rows may repeat values.</summary>
        public bool IsRepeatedValuesAllowed { get; set; }

        /// <summary>Gets or sets whether changes go through change control.</summary>
        public bool HasChangeControl { get; set; }

        /// <summary>Gets or sets how long history is kept.</summary>
        public int HistoryRetentionTime { get; set; }

        /// <summary>Gets or sets the properties.</summary>
        public SmartTablePropertiesCollection SmartTableProperties { get; set; }

        /// <summary>Gets or sets the precedence keys.</summary>
        public PrecedenceKeysCollection SmartTablePrecedenceKeys { get; set; }

        /// <summary>Gets the properties, the columns of the rows.</summary>
        internal override IList Columns
        {
            get { return this.SmartTableProperties; }
        }
    }

    /// <summary>
    /// A property of a smart table.
    /// </summary>
    public class SmartTableProperty : TableProperty
    {
        /// <summary>Gets or sets what it refers to.</summary>
        public ReferenceType ReferenceType { get; set; }
    }

    /// <summary>
    /// A collection of smart table properties.
    /// </summary>
    public class SmartTablePropertiesCollection : Collection<SmartTableProperty>
    {
    }

    /// <summary>
    /// A precedence key of a smart table: the order in which a rule of key columns is tried.
    /// </summary>
    public class PrecedenceKey
    {
        /// <summary>Gets or sets the order.</summary>
        public int Order { get; set; }

        /// <summary>Gets or sets the rule: the names of the key columns.</summary>
        public string Rule { get; set; }
    }

    /// <summary>
    /// A collection of precedence keys.
    /// </summary>
    public class PrecedenceKeysCollection : Collection<PrecedenceKey>
    {
    }
}
