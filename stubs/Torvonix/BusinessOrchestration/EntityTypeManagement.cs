// Stand-in for the platform's SDK: the entity type and state model service calls, handed to the in-process server.
namespace Torvonix.Foundation.BusinessOrchestration.EntityTypeManagement.OutputObjects
{
    using Torvonix.Foundation.BusinessObjects;

    /// <summary>The answer of a service that hands back an entity type.</summary>
    public abstract class EntityTypeOutput
    {
        /// <summary>Gets or sets the entity type.</summary>
        public EntityType EntityType { get; set; }
    }

    /// <summary>The answer of CreateEntityType.</summary>
    public class CreateEntityTypeOutput : EntityTypeOutput { }

    /// <summary>The answer of GetEntityTypeByName.</summary>
    public class GetEntityTypeByNameOutput : EntityTypeOutput { }

    /// <summary>The answer of TerminateEntityType.</summary>
    public class TerminateEntityTypeOutput : EntityTypeOutput { }

    /// <summary>The answer of FullUpdateEntityType.</summary>
    public class FullUpdateEntityTypeOutput : EntityTypeOutput { }

    /// <summary>The answer of RemoveEntityType.</summary>
    public class RemoveEntityTypeOutput { }

    /// <summary>The answer of GenerateEntityTypeDBSchema.</summary>
    public class GenerateEntityTypeDBSchemaOutput : EntityTypeOutput { }

    /// <summary>The answer of LoadEntityTypeProperties.</summary>
    public class LoadEntityTypePropertiesOutput : EntityTypeOutput { }

    /// <summary>The answer of AddEntityTypeProperties.</summary>
    public class AddEntityTypePropertiesOutput : EntityTypeOutput { }

    /// <summary>The answer of TerminateEntityTypeProperties.</summary>
    public class TerminateEntityTypePropertiesOutput : EntityTypeOutput { }

    /// <summary>The answer of LoadEntityTypeStateModels.</summary>
    public class LoadEntityTypeStateModelsOutput : EntityTypeOutput { }

    /// <summary>The answer of AddEntityTypeStateModels.</summary>
    public class AddEntityTypeStateModelsOutput : EntityTypeOutput { }

    /// <summary>The answer of RemoveEntityTypeStateModels.</summary>
    public class RemoveEntityTypeStateModelsOutput : EntityTypeOutput { }

    /// <summary>The answer of TerminateOperation.</summary>
    public class TerminateOperationOutput { }

    /// <summary>The answer of GetAllScalarTypes.</summary>
    public class GetAllScalarTypesOutput
    {
        /// <summary>Gets or sets the scalar types.</summary>
        public ScalarTypeCollection ScalarTypes { get; set; }
    }
}

namespace Torvonix.Foundation.BusinessOrchestration.EntityTypeManagement.InputObjects
{
    using Torvonix.Foundation.BusinessObjects;
    using Torvonix.Foundation.BusinessOrchestration.EntityTypeManagement.OutputObjects;
    using Torvonix.Foundation.Common.Base;
    using Torvonix.Foundation.Server;

    /// <summary>A call on an entity type.</summary>
    public abstract class EntityTypeInput
    {
        /// <summary>Gets or sets the entity type.</summary>
        public EntityType EntityType { get; set; }

        /// <summary>Gets or sets whether the check of the last service is skipped.</summary>
        public bool IgnoreLastServiceId { get; set; }
    }

    /// <summary>Creates an entity type; a name that is taken is refused.</summary>
    public class CreateEntityTypeInput : EntityTypeInput
    {
        /// <summary>Sends the call.</summary>
        public CreateEntityTypeOutput CreateEntityTypeSync()
        {
            return new CreateEntityTypeOutput { EntityType = EntityTypeServer.Create(this.EntityType) };
        }
    }

    /// <summary>Gets an entity type by its name.</summary>
    public class GetEntityTypeByNameInput
    {
        /// <summary>Gets or sets the name.</summary>
        public string Name { get; set; }

        /// <summary>Sends the call.</summary>
        public GetEntityTypeByNameOutput GetEntityTypeByNameSync()
        {
            return new GetEntityTypeByNameOutput { EntityType = EntityTypeServer.GetByName(this.Name) };
        }
    }

