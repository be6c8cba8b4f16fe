// Stand-in for the platform's server: entity types, their properties, state models and operations, and state models themselves.
namespace Torvonix.Foundation.Server
{
    using System.Collections.Generic;
    using System.Linq;
    using Torvonix.Foundation.BusinessObjects;
    using Torvonix.Foundation.Common.Base;

    /// <summary>
    /// The entity type and state model services. An entity type keeps its properties and operations, and refers to its state models by Id.
    /// </summary>
    internal static class EntityTypeServer
    {
        /// <summary>
        /// Creates an entity type with its properties, operations and state models.
        /// </summary>
        internal static EntityType Create(EntityType entityType)
        {
            lock (Store.Gate)
            {
                entityType = Store.Copy(entityType);
                entityType.Properties = NewItems(entityType.Properties, new EntityTypePropertyCollection());
                entityType.Operations = NewItems(entityType.Operations, new OperationCollection());
                entityType.StateModels = entityType.StateModels ?? new StateModelCollection();
                entityType.StateModels.ForEach(m => Store.Get<StateModel>(m.Id));
                return Read(Store.Insert(entityType));
            }
        }

        /// <summary>
        /// The entity type under that name.
        /// </summary>
        internal static EntityType GetByName(string name)
        {
            return Read((EntityType)Store.GetByName(typeof(EntityType), name));
        }

        /// <summary>
        /// The stored entity type of that Id.
        /// </summary>
        internal static EntityType Get(EntityType entityType)
        {
            return Read(Store.Get<EntityType>(entityType.Id));
        }

        /// <summary>
        /// Runs a change on the stored entity type and hands it back.
        /// </summary>
        internal static EntityType Change(EntityType entityType, System.Action<EntityType> change)
        {
            return Read(GenericServer.Change(entityType, change));
        }

        /// <summary>
        /// Adds properties, each under a new Id; a name that a live property holds is refused.
        /// </summary>
        internal static EntityType AddProperties(EntityType entityType, IEnumerable<EntityTypeProperty> properties)
        {
            return Change(entityType, stored =>
            {
                foreach (EntityTypeProperty property in properties ?? new EntityTypeProperty[0])
                {
                    if (stored.Properties.Any(p => p.Name == property.Name && p.UniversalState != UniversalState.Terminated))
                    {
                        throw Store.Fault("10001", string.Format("Property {0} already exists in {1}", property.Name, stored.Name));
                    }
                }

                NewItems(properties, stored.Properties);
            });
        }

        /// <summary>
        /// Terminates properties, found by Id or else by name.
        /// </summary>
        internal static EntityType TerminateProperties(EntityType entityType, IEnumerable<EntityTypeProperty> properties)
        {
            return Change(entityType, stored =>
            {
                foreach (EntityTypeProperty property in properties ?? new EntityTypeProperty[0])
                {
                    EntityTypeProperty found = stored.Properties.FirstOrDefault(p => property.Id > 0 ? p.Id == property.Id : p.Name == property.Name);
                    if (found == null)
                    {
                        throw Store.NotFound("EntityTypeProperty", property.Name);
                    }

                    found.UniversalState = UniversalState.Terminated;
                }
            });
        }

        /// <summary>
        /// Adds state models that the entity type does not hold yet.
        /// </summary>
        internal static EntityType AddStateModels(EntityType entityType, IEnumerable<StateModel> stateModels)
        {
            return Change(entityType, stored =>
            {
                foreach (StateModel stateModel in stateModels ?? new StateModel[0])
                {
                    StateModel model = Store.Get<StateModel>(stateModel.Id);
                    if (stored.StateModels.All(m => m.Id != model.Id))
                    {
                        stored.StateModels.Add(model);
                    }
                }
            });
        }

        /// <summary>
        /// Takes state models off the entity type.
        /// </summary>
        internal static EntityType RemoveStateModels(EntityType entityType, IEnumerable<StateModel> stateModels)
        {
            return Change(entityType, stored => stored.StateModels.RemoveAll(m => stateModels.Any(s => s.Id == m.Id)));
        }

        /// <summary>
        /// Terminates an operation of whichever entity type holds it.
        /// </summary>
        internal static void TerminateOperation(Operation operation)
        {
            lock (Store.Gate)
            {
                EntityType holder = Store.All<EntityType>().FirstOrDefault(t => t.Operations.Any(o => o.Id == operation.Id));
                if (holder == null)
                {
                    throw Store.NotFound("Operation", operation.Name);
                }

                GenericServer.Change(holder, stored => stored.Operations.First(o => o.Id == operation.Id).UniversalState = UniversalState.Terminated);
            }
        }

        /// <summary>
        /// Creates a state model: Ids on it, its states and transitions; the first state is the default.
        /// A model made for an entity type becomes one of that type's state models.
        /// </summary>
        internal static StateModel CreateStateModel(StateModel stateModel)
        {
            lock (Store.Gate)
            {
                stateModel = Store.Copy(stateModel);
                foreach (StateModelState state in stateModel.States)
                {
                    state.Id = Store.NextId();
                }

                foreach (StateModelTransition transition in stateModel.StateTransitions)
                {
                    transition.Id = Store.NextId();
                }

                stateModel.DefaultState = stateModel.States.FirstOrDefault();
                EntityType entityType = string.IsNullOrEmpty(stateModel.EntityTypeName) ? null : GetByName(stateModel.EntityTypeName);
                stateModel = Store.Insert(stateModel);
                if (entityType != null)
                {
                    AddStateModels(entityType, new[] { stateModel });
                }

                return stateModel;
            }
        }

        /// <summary>
        /// The entity type with its state models as stored now.
        /// </summary>
        private static EntityType Read(EntityType entityType)
        {
            StateModelCollection stateModels = new StateModelCollection();
            stateModels.AddRange(entityType.StateModels.Select(m => Store.Get<StateModel>(m.Id)));
            entityType.StateModels = stateModels;
            return GenericServer.Plain(entityType);
        }

        /// <summary>
        /// Adds new items, each Active under a new Id, to a collection.
        /// </summary>
        private static TCollection NewItems<TItem, TCollection>(IEnumerable<TItem> items, TCollection collection) where TItem : Entity where TCollection : ICollection<TItem>
        {
            foreach (TItem item in Store.Copy(items) ?? new TItem[0])
            {
                item.Id = Store.NextId();
                item.UniversalState = UniversalState.Active;
                collection.Add(item);
            }

            return collection;
        }
    }
}
