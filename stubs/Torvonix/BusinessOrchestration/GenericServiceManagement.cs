// Stand-in for the platform's SDK: the generic service calls on any business object, handed to the in-process server.
namespace Torvonix.Foundation.BusinessOrchestration
{
    using System.Collections.ObjectModel;
    using Torvonix.Foundation.BusinessObjects;

    /// <summary>
    /// The attribute, relation and state model changes of a full update.
    /// </summary>
    public class FullUpdateParameters
    {
        /// <summary>Gets or sets the names of the attributes to remove.</summary>
        public Collection<string> AttributesNamesToRemove { get; set; }

        /// <summary>Gets or sets the attributes to add or update.</summary>
        public AttributeCollection AttributesToAddOrUpdate { get; set; }

        /// <summary>Gets or sets the relations to add.</summary>
        public EntityRelationCollection RelationsToAdd { get; set; }

        /// <summary>Gets or sets the relations to remove.</summary>
        public EntityRelationCollection RelationsToRemove { get; set; }

        /// <summary>Gets or sets the relations to update.</summary>
        public EntityRelationCollection RelationsToUpdate { get; set; }

        /// <summary>Gets or sets the state models to add.</summary>
        public CurrentEntityStateCollection StateModelsToAdd { get; set; }

        /// <summary>Gets or sets the states to adjust.</summary>
        public CurrentEntityStateCollection StateModelsToAdjust { get; set; }

        /// <summary>Gets or sets the state models to remove.</summary>
        public StateModelCollection StateModelsToRemove { get; set; }
    }
}

namespace Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.OutputObjects
{
    using System.Collections.ObjectModel;
    using Torvonix.Foundation.BusinessObjects;

    /// <summary>The answer of a service that hands back one object.</summary>
    public abstract class ObjectOutput
    {
        /// <summary>Gets or sets the object.</summary>
        public object Object { get; set; }
    }

    /// <summary>The answer of CreateObject.</summary>
    public class CreateObjectOutput : ObjectOutput { }

    /// <summary>The answer of CreateObjectTemplate.</summary>
    public class CreateObjectTemplateOutput : ObjectOutput { }

    /// <summary>The answer of UpdateObject.</summary>
    public class UpdateObjectOutput : ObjectOutput { }

    /// <summary>The answer of FullUpdateObject.</summary>
    public class FullUpdateObjectOutput : ObjectOutput { }

    /// <summary>The answer of TerminateObject.</summary>
    public class TerminateObjectOutput : ObjectOutput { }

    /// <summary>The answer of UnterminateObject.</summary>
    public class UnterminateObjectOutput : ObjectOutput { }

    /// <summary>The answer of TerminateObjects.</summary>
    public class TerminateObjectsOutput
    {
        /// <summary>Gets or sets the objects.</summary>
        public Collection<object> Objects { get; set; }
    }

    /// <summary>The answer of LoadObjectRelations.</summary>
    public class LoadObjectRelationsOutput : ObjectOutput { }

    /// <summary>The answer of AddObjectRelations.</summary>
    public class AddObjectRelationsOutput : ObjectOutput { }

    /// <summary>The answer of UpdateObjectRelations.</summary>
    public class UpdateObjectRelationsOutput : ObjectOutput { }

    /// <summary>The answer of RemoveObjectRelations.</summary>
    public class RemoveObjectRelationsOutput : ObjectOutput { }

    /// <summary>The answer of UpdateObjectAttributes.</summary>
    public class UpdateObjectAttributesOutput : ObjectOutput { }

    /// <summary>The answer of RemoveObjectAttributes.</summary>
    public class RemoveObjectAttributesOutput : ObjectOutput { }

    /// <summary>The answer of LoadObjectStateModels.</summary>
    public class LoadObjectStateModelsOutput : ObjectOutput { }

    /// <summary>The answer of AddObjectStateModels.</summary>
    public class AddObjectStateModelsOutput : ObjectOutput { }

    /// <summary>The answer of RemoveObjectStateModels.</summary>
    public class RemoveObjectStateModelsOutput : ObjectOutput { }