    /// <summary>Terminates an entity type.</summary>
    public class TerminateEntityTypeInput : EntityTypeInput
    {
        /// <summary>Sends the call.</summary>
        public TerminateEntityTypeOutput TerminateEntityTypeSync()
        {
            return new TerminateEntityTypeOutput { EntityType = EntityTypeServer.Change(this.EntityType, e => e.UniversalState = UniversalState.Terminated) };
        }
    }

    /// <summary>Replaces an entity type's own settings.</summary>
    public class FullUpdateEntityTypeInput : EntityTypeInput
    {
        /// <summary>Sends the call.</summary>
        public FullUpdateEntityTypeOutput FullUpdateEntityTypeSync()
        {
            return new FullUpdateEntityTypeOutput { EntityType = EntityTypeServer.Get(GenericServer.Update(this.EntityType)) };
        }
    }

    /// <summary>Takes an entity type out of the store.</summary>
    public class RemoveEntityTypeInput : EntityTypeInput
    {
        /// <summary>Sends the call.</summary>
        public RemoveEntityTypeOutput RemoveEntityTypeSync()
        {
            Store.Remove(typeof(EntityType), this.EntityType.Id);
            return new RemoveEntityTypeOutput();
        }
    }

    /// <summary>Generates the database schema of an entity type.</summary>
    public class GenerateEntityTypeDBSchemaInput : EntityTypeInput
    {
        /// <summary>Sends the call.</summary>
        public GenerateEntityTypeDBSchemaOutput GenerateEntityTypeDBSchemaSync()
        {
            return new GenerateEntityTypeDBSchemaOutput { EntityType = EntityTypeServer.Get(this.EntityType) };
        }
    }

    /// <summary>Loads the properties of an entity type.</summary>
    public class LoadEntityTypePropertiesInput : EntityTypeInput
    {
        /// <summary>Sends the call.</summary>
        public LoadEntityTypePropertiesOutput LoadEntityTypePropertiesSync()
        {
            return new LoadEntityTypePropertiesOutput { EntityType = EntityTypeServer.Get(this.EntityType) };
        }
    }

    /// <summary>Adds properties to an entity type.</summary>
    public class AddEntityTypePropertiesInput : EntityTypeInput
    {
        /// <summary>Gets or sets the properties.</summary>
        public EntityTypePropertyCollection EntityTypeProperties { get; set; }

        /// <summary>Sends the call.</summary>
        public AddEntityTypePropertiesOutput AddEntityTypePropertiesSync()
        {
            return new AddEntityTypePropertiesOutput { EntityType = EntityTypeServer.AddProperties(this.EntityType, this.EntityTypeProperties) };
        }
    }

    /// <summary>Terminates properties of an entity type.</summary>
    public class TerminateEntityTypePropertiesInput : EntityTypeInput
    {
        /// <summary>Gets or sets the properties.</summary>
        public EntityTypePropertyCollection EntityTypeProperties { get; set; }

        /// <summary>Sends the call.</summary>
        public TerminateEntityTypePropertiesOutput TerminateEntityTypePropertiesSync()
        {
            return new TerminateEntityTypePropertiesOutput { EntityType = EntityTypeServer.TerminateProperties(this.EntityType, this.EntityTypeProperties) };
        }
    }

    /// <summary>Loads the state models of an entity type.</summary>
    public class LoadEntityTypeStateModelsInput : EntityTypeInput
    {
        /// <summary>Sends the call.</summary>
        public LoadEntityTypeStateModelsOutput LoadEntityTypeStateModelsSync()
        {
            return new LoadEntityTypeStateModelsOutput { EntityType = EntityTypeServer.Get(this.EntityType) };
        }
    }

    /// <summary>Adds state models to an entity type.</summary>
    public class AddEntityTypeStateModelsInput : EntityTypeInput
    {
        /// <summary>Gets or sets the state models.</summary>
        public StateModelCollection StateModels { get; set; }

