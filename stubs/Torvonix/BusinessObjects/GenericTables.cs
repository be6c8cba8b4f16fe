// Stand-in for the platform's SDK: generic tables, what they share with smart tables, and the sorting of table data.
namespace Torvonix.Foundation.Common.Helpers
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// The order in which a column sorts.
    /// </summary>
    public enum SortDirection
    {
        /// <summary>Smallest first.</summary>
        Ascending,
        /// <summary>Largest first.</summary>
        Descending
    }

    /// <summary>
    /// A column to sort by.
    /// </summary>
    public class SortingObject
    {
        /// <summary>Gets or sets the column name.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets the order.</summary>
        public SortDirection Direction { get; set; }
    }

    /// <summary>
    /// The columns to sort by, the first one first.
    /// </summary>
    public class SortingObjectCollection : Collection<SortingObject>
    {
    }
}

namespace Torvonix.Foundation.BusinessObjects
{
    using System.Collections;

    /// <summary>
    /// A table of rows, made of its properties once its schema is generated: what generic and smart tables share.
    /// </summary>
    public abstract class TableEntity : Entity
    {
        /// <summary>Gets or sets whether history is kept.</summary>
        public bool IsHistoryEnabled { get; set; }

        /// <summary>Gets or sets the rows, when loaded.</summary>
        public NgpDataSet Data { get; set; }

        /// <summary>Gets the properties, the columns of the rows.</summary>
        internal abstract IList Columns { get; }
    }

    /// <summary>
    /// A property of a table: a column of its rows.
    /// </summary>
    public abstract class TableProperty : Entity
    {
        /// <summary>Gets or sets whether it is part of the key of a row.</summary>
        public bool IsKey { get; set; }

        /// <summary>Gets or sets whether a row must have a value.</summary>
        public bool IsMandatory { get; set; }

        /// <summary>Gets or sets the position of the column.</summary>
        public int Position { get; set; }

        /// <summary>Gets or sets the referred property.</summary>
        public long ReferencePropertyId { get; set; }

        /// <summary>Gets or sets the referred type.</summary>
        public long ReferenceTypeId { get; set; }

        /// <summary>Gets or sets the scalar type.</summary>
        public ScalarType ScalarType { get; set; }

        /// <summary>Gets or sets the size of the value.</summary>
        public int Size { get; set; }

        /// <summary>Gets or sets the range of valid values.</summary>
        public string ValidationRange { get; set; }

        /// <summary>Gets or sets the pattern of valid values.</summary>
        public string ValidationRegex { get; set; }
    }
}

namespace Torvonix.Foundation.BusinessObjects.GenericTables
{
    using System.Collections;
    using System.Collections.ObjectModel;

    /// <summary>
    /// A generic table.
    /// </summary>
    public class GenericTable : TableEntity
    {
        /// <summary>Gets or sets the properties.</summary>
        public GenericTablePropertiesCollection GenericTableProperties { get; set; }

        /// <summary>Gets the properties, the columns of the rows.</summary>
        internal override IList Columns
        {
            get { return this.GenericTableProperties; }
        }
    }

    /// <summary>
    /// A property of a generic table.
    /// </summary>
    public class GenericTableProperty : TableProperty
    {
        /// <summary>Gets or sets the default value.</summary>
        public string DefaultValue { get; set; }
    }

    /// <summary>
    /// A collection of generic table properties.
    /// </summary>
    public class GenericTablePropertiesCollection : Collection<GenericTableProperty>
    {
    }
}
