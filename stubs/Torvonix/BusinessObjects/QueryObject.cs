// Stand-in for the platform's SDK: query objects and the query they hold.
namespace Torvonix.Foundation.BusinessObjects.QueryObject
{
    using System.Collections.ObjectModel;
    using Torvonix.Foundation.BusinessObjects;

    /// <summary>
    /// How a query sorts a field.
    /// </summary>
    public enum FieldSort
    {
        /// <summary>Not sorted.</summary>
        NoSort
    }

    /// <summary>
    /// A stored query over the objects of an entity type.
    /// </summary>
    public class QueryObject : Entity
    {
        /// <summary>Gets or sets the name of the entity type queried.</summary>
        public string EntityTypeName { get; set; }

        /// <summary>Gets or sets the query.</summary>
        public Query Query { get; set; }
    }

    /// <summary>
    /// A query: the entities it reads, their filters and the fields it returns.
    /// </summary>
    public class Query
    {
        /// <summary>Gets or sets whether repeated rows are dropped.</summary>
        public bool Distinct { get; set; }

        /// <summary>Gets or sets the entities read.</summary>
        public EntityFilterCollection EntityFilter { get; set; }
    }

    /// <summary>
    /// An entity type read by a query, with its filters and fields.
    /// </summary>
    public class EntityFilter
    {
        /// <summary>Gets or sets the alias.</summary>
        public string Alias { get; set; }

        /// <summary>Gets or sets the name of the entity type.</summary>
        public string EntityType { get; set; }

        /// <summary>Gets or sets the filters.</summary>
        public FilterCollection Filter { get; set; }

        /// <summary>Gets or sets the fields returned.</summary>
        public FieldCollection Properties { get; set; }
    }

    /// <summary>
    /// A collection of entity filters.
    /// </summary>
    public class EntityFilterCollection : Collection<EntityFilter>
    {
    }

    /// <summary>
    /// A field that a query returns.
    /// </summary>
    public class Field
    {
        /// <summary>Gets or sets the name.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets the alias.</summary>
        public string Alias { get; set; }

        /// <summary>Gets or sets whether it is an attribute.</summary>
        public bool IsUserAttribute { get; set; }

        /// <summary>Gets or sets the position among the fields.</summary>
        public int Position { get; set; }

        /// <summary>Gets or sets the sorting.</summary>
        public FieldSort Sort { get; set; }
    }

    /// <summary>
    /// A collection of fields.
    /// </summary>
    public class FieldCollection : Collection<Field>
    {
    }
}