    /// <summary>The answer of AdjustObjectState.</summary>
    public class AdjustObjectStateOutput : ObjectOutput { }

    /// <summary>The answer of LogObjectEvent.</summary>
    public class LogObjectEventOutput : ObjectOutput { }

    /// <summary>The answer of LoadObjectAttributes.</summary>
    public class LoadObjectAttributesOutput
    {
        /// <summary>Gets or sets the object with its attributes.</summary>
        public object Entity { get; set; }
    }

    /// <summary>The answer of GetObjectById.</summary>
    public class GetObjectByIdOutput
    {
        /// <summary>Gets or sets the object.</summary>
        public object Instance { get; set; }
    }

    /// <summary>The answer of GetObjectByName.</summary>
    public class GetObjectByNameOutput
    {
        /// <summary>Gets or sets the object.</summary>
        public object Instance { get; set; }
    }

    /// <summary>The answer of GetObjectsByFilter.</summary>
    public class GetObjectsByFilterOutput
    {
        /// <summary>Gets or sets the objects found.</summary>
        public Collection<object> Instance { get; set; }
    }

    /// <summary>The answer of GetObjectsByFilterAsDataSet.</summary>
    public class GetObjectsByFilterAsDataSetOutput
    {
        /// <summary>Gets or sets the objects found, as a data set.</summary>
        public NgpDataSet Instance { get; set; }
    }

    /// <summary>The answer of GetObjectLocation.</summary>
    public class GetObjectLocationOutput
    {
        /// <summary>Gets or sets the location.</summary>
        public Location Location { get; set; }
    }
}

