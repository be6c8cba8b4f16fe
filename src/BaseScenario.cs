using System;
using System.Collections.ObjectModel;

using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.Common.Base;
using TestScenarios.GenericServicesScenario;
using TestScenarios.Others;

namespace TestScenarios
{
    /// <summary>
    /// Base scenario class
    /// </summary>
    /// <typeparam name="T">The entity type.</typeparam>
    public abstract class BaseScenario<T> where T : Entity, new()
    {
        #region Fields

        /// <summary>
        /// The entity state models
        /// </summary>
        private StateModelCollection entityStateModels = null;

        /// <summary>
        /// Gets the entity current states.
        /// </summary>
        /// <value>
        /// The entity current states.
        /// </value>
        public CurrentEntityStateCollection EntityCurrentStates
        {
            get
            {
                return this.entityCurrentStates;
            }
        }

        /// <summary>
        /// The entity current states
        /// </summary>
        private CurrentEntityStateCollection entityCurrentStates = null;

        /// <summary>
        /// Gets the entity state models.
        /// </summary>
        /// <value>
        /// The entity state models.
        /// </value>
        public StateModelCollection EntityStateModels
        {
            get
            {
                return this.entityStateModels;
            }
        }

        /// <summary>
        /// The entity attributes
        /// </summary>
        private AttributeCollection entityAttributes = null;

        /// <summary>
        /// Gets the entity attributes.
        /// </summary>
        /// <value>
        /// The entity attributes.
        /// </value>
        public AttributeCollection EntityAttributes
        {
            get
            {
                return this.entityAttributes;
            }
        }

        /// <summary>
        /// The entity type attributes
        /// </summary>
        private EntityTypePropertyCollection entityTypeAttributes = null;

        /// <summary>
        /// Gets the entity type attributes.
        /// </summary>
        /// <value>
        /// The entity type attributes.
        /// </value>
        public EntityTypePropertyCollection EntityTypeAttributes
        {
            get
            {
                return this.entityTypeAttributes;
            }
        }

        /// <summary>
        /// Is Creation Completed
        /// </summary>
        private bool isCreationCompleted = false;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether this instance is template.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is template; otherwise, <c>false</c>.
        /// </value>
        public bool IsTemplate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [refresh before operations].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [refresh before operations]; otherwise, <c>false</c>.
        /// </value>
        public bool RefreshBeforeOperations { get; set; }

        /// <summary>
        /// Gets or sets the entity.
        /// </summary>
        /// <value>
        /// The entity.
        /// </value>
        public T Entity { get; set; }

        /// <summary>
        /// Gets the name of the default property.
        /// </summary>
        /// <value>
        /// The name of the default property.
        /// </value>
        public string DefaultPropertyName
        {
            get
            {
                return this.Entity.GetType().Name + "DefaultProperty";
            }
        }

