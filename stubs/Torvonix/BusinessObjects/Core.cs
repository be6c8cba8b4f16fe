// Stand-in for the platform's SDK: the base business objects, their states, attributes, relations and current states.
namespace Torvonix.Foundation.Common.Base
{
    /// <summary>
    /// The life-cycle state of an object.
    /// </summary>
    public enum UniversalState
    {
        /// <summary>Created, not yet active.</summary>
        Created,
        /// <summary>Active.</summary>
        Active,
        /// <summary>Effective.</summary>
        Effective,
        /// <summary>Final.</summary>
        Final,
        /// <summary>Terminated.</summary>
        Terminated
    }

    /// <summary>
    /// An object of the platform, known by its Id.
    /// </summary>
    public abstract class CoreBase
    {
        /// <summary>Gets or sets the Id.</summary>
        public long Id { get; set; }
    }

    /// <summary>
    /// A business object of the platform.
    /// </summary>
    public abstract class EntityBase : CoreBase
    {
    }
}

namespace Torvonix.Foundation.BusinessObjects
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Torvonix.Foundation.Common.Base;

    /// <summary>
    /// A named object of the platform with a life-cycle state.
    /// </summary>
    public abstract class Entity : EntityBase
    {
        /// <summary>Gets or sets the name.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets the description.</summary>
        public string Description { get; set; }

        /// <summary>Gets or sets the state.</summary>
        public UniversalState UniversalState { get; set; }

        /// <summary>Gets or sets the account that created it.</summary>
        public string CreatedBy { get; set; }

        /// <summary>Gets or sets when it was created.</summary>
        public DateTime CreatedOn { get; set; }

        /// <summary>Gets or sets the account that last changed it.</summary>
        public string ModifiedBy { get; set; }

        /// <summary>Gets or sets when it was last changed.</summary>
        public DateTime ModifiedOn { get; set; }

        /// <summary>Gets or sets the attributes, when loaded.</summary>
        public AttributeCollection Attributes { get; set; }

        /// <summary>Gets or sets the relations, when loaded.</summary>
        public EntityRelationCollection Relations { get; set; }

        /// <summary>Gets or sets the current states in the state models, when loaded.</summary>
        public CurrentEntityStateCollection CurrentStates { get; set; }
    }

    /// <summary>
    /// Attribute values by name.
    /// </summary>
    public class AttributeCollection : Dictionary<string, object>
    {
    }

    /// <summary>
    /// A relation between two objects; its name is the name of the relation type.
    /// </summary>
    public class EntityRelation : Entity
    {
        /// <summary>Gets or sets the source object.</summary>
        public Entity SourceEntity { get; set; }

        /// <summary>Gets or sets the target object.</summary>
        public Entity TargetEntity { get; set; }
    }

    /// <summary>
    /// A collection of relations.
    /// </summary>
    public class EntityRelationCollection : Collection<EntityRelation>
    {
    }

    /// <summary>
    /// The state that an object is in, in a state model.
    /// </summary>
    public class CurrentEntityState
    {
        /// <summary>Gets or sets the state model.</summary>
        public StateModel StateModel { get; set; }

        /// <summary>Gets or sets the current state.</summary>
        public StateModelState CurrentState { get; set; }
    }

    /// <summary>
    /// A collection of current states.
    /// </summary>
    public class CurrentEntityStateCollection : Collection<CurrentEntityState>
    {
    }

    /// <summary>
    /// Where an object stands: the path of folders down to it, or a point.
    /// </summary>
    public class Location
    {
        /// <summary>Gets or sets the path.</summary>
        public string Path { get; set; }

        /// <summary>Gets or sets the X coordinate of a point.</summary>
        public decimal XCoordinate { get; set; }

        /// <summary>Gets or sets the Y coordinate of a point.</summary>
        public decimal YCoordinate { get; set; }

        /// <summary>Gets or sets the Z coordinate of a point.</summary>
        public decimal ZCoordinate { get; set; }
    }

    /// <summary>
    /// A site.
    /// </summary>
    public class Site : Entity
    {
    }

    /// <summary>
    /// A folder; the root folder, named <c>\</c>, has no parent.
    /// </summary>
    public class Folder : Entity
    {
        /// <summary>Gets or sets the parent folder.</summary>
        public Folder ParentFolder { get; set; }
    }
}

namespace Torvonix.Foundation.Common
{
    /// <summary>
    /// How a filter joins the next one.
    /// </summary>
    public enum LogicalOperator
    {
        /// <summary>Both must hold.</summary>
        And
    }

    /// <summary>
    /// How a filter compares a field.
    /// </summary>
    public enum FieldOperator
    {
        /// <summary>The field equals the value.</summary>
        Equals,
        /// <summary>The field is null.</summary>
        IsNull
    }

    /// <summary>
    /// The lock of a relation type.
    /// </summary>
    public enum RelationLock
    {
        /// <summary>No lock.</summary>
        Inactive
    }
}

namespace Torvonix.Foundation.BusinessObjects.QueryObject
{
    using System.Collections.Generic;
    using Torvonix.Foundation.Common;

    /// <summary>
    /// A condition on a field of an object.
    /// </summary>
    public class Filter
    {
        /// <summary>Gets or sets the field name.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets how it joins the next filter.</summary>
        public LogicalOperator LogicalOperator { get; set; }

        /// <summary>Gets or sets the comparison.</summary>
        public FieldOperator Operator { get; set; }

        /// <summary>Gets or sets the value compared with.</summary>
        public object Value { get; set; }
    }

    /// <summary>
    /// A collection of filters.
    /// </summary>
    public class FilterCollection : List<Filter>
    {
    }
}