namespace Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.InputObjects
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using Torvonix.Foundation.BusinessObjects;
    using Torvonix.Foundation.BusinessObjects.QueryObject;
    using Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.OutputObjects;
    using Torvonix.Foundation.Common.Base;
    using Torvonix.Foundation.Server;

    /// <summary>Creates an object.</summary>
    public class CreateObjectInput
    {
        /// <summary>Gets or sets the object.</summary>
        public object Object { get; set; }

        /// <summary>Sends the call.</summary>
        public CreateObjectOutput CreateObjectSync()
        {
            return new CreateObjectOutput { Object = GenericServer.Create((CoreBase)this.Object) };
        }
    }

    /// <summary>Creates an object as a template.</summary>
    public class CreateObjectTemplateInput
    {
        /// <summary>Gets or sets the object.</summary>
        public object Object { get; set; }

        /// <summary>Sends the call.</summary>
        public CreateObjectTemplateOutput CreateObjectTemplateSync()
        {
            return new CreateObjectTemplateOutput { Object = GenericServer.Create((CoreBase)this.Object) };
        }
    }

    /// <summary>Gets an object by its Id.</summary>
    public class GetObjectByIdInput
    {
        /// <summary>Gets or sets an object of the type looked for.</summary>
        public object Type { get; set; }

        /// <summary>Gets or sets the Id.</summary>
        public long Id { get; set; }

        /// <summary>Gets or sets how deep related objects are loaded.</summary>
        public int LevelsToLoad { get; set; }

        /// <summary>Sends the call.</summary>
        public GetObjectByIdOutput GetObjectByIdSync()
        {
            return new GetObjectByIdOutput { Instance = GenericServer.GetById(this.Type, this.Id) };
        }
    }

    /// <summary>Gets an object by its name.</summary>
    public class GetObjectByNameInput
    {
        /// <summary>Gets or sets an object of the type looked for.</summary>
        public object Type { get; set; }

        /// <summary>Gets or sets the name.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets the version; 0 for the current one.</summary>
        public int Version { get; set; }

        /// <summary>Gets or sets how deep related objects are loaded.</summary>
        public int LevelsToLoad { get; set; }

        /// <summary>Sends the call.</summary>
        public GetObjectByNameOutput GetObjectByNameSync()
        {
            return new GetObjectByNameOutput { Instance = this.Version > 0 ? ChangeSetServer.GetVersion(this.Type, this.Name, this.Version) : GenericServer.GetByName(this.Type, this.Name) };
        }
    }

    /// <summary>Gets the objects of a type that pass the filters.</summary>
    public class GetObjectsByFilterInput
    {
        /// <summary>Gets or sets an object of the type looked for.</summary>
        public object Type { get; set; }

        /// <summary>Gets or sets the filters.</summary>
        public FilterCollection Filter { get; set; }

        /// <summary>Gets or sets how deep related objects are loaded.</summary>
        public int LevelsToLoad { get; set; }

        /// <summary>Sends the call.</summary>
        public GetObjectsByFilterOutput GetObjectsByFilterSync()
        {
            return new GetObjectsByFilterOutput { Instance = GenericServer.GetByFilter(this.Type, this.Filter) };
        }
    }

    /// <summary>Gets the objects of a type that pass the filters, as a data set.</summary>
    public class GetObjectsByFilterAsDataSetInput
    {
        /// <summary>Gets or sets an object of the type looked for.</summary>
        public object Type { get; set; }

        /// <summary>Gets or sets the filters.</summary>
        public FilterCollection Filter { get; set; }

        /// <summary>Gets or sets how deep related objects are loaded.</summary>
        public int LevelsToLoad { get; set; }

        /// <summary>Sends the call.</summary>
        public GetObjectsByFilterAsDataSetOutput GetObjectsByFilterAsDataSetSync()
        {
            return new GetObjectsByFilterAsDataSetOutput { Instance = GenericServer.GetByFilterAsDataSet(this.Type, this.Filter) };
        }
    }

    /// <summary>Updates an object's own properties.</summary>
    public class UpdateObjectInput
    {
        /// <summary>Gets or sets the object.</summary>
        public object Object { get; set; }

        /// <summary>Sends the call.</summary>
        public UpdateObjectOutput UpdateObjectSync()
        {
            return new UpdateObjectOutput { Object = GenericServer.Update((CoreBase)this.Object) };
        }
    }

    /// <summary>Updates an object with its attributes, relations and state models.</summary>
    public class FullUpdateObjectInput
    {
        /// <summary>Gets or sets the object.</summary>
        public object Object { get; set; }

        /// <summary>Gets or sets the changes.</summary>
        public FullUpdateParameters FullUpdateParameters { get; set; }

        /// <summary>Sends the call.</summary>
        public FullUpdateObjectOutput FullUpdateObjectSync()
        {
            return new FullUpdateObjectOutput { Object = GenericServer.FullUpdate((Entity)this.Object, this.FullUpdateParameters) };
        }
    }

    /// <summary>Terminates an object.</summary>
    public class TerminateObjectInput
    {
        /// <summary>Gets or sets the object.</summary>
        public object Object { get; set; }

        /// <summary>Gets or sets whether the check of the last service is skipped.</summary>
        public bool IgnoreLastServiceId { get; set; }

        /// <summary>Sends the call.</summary>
        public TerminateObjectOutput TerminateObjectSync()
        {
            return new TerminateObjectOutput { Object = GenericServer.SetState((Entity)this.Object, UniversalState.Terminated) };
        }
    }

    /// <summary>Terminates objects.</summary>
    public class TerminateObjectsInput
    {
        /// <summary>Gets or sets the objects.</summary>
        public Collection<object> Objects { get; set; }

        /// <summary>Sends the call.</summary>
        public TerminateObjectsOutput TerminateObjectsSync()
        {
            return new TerminateObjectsOutput { Objects = new Collection<object>(this.Objects.Select(o => (object)GenericServer.SetState((Entity)o, UniversalState.Terminated)).ToList()) };
        }
    }

    /// <summary>Makes a terminated object active again.</summary>
    public class UnterminateObjectInput
    {
        /// <summary>Gets or sets the object.</summary>
        public object Object { get; set; }

        /// <summary>Sends the call.</summary>
        public UnterminateObjectOutput UnterminateObjectSync()
        {
            return new UnterminateObjectOutput { Object = GenericServer.SetState((Entity)this.Object, UniversalState.Active) };
        }
    }

    /// <summary>Gets where an object stands.</summary>
    public class GetObjectLocationInput
    {
        /// <summary>Gets or sets the object.</summary>
        public object Object { get; set; }

        /// <summary>Sends the call.</summary>
        public GetObjectLocationOutput GetObjectLocationSync()
        {
            return new GetObjectLocationOutput { Location = GenericServer.GetLocation((Entity)this.Object) };
        }
    }

    /// <summary>Loads an object's attributes.</summary>
    public class LoadObjectAttributesInput
    {
        /// <summary>Gets or sets the object.</summary>
        public object Entity { get; set; }

        /// <summary>Gets or sets the names of the attributes; null for all.</summary>
        public Collection<string> Attributes { get; set; }

        /// <summary>Gets or sets how deep related objects are loaded.</summary>
        public int LevelsToLoad { get; set; }

        /// <summary>Sends the call.</summary>
        public LoadObjectAttributesOutput LoadObjectAttributesSync()
        {
            return new LoadObjectAttributesOutput { Entity = GenericServer.LoadAttributes((Entity)this.Entity, this.Attributes) };
        }
    }

    /// <summary>Sets attribute values of an object.</summary>
    public class UpdateObjectAttributesInput
    {
        /// <summary>Gets or sets the object.</summary>
        public object Object { get; set; }

        /// <summary>Gets or sets the attributes.</summary>
        public AttributeCollection Attributes { get; set; }

        /// <summary>Sends the call.</summary>
        public UpdateObjectAttributesOutput UpdateObjectAttributesSync()
        {
            return new UpdateObjectAttributesOutput { Object = GenericServer.Apply(this.Object, e => GenericServer.UpdateAttributes(e, this.Attributes)) };
        }
    }

    /// <summary>Removes attributes of an object.</summary>
    public class RemoveObjectAttributesInput
    {
        /// <summary>Gets or sets the object.</summary>
        public object Object { get; set; }

        /// <summary>Gets or sets the names of the attributes.</summary>
        public Collection<string> AttributeNames { get; set; }

        /// <summary>Sends the call.</summary>
        public RemoveObjectAttributesOutput RemoveObjectAttributesSync()
        {
            return new RemoveObjectAttributesOutput { Object = GenericServer.Apply(this.Object, e => GenericServer.RemoveAttributes(e, this.AttributeNames)) };
        }
    }

    /// <summary>Loads an object's relations.</summary>
    public class LoadObjectRelationsInput
    {
        /// <summary>Gets or sets the object.</summary>
        public object Object { get; set; }

        /// <summary>Gets or sets the names of the relations; null for all.</summary>
        public Collection<string> RelationNames { get; set; }

        /// <summary>Gets or sets how deep related objects are loaded.</summary>
        public int LevelsToLoad { get; set; }

        /// <summary>Sends the call.</summary>
        public LoadObjectRelationsOutput LoadObjectRelationsSync()
        {
            return new LoadObjectRelationsOutput { Object = GenericServer.LoadRelations((Entity)this.Object, this.RelationNames) };
        }
    }

    /// <summary>Adds relations from an object.</summary>
    public class AddObjectRelationsInput
    {
        /// <summary>Gets or sets the object.</summary>
        public object Object { get; set; }

        /// <summary>Gets or sets the relations.</summary>
        public EntityRelationCollection Relations { get; set; }

        /// <summary>Sends the call.</summary>
        public AddObjectRelationsOutput AddObjectRelationsSync()
        {
            return new AddObjectRelationsOutput { Object = GenericServer.Apply(this.Object, e => GenericServer.AddRelations(e, this.Relations)) };
        }
    }

    /// <summary>Updates relations of an object.</summary>
    public class UpdateObjectRelationsInput
    {
        /// <summary>Gets or sets the object.</summary>
        public object Object { get; set; }

        /// <summary>Gets or sets the relations.</summary>
        public EntityRelationCollection Relations { get; set; }

        /// <summary>Sends the call.</summary>
        public UpdateObjectRelationsOutput UpdateObjectRelationsSync()
        {
            return new UpdateObjectRelationsOutput { Object = GenericServer.Apply(this.Object, e => GenericServer.UpdateRelations(e, this.Relations)) };
        }
    }

    /// <summary>Removes relations of an object.</summary>
    public class RemoveObjectRelationsInput
    {
        /// <summary>Gets or sets the object.</summary>
        public object Object { get; set; }

        /// <summary>Gets or sets the relations.</summary>
        public EntityRelationCollection Relations { get; set; }

        /// <summary>Sends the call.</summary>
        public RemoveObjectRelationsOutput RemoveObjectRelationsSync()
        {
            return new RemoveObjectRelationsOutput { Object = GenericServer.Apply(this.Object, e => GenericServer.RemoveRelations(e, this.Relations)) };
        }
    }

    /// <summary>Loads an object's current states.</summary>
    public class LoadObjectStateModelsInput
    {
        /// <summary>Gets or sets the object.</summary>
        public object Object { get; set; }

        /// <summary>Gets or sets the state models; null for all.</summary>
        public StateModelCollection StateModels { get; set; }

        /// <summary>Sends the call.</summary>
        public LoadObjectStateModelsOutput LoadObjectStateModelsSync()
        {
            return new LoadObjectStateModelsOutput { Object = GenericServer.LoadStateModels((Entity)this.Object, this.StateModels) };
        }
    }

    /// <summary>Puts an object in state models.</summary>
    public class AddObjectStateModelsInput
    {
        /// <summary>Gets or sets the object.</summary>
        public object Object { get; set; }

        /// <summary>Gets or sets the state models.</summary>
        public StateModelCollection StateModels { get; set; }

        /// <summary>Sends the call.</summary>
        public AddObjectStateModelsOutput AddObjectStateModelsSync()
        {
            return new AddObjectStateModelsOutput { Object = GenericServer.Apply(this.Object, e => GenericServer.AddStateModels(e, this.StateModels)) };
        }
    }

    /// <summary>Takes an object out of state models.</summary>
    public class RemoveObjectStateModelsInput
    {
        /// <summary>Gets or sets the object.</summary>
        public object Object { get; set; }

        /// <summary>Gets or sets the state models.</summary>
        public StateModelCollection StateModels { get; set; }

        /// <summary>Sends the call.</summary>
        public RemoveObjectStateModelsOutput RemoveObjectStateModelsSync()
        {
            return new RemoveObjectStateModelsOutput { Object = GenericServer.Apply(this.Object, e => GenericServer.RemoveStateModels(e, this.StateModels)) };
        }
    }

    /// <summary>Puts an object in a state of a state model.</summary>
    public class AdjustObjectStateInput
    {
        /// <summary>Gets or sets the object.</summary>
        public object Object { get; set; }

        /// <summary>Gets or sets the state model.</summary>
        public StateModel StateModel { get; set; }

        /// <summary>Gets or sets the name of the state.</summary>
        public string StateName { get; set; }

        /// <summary>Sends the call.</summary>
        public AdjustObjectStateOutput AdjustObjectStateSync()
        {
            return new AdjustObjectStateOutput { Object = GenericServer.Apply(this.Object, e => GenericServer.AdjustState(e, this.StateModel, this.StateName)) };
        }
    }

    /// <summary>Moves an object along a transition of a state model.</summary>
    public class LogObjectEventInput
    {
        /// <summary>Gets or sets the object.</summary>
        public object Object { get; set; }

        /// <summary>Gets or sets the state model.</summary>
        public StateModel StateModel { get; set; }

        /// <summary>Gets or sets the name of the transition.</summary>
        public string TransitionName { get; set; }

        /// <summary>Sends the call.</summary>
        public LogObjectEventOutput LogObjectEventSync()
        {
            return new LogObjectEventOutput { Object = GenericServer.Apply(this.Object, e => GenericServer.LogEvent(e, this.StateModel, this.TransitionName)) };
        }
    }
}