        /// <summary>
        /// Gets the name of the default state model.
        /// </summary>
        /// <value>
        /// The name of the default state model.
        /// </value>
        public string DefaultStateModelName
        {
            get
            {
                return this.Entity.GetType().Name + "DefaultStateModel";
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseScenario&lt;T&gt;"/> class.
        /// </summary>
        public BaseScenario() : this(false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseScenario&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="reUseObject">if set to <c>true</c> [re use object].</param>
        public BaseScenario(bool reUseObject)
        {
            this.RefreshBeforeOperations = true;
            // The reUseObject flag is never read, so both parameterless and flag constructors
            // always build a fresh default entity from the subclass.
            this.Entity = this.GetDefaultObject();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseScenario&lt;T&gt;"/> class.
        /// </summary>
        public BaseScenario(T entity)
        {
            // This constructor takes the given entity as is, so Setup will create it on the server
            // under its current name, or a generated one if the name is empty.
            this.RefreshBeforeOperations = true;
            this.Entity = entity;
        }
        #endregion Constructors

        /// <summary>
        /// Gets the default object.
        /// </summary>
        /// <returns>The default entity.</returns>
        public abstract T GetDefaultObject();

        #region Generic Methods

        /// <summary>
        /// Setups this instance.
        /// </summary>
        public virtual void Setup()
        {
            // A generated name keeps test entities unique between runs, for example
            // "Z_Automatic_Created_Test_Resource_" followed by a unique key.
            if (string.IsNullOrEmpty(this.Entity.Name))
                this.Entity.Name = string.Format("Z_Automatic_Created_Test_{0}_{1}", Entity.GetType().Name, Utilities.GetUniqueKey());

            if (IsTemplate)
            {
                // The returned object replaces the local entity so that later calls see the
                // server-assigned Id and state.
                this.Entity = GenericGetsScenario.CreateObjectTemplate<T>(this.Entity);
            }
            else
            {
                this.Entity = GenericGetsScenario.CreateObject<T>(this.Entity);
            }

            // Set only after creation returns, so TearDown skips cleanup when Setup threw before
            // the entity existed.
            this.isCreationCompleted = true;
        }

        /// <summary>
        /// Terminates this instance.
        /// </summary>
        public virtual void Terminate()
        {
            // Refreshing first makes the state check below use the server's current UniversalState
            // instead of a possibly stale local copy.
            this.Refresh();
            if (Entity.UniversalState != UniversalState.Terminated)
            {
                this.Entity = GenericGetsScenario.TerminateObject<T>(this.Entity);
            }
        }

        /// <summary>
        /// Tears down.
        /// </summary>
        public virtual void TearDown()
        {
            // Without this guard, TearDown after a failed Setup would try to refresh an entity
            // that may not exist and throw.
            if (this.isCreationCompleted)
            {
                // Terminate refreshes again itself; this refresh only decides whether termination
                // is needed at all.
                this.Refresh();
                if (Entity.UniversalState != UniversalState.Terminated)
                {
                    this.Terminate();
                }
            }
        }

        /// <summary>
        /// Refreshes the specified levels to load.
        /// </summary>
        /// <param name="levelsToLoad">The levels to load.</param>
        /// <param name="loadAttributes">if set to <c>true</c> [load attributes].</param>
        /// <param name="loadRelations">if set to <c>true</c> [load relations].</param>
        public virtual void Refresh(int levelsToLoad = 0, bool loadAttributes = false, bool loadRelations = false)
        {
            // Lookup needs either an Id or a name; with Id 0 and no name there is nothing to find
            // the entity by.
            if (Entity.Id == 0 && string.IsNullOrEmpty(Entity.Name))
                throw new ArgumentNullException("Entity.Id");

            // Id takes precedence over name whenever it is positive, so a renamed but already
            // created entity is still found by Id.
            if (Entity.Id > 0)
            {
                this.Entity = GenericGetsScenario.GetObjectById<T>(Entity.Id, levelsToLoad);
            }
            else
            {
                this.Entity = GenericGetsScenario.GetObjectByName<T>(Entity.Name, levelsToLoad);
            }

            // Attributes and relations are loaded after the refetch because the refetch replaces
            // the entity and would drop anything loaded earlier.
            if (loadAttributes)
                this.LoadAttributes(null, levelsToLoad);

            if (loadRelations)
                this.LoadRelations(null, levelsToLoad);
        }

        /// <summary>
        /// Updates this instance.
        /// </summary>
        public virtual void Update()
        {
            this.Entity = GenericGetsScenario.UpdateObject<T>(this.Entity);
        }

        /// <summary>
        /// Fulls the update.
        /// </summary>
        /// <param name="attributesToUpdate">The attributes to update.</param>
        /// <param name="attributesToRemove">The attributes to remove.</param>
        /// <param name="relationsToAdd">The relations to add.</param>
        /// <param name="relationsToUpdate">The relations to update.</param>
        /// <param name="relationsToRemove">The relations to remove.</param>
        /// <param name="stateModelsToAdd">The state models to add.</param>
        /// <param name="stateModelsToAdjust">The state models to adjust.</param>
        /// <param name="stateModelsToRemove">The state models to remove.</param>
        public virtual void FullUpdate(AttributeCollection attributesToUpdate, Collection<string> attributesToRemove, EntityRelationCollection relationsToAdd, EntityRelationCollection relationsToUpdate, EntityRelationCollection relationsToRemove,
            CurrentEntityStateCollection stateModelsToAdd, CurrentEntityStateCollection stateModelsToAdjust, StateModelCollection stateModelsToRemove)
        {
            // The callee takes attributes to remove before attributes to update and relations to
            // remove before relations to update, unlike this method's parameter order; keep the
            // mapping when changing either signature.
            this.Entity = GenericGetsScenario.FullUpdateObject<T>(
                this.Entity,
                attributesToRemove,
                attributesToUpdate,
                relationsToAdd,
                relationsToRemove,
                relationsToUpdate,
                stateModelsToAdd,
                stateModelsToAdjust,
                stateModelsToRemove);
        }

        /// <summary>
        /// Loads the relations.
        /// </summary>
        /// <param name="relationNames">The relation names.</param>
        /// <param name="levelsToLoad">The levels to load.</param>
        public virtual void LoadRelations(Collection<String> relationNames = null, int levelsToLoad = 0)
        {
            // A null list of relation names is passed through as is, and levelsToLoad sets how
            // deep related objects are loaded.
            this.Entity = GenericGetsScenario.LoadObjectRelations<T>(this.Entity, relationNames, levelsToLoad);
        }

        /// <summary>
        /// Adds the relations.
        /// </summary>
        /// <param name="relationsToAdd">The relations to add.</param>
        public virtual void AddRelations(EntityRelationCollection relationsToAdd)
        {
            // Each mutating call refreshes first when RefreshBeforeOperations is true, so it sends
            // the latest server copy of the entity rather than a local one that earlier calls may
            // have left stale.
            if (RefreshBeforeOperations)
                Refresh();

            this.Entity = GenericGetsScenario.AddObjectRelations<T>(this.Entity, relationsToAdd);
        }

        /// <summary>
        /// Updates the relations.
        /// </summary>
        /// <param name="relationsToUpdate">The relations to update.</param>
        public virtual void UpdateRelations(EntityRelationCollection relationsToUpdate)
        {
            if (RefreshBeforeOperations)
                Refresh();

            this.Entity = GenericGetsScenario.UpdateObjectRelations<T>(this.Entity, relationsToUpdate);
        }

        /// <summary>
        /// Removes the relations.
        /// </summary>
        /// <param name="relationsToRemove">The relations to remove.</param>
        public virtual void RemoveRelations(EntityRelationCollection relationsToRemove)
        {
            if (RefreshBeforeOperations)
                Refresh();

            this.Entity = GenericGetsScenario.RemoveObjectRelations<T>(this.Entity, relationsToRemove);
        }

        /// <summary>
        /// Loads the attributes.
        /// </summary>
        /// <param name="attributeNames">The attribute names.</param>
        /// <param name="levelsToLoad">The levels to load.</param>
        public virtual void LoadAttributes(Collection<string> attributeNames = null, int levelsToLoad = 0)
        {
            this.Entity = GenericGetsScenario.LoadAttributes<T>(this.Entity, attributeNames, levelsToLoad);
        }

        /// <summary>
        /// Updates the attributes.
        /// </summary>
        /// <param name="attributesToUpdate">The attributes to update.</param>
        public virtual void UpdateAttributes(AttributeCollection attributesToUpdate)
        {
            if (RefreshBeforeOperations)
                Refresh();

            this.Entity = GenericGetsScenario.UpdateObjectAttributes<T>(this.Entity, attributesToUpdate);
        }

        /// <summary>
        /// Removes the attributes.
        /// </summary>
        /// <param name="attributeNames">The attribute names.</param>
        public virtual void RemoveAttributes(Collection<string> attributeNames)
        {
            if (RefreshBeforeOperations)
                Refresh();

            this.Entity = GenericGetsScenario.RemoveObjectAttributes<T>(this.Entity, attributeNames);
        }

        /// <summary>
        /// Generates the attributes.
        /// </summary>
        /// <param name="numberOfAttributes">The number of attributes.</param>
        public virtual void GenerateAttributes(int numberOfAttributes = 3)
        {
            // This only builds the attribute definitions on the entity type and stores them in
            // EntityAttributes; it does not set any values on the entity itself.
            this.entityAttributes = EntityTypeScenario.AddEntityTypeAttributes(this.Entity.GetType().Name, numberOfAttributes);
        }

        /// <summary>
        /// Loads the state models.
        /// </summary>
        /// <param name="stateModels">The state models.</param>
        public virtual void LoadStateModels(StateModelCollection stateModels = null)
        {
            this.Entity = GenericGetsScenario.LoadObjectStateModels<T>(this.Entity, stateModels);
        }

        /// <summary>
        /// Adjusts the state.
        /// </summary>
        /// <param name="stateModel">The state model.</param>
        /// <param name="state">The state.</param>
        public virtual void AdjustState(StateModel stateModel, StateModelState state)
        {
            // This overload delegates by state name, so a null state throws here before any
            // refresh happens.
            AdjustState(stateModel, state.Name);
        }

        /// <summary>
        /// Adjusts the state.
        /// </summary>
        /// <param name="stateModel">The state model.</param>
        /// <param name="stateName">Name of the state.</param>
        public virtual void AdjustState(StateModel stateModel, string stateName)
        {
            if (RefreshBeforeOperations)
                Refresh();

            this.Entity = GenericGetsScenario.AdjustObjectStateModel<T>(this.Entity, stateModel, stateName);
        }

        /// <summary>
        /// Logs the event.
        /// </summary>
        /// <param name="stateModel">The state model.</param>
        /// <param name="transition">The transition.</param>
        public virtual void LogEvent(StateModel stateModel, StateModelTransition transition)
        {
            // This overload delegates by transition name, so a null transition throws here before
            // any refresh happens.
            LogEvent(stateModel, transition.Name);
        }

        /// <summary>
        /// Logs the event.
        /// </summary>
        /// <param name="stateModel">The state model.</param>
        /// <param name="transitionName">Name of the transition.</param>
        public virtual void LogEvent(StateModel stateModel, string transitionName)
        {
            if (RefreshBeforeOperations)
                Refresh();

            this.Entity = GenericGetsScenario.LogObjectEvent<T>(this.Entity, stateModel, transitionName);
        }

        /// <summary>
        /// Adds the state models.
        /// </summary>
        /// <param name="stateModels">The state models.</param>
        public virtual void AddStateModels(StateModelCollection stateModels)
        {
            if (RefreshBeforeOperations)
                Refresh();

            this.Entity = GenericGetsScenario.AddObjectStateModels<T>(Entity, stateModels);
        }

        /// <summary>
        /// Removes the state models.
        /// </summary>
        /// <param name="stateModels">The state models.</param>
        public virtual void RemoveStateModels(StateModelCollection stateModels)
        {
            if (RefreshBeforeOperations)
                Refresh();

            this.Entity = GenericGetsScenario.RemoveObjectStateModels<T>(Entity, stateModels);
        }

        /// <summary>
        /// Generates the state models.
        /// </summary>
        /// <param name="numberOfStateModels">The number of state models.</param>
        /// <param name="withFinalState">if set to <c>true</c> [with final state].</param>
        public virtual void GenerateStateModels(int numberOfStateModels = 3, bool withFinalState = false)
        {
            // Both collections are replaced on every call, so earlier generated models are dropped
            // from these lists, and index i of one always matches index i of the other.
            this.entityStateModels = new StateModelCollection();
            this.entityCurrentStates = new CurrentEntityStateCollection();

            for (int index = 0; index < numberOfStateModels; index++)
            {
                // Names are one-based with an optional suffix, for example with type Resource,
                // final state and index 0: "ResourceDefaultStateModelWithFinalState1".
                string stateModelName = this.DefaultStateModelName + (withFinalState ? "WithFinalState" : string.Empty) + (index + 1).ToString();
                StateModel stateModel = EntityTypeScenario.GetStateModel(this.Entity.GetType().Name, stateModelName);
                // An existing model with the same name is reused, so repeated runs do not create
                // duplicate state models.
                if (stateModel == null)
                {
                    stateModel = StateModelScenario.StateModelScenario.CreateStateModel(stateModelName, withFinalState, this.Entity.GetType().Name);
                    // The name is set again on the returned object so the collections hold the
                    // same name that the lookup above searches for.
                    stateModel.Name = stateModelName;
                }

                this.entityStateModels.Add(stateModel);
                // Each model starts in its default state, so the current-state list can be passed
                // straight to FullUpdate or AddStateModels.
                this.entityCurrentStates.Add(new CurrentEntityState
                    {
                        CurrentState = stateModel.DefaultState,
                        StateModel = stateModel
                    });
            }
        }
        #endregion
    }
}