        /// <summary>Sends the call.</summary>
        public AddEntityTypeStateModelsOutput AddEntityTypeStateModelsSync()
        {
            return new AddEntityTypeStateModelsOutput { EntityType = EntityTypeServer.AddStateModels(this.EntityType, this.StateModels) };
        }
    }

    /// <summary>Takes state models off an entity type.</summary>
    public class RemoveEntityTypeStateModelsInput : EntityTypeInput
    {
        /// <summary>Gets or sets the state models.</summary>
        public StateModelCollection StateModels { get; set; }

        /// <summary>Sends the call.</summary>
        public RemoveEntityTypeStateModelsOutput RemoveEntityTypeStateModelsSync()
        {
            return new RemoveEntityTypeStateModelsOutput { EntityType = EntityTypeServer.RemoveStateModels(this.EntityType, this.StateModels) };
        }
    }

    /// <summary>Terminates an operation.</summary>
    public class TerminateOperationInput
    {
        /// <summary>Gets or sets the operation.</summary>
        public Operation Operation { get; set; }

        /// <summary>Sends the call.</summary>
        public TerminateOperationOutput TerminateOperationSync()
        {
            EntityTypeServer.TerminateOperation(this.Operation);
            return new TerminateOperationOutput();
        }
    }

    /// <summary>Gets all scalar types.</summary>
    public class GetAllScalarTypesInput
    {
        /// <summary>Sends the call.</summary>
        public GetAllScalarTypesOutput GetAllScalarTypesSync()
        {
            ScalarTypeCollection scalarTypes = new ScalarTypeCollection();
            scalarTypes.AddRange(Store.All<ScalarType>());
            return new GetAllScalarTypesOutput { ScalarTypes = scalarTypes };
        }
    }
}

namespace Torvonix.Foundation.BusinessOrchestration.StateModelsManagement.OutputObjects
{
    using Torvonix.Foundation.BusinessObjects;

    /// <summary>The answer of a service that hands back a state model.</summary>
    public abstract class StateModelOutput
    {
        /// <summary>Gets or sets the state model.</summary>
        public StateModel StateModel { get; set; }
    }

    /// <summary>The answer of CreateStateModel.</summary>
    public class CreateStateModelOutput : StateModelOutput { }

    /// <summary>The answer of GetStateModelById.</summary>
    public class GetStateModelByIdOutput : StateModelOutput { }

    /// <summary>The answer of TerminateStateModel.</summary>
    public class TerminateStateModelOutput : StateModelOutput { }
}

namespace Torvonix.Foundation.BusinessOrchestration.StateModelsManagement.InputObjects
{
    using Torvonix.Foundation.BusinessObjects;
    using Torvonix.Foundation.BusinessOrchestration.StateModelsManagement.OutputObjects;
    using Torvonix.Foundation.Common.Base;
    using Torvonix.Foundation.Server;

    /// <summary>Creates a state model.</summary>
    public class CreateStateModelInput
    {
        /// <summary>Gets or sets the state model.</summary>
        public StateModel StateModel { get; set; }

        /// <summary>Sends the call.</summary>
        public CreateStateModelOutput CreateStateModelSync()
        {
            return new CreateStateModelOutput { StateModel = EntityTypeServer.CreateStateModel(this.StateModel) };
        }
    }

    /// <summary>Gets a state model by its Id.</summary>
    public class GetStateModelByIdInput
    {
        /// <summary>Gets or sets the Id.</summary>
        public long Id { get; set; }

        /// <summary>Sends the call.</summary>
        public GetStateModelByIdOutput GetStateModelByIdSync()
        {
            return new GetStateModelByIdOutput { StateModel = Store.Get<StateModel>(this.Id) };
        }
    }

    /// <summary>Terminates a state model.</summary>
    public class TerminateStateModelInput
    {
        /// <summary>Gets or sets the state model.</summary>
        public StateModel StateModel { get; set; }

        /// <summary>Sends the call.</summary>
        public TerminateStateModelOutput TerminateStateModelSync()
        {
            return new TerminateStateModelOutput { StateModel = GenericServer.SetState(this.StateModel, UniversalState.Terminated) };
        }
    }
}
