// Stand-in for the platform's SDK: entity types, their properties, operations and scalar types.
namespace Torvonix.Foundation.BusinessObjects
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Torvonix.Foundation.Common;

    /// <summary>
    /// The type of a business object, or of a relation between two of them.
    /// </summary>
    public class EntityType : Entity
    {
        /// <summary>Gets or sets whether history is kept.</summary>
        public bool IsHistoryEnabled { get; set; }

        /// <summary>Gets or sets whether it is a relation type.</summary>
        public bool IsRelation { get; set; }

        /// <summary>Gets or sets whether its objects are versioned.</summary>
        public bool IsVersioned { get; set; }

        /// <summary>Gets or sets whether its objects take attributes.</summary>
        public bool AllowAttributes { get; set; }

        /// <summary>Gets or sets whether it is visible.</summary>
        public bool IsVisible { get; set; }

        /// <summary>Gets or sets whether its objects can be cloned.</summary>
        public bool IsCloneable { get; set; }

        /// <summary>Gets or sets whether its objects take several state models.</summary>
        public bool AllowMultipleStateModels { get; set; }

        /// <summary>Gets or sets whether operations take attributes.</summary>
        public bool AllowOperationAttributes { get; set; }

        /// <summary>Gets or sets whether its objects can be automated through Connect IoT.</summary>
        public bool ConnectIoTEnabled { get; set; }

        /// <summary>Gets or sets the source entity type of a relation type.</summary>
        public long SourceRelationEntityTypeId { get; set; }

        /// <summary>Gets or sets the target entity type of a relation type.</summary>
        public long TargetRelationEntityTypeId { get; set; }

        /// <summary>Gets or sets the lock of a relation type.</summary>
        public RelationLock RelationLock { get; set; }

        /// <summary>Gets or sets the properties, when loaded.</summary>
        public EntityTypePropertyCollection Properties { get; set; }

        /// <summary>Gets or sets the state models, when loaded.</summary>
        public StateModelCollection StateModels { get; set; }

        /// <summary>Gets or sets the operations.</summary>
        public OperationCollection Operations { get; set; }
    }

    /// <summary>
    /// The kind of an entity type property.
    /// </summary>
    public enum EntityTypePropertyType
    {
        /// <summary>An attribute kept apart from the object's own columns.</summary>
        StaticAttribute
    }

    /// <summary>
    /// Where an entity type property comes from.
    /// </summary>
    public enum EntityTypeSource
    {
        /// <summary>The platform's metadata.</summary>
        FoundationMetadata
    }

    /// <summary>
    /// What a property refers to.
    /// </summary>
    public enum ReferenceType
    {
        /// <summary>A plain value.</summary>
        None,
        /// <summary>An object of another entity type.</summary>
        EntityType
    }

    /// <summary>
    /// A property of an entity type.
    /// </summary>
    public class EntityTypeProperty : Entity
    {
        /// <summary>Gets or sets the scalar type.</summary>
        public ScalarType ScalarType { get; set; }

        /// <summary>Gets or sets the size of the value.</summary>
        public int ScalarSize { get; set; }

        /// <summary>Gets or sets the kind of property.</summary>
        public EntityTypePropertyType PropertyType { get; set; }

        /// <summary>Gets or sets whether it is enabled.</summary>
        public bool IsEnabled { get; set; }

        /// <summary>Gets or sets whether it is copied when an object is cloned.</summary>
        public bool CopyOnClone { get; set; }

        /// <summary>Gets or sets where it comes from.</summary>
        public EntityTypeSource BelongsTo { get; set; }

        /// <summary>Gets or sets whether it is one of the type's own properties.</summary>
        public bool IsSystem { get; set; }

        /// <summary>Gets or sets what it refers to.</summary>
        public ReferenceType ReferenceType { get; set; }
    }

    /// <summary>
    /// A collection of entity type properties.
    /// </summary>
    public class EntityTypePropertyCollection : List<EntityTypeProperty>
    {
    }

    /// <summary>
    /// An operation of an entity type.
    /// </summary>
    public class Operation : Entity
    {
    }

    /// <summary>
    /// A collection of operations.
    /// </summary>
    public class OperationCollection : Collection<Operation>
    {
    }

    /// <summary>
    /// A scalar type: its name and the .NET type of its values.
    /// </summary>
    public class ScalarType : Entity
    {
        /// <summary>Gets or sets the full name of the .NET type.</summary>
        public string NativeType { get; set; }
    }

    /// <summary>
    /// A collection of scalar types.
    /// </summary>
    public class ScalarTypeCollection : List<ScalarType>
    {
    }
}
