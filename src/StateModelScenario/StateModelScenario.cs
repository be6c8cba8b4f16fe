/*
 * Builds test state models and creates them through the state model service, then links them to
 * entity types or objects and tears them down. Each full CreateStateModel overload first builds
 * the states, then the transitions between those states, fills a StateModel and submits it with
 * CreateStateModelSync, returning the service's copy rather than the local one. The shorter
 * overloads fill in defaults and pass down a chain that ends in the layout overload.
 * CreateCurrentMainState links a new model to an entity type, and the two-argument Terminate
 * removes that link before terminating the model. The class is static and keeps no state between
 * calls.
 */
namespace TestScenarios.StateModelScenario
{
    using Torvonix.Foundation.BusinessObjects;
    using Torvonix.Foundation.BusinessOrchestration.EntityTypeManagement.InputObjects;
    using Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.InputObjects;
    using Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.OutputObjects;
    using Torvonix.Foundation.BusinessOrchestration.StateModelsManagement.InputObjects;
    using Torvonix.Foundation.BusinessOrchestration.StateModelsManagement.OutputObjects;
    using System.Collections.Generic;

    /// <summary>
    /// State model scenario.
    /// </summary>
    public static class StateModelScenario
    {
        /// <summary>
        /// Uses a generated name, no final state, no entity type, five states and no layout. Each
        /// state gets two attributes and one transition in each direction, so five states give
        /// eight transitions.
        /// </summary>
        public static StateModel CreateStateModel()
        {
            return CreateStateModel(string.Empty, false);
        }

        public static StateModel CreateStateModel(bool withFinalState)
        {
            return CreateStateModel(string.Empty, withFinalState);
        }

        public static StateModel CreateStateModel(string stateModelName)
        {
            return CreateStateModel(stateModelName, false);
        }

        public static StateModel CreateStateModel(string stateModelName, bool withFinalState)
        {
            // Passes null for the entity type and five states explicitly, which lands on the
            // overload that has the optional numberOfStates.
            return CreateStateModel(stateModelName, withFinalState, null, 5);
        }

        public static StateModel CreateStateModel(string stateModelName, bool withFinalState, string entityTypeName, int numberOfStates = 5)
        {
            // The cast matters because a bare null converts to both string and long?, so without
            // it the call to the layout or data group overload would not compile.
            return CreateStateModel(stateModelName, withFinalState, entityTypeName, numberOfStates, (string)null);
        }

        public static StateModel CreateStateModel(string stateModelName, bool withFinalState, string entityTypeName, int numberOfStates, string stateModelLayout)
        {
            // These fixed counts set the shape of the model. Only numberOfStates comes from the
            // caller.
            var numberOfAttributesPerState = 2;
            var numberOfTransitionsPerState = 1;
            StateModelStateCollection stateModelStateCollection;
            StateModelTransitionCollection stateModelTransitionCollection;

            stateModelStateCollection = CreateStateModelStateCollection(numberOfStates, numberOfAttributesPerState);
            // Transitions hold references to the state objects in this collection, so the states
            // must be built first.
            stateModelTransitionCollection = CreateStateModelTransitionCollection(numberOfTransitionsPerState, stateModelStateCollection);

            // A null, empty or whitespace-only name is replaced with a generated one.
            if (string.IsNullOrWhiteSpace(stateModelName))
            {
                stateModelName = string.Format("Z_Automatic_Created_Test_StateModel_{0}", Utilities.GetUniqueKey());
            }

            var stateModel = new StateModel
            {
                Name = stateModelName,
                Description = string.Format("{0} description", Utilities.GetUniqueKey()),
                States = stateModelStateCollection,
                StateTransitions = stateModelTransitionCollection,
                EntityTypeName = entityTypeName,
                Layout = stateModelLayout
            };

            if (withFinalState)
            {
                // Flags the last state, which the transition builder reached only from its left
                // neighbour. The flag reaches the model because States holds this same collection
                // instance.
                stateModelStateCollection[stateModelStateCollection.Count - 1].IsFinal = true;
            }

            CreateStateModelInput input = new CreateStateModelInput();
            input.StateModel = stateModel;
            // The caller gets the service's returned model, which should be used for later calls
            // such as Terminate that read its Id.
            CreateStateModelOutput output = input.CreateStateModelSync();
            return output.StateModel;
        }

        /// <summary>
        /// Lets the caller set all three counts. Name and description come from NewGuid, and no
        /// entity type, layout or final state is set.
        /// </summary>
        public static StateModel CreateStateModel(int numberOfStates, int numberOfAttributesPerState, int numberOfTransitionsPerState)
        {
            StateModelStateCollection stateModelStateCollection;
            StateModelTransitionCollection stateModelTransitionCollection;

            stateModelStateCollection = CreateStateModelStateCollection(numberOfStates, numberOfAttributesPerState);
            stateModelTransitionCollection = CreateStateModelTransitionCollection(numberOfTransitionsPerState, stateModelStateCollection);

            var stateModel = new StateModel
            {
                Name = Utilities.NewGuid(),
                Description = Utilities.NewGuid() + " description",
                States = stateModelStateCollection,
                StateTransitions = stateModelTransitionCollection
            };

            CreateStateModelInput input = new CreateStateModelInput();
            input.StateModel = stateModel;
            CreateStateModelOutput output = input.CreateStateModelSync();
            return output.StateModel;
        }

        public static StateModel CreateStateModel(string stateModelName, bool withFinalState, string entityTypeName, int numberOfStates, long? dataGroupId)
        {
            var numberOfAttributesPerState = 2;
            var numberOfTransitionsPerState = 1;
            StateModelStateCollection stateModelStateCollection;
            StateModelTransitionCollection stateModelTransitionCollection;

            // Apart from the existing note below, this body follows the layout overload: the same
            // counts, the same naming fallback and the same final-state handling.
            stateModelStateCollection = CreateStateModelStateCollection(numberOfStates, numberOfAttributesPerState);
            stateModelTransitionCollection = CreateStateModelTransitionCollection(numberOfTransitionsPerState, stateModelStateCollection);

            if (string.IsNullOrWhiteSpace(stateModelName))
            {
                stateModelName = string.Format("Z_Automatic_Created_Test_StateModel_{0}", Utilities.GetUniqueKey());
            }

            // This matches the layout overload except that it sets DataGroupId instead of the
            // layout.
            var stateModel = new StateModel
            {
                Name = stateModelName,
                Description = string.Format("{0} description", Utilities.GetUniqueKey()),
                States = stateModelStateCollection,
                StateTransitions = stateModelTransitionCollection,
                EntityTypeName = entityTypeName,
                DataGroupId = dataGroupId
            };

            if (withFinalState)
            {
                stateModelStateCollection[stateModelStateCollection.Count - 1].IsFinal = true;
            }

            CreateStateModelInput input = new CreateStateModelInput();
            input.StateModel = stateModel;
            CreateStateModelOutput output = input.CreateStateModelSync();
            return output.StateModel;
        }

        /// <summary>
        /// Creates a default model, fetches the entity type by name and adds the model to it. It
        /// returns a CurrentEntityState whose current state is the first state of the created
        /// model. The entity type must already exist under that name.
        /// </summary>
        public static CurrentEntityState CreateCurrentMainState(string entityTypeName)
        {
            var stateModel = CreateStateModel();

            StateModelCollection stateModelCollection = new StateModelCollection();
            stateModelCollection.Add(stateModel);

            var getEntityTypeByNameInput = new GetEntityTypeByNameInput();
            getEntityTypeByNameInput.Name = entityTypeName;
            // The entity type is loaded from the service so the add call gets the stored object,
            // not one built here.
            var entityType = getEntityTypeByNameInput.GetEntityTypeByNameSync().EntityType;

            var addEntityTypeStateModelsInput = new AddEntityTypeStateModelsInput();
            addEntityTypeStateModelsInput.EntityType = entityType;
            addEntityTypeStateModelsInput.StateModels = stateModelCollection;
            addEntityTypeStateModelsInput.AddEntityTypeStateModelsSync();

            var currentMainState = new CurrentEntityState
            {
                CurrentState = stateModel.States[0],
                StateModel = stateModel
            };
            return currentMainState;
        }

        public static StateModelStateAttribute CreateStateModelAttribute()
        {
            // Each attribute has a random name and value and uses the VarChar scalar type, which
            // is looked up by its enum name.
            var stateModelStateAttribute = new StateModelStateAttribute
            {
                Name = Utilities.NewGuid(),
                Value = Utilities.NewGuid(),
                ScalarType = Utilities.GetScalarTypeByName(Utilities.ScalarTypeTypes.VarChar.ToString())
            };

            return stateModelStateAttribute;
        }

        public static StateModelStateAttributeCollection CreateStateModelStateAttributeCollection(int numberOfAttributes)
        {
            var stateModelStateAttributeCollection = new StateModelStateAttributeCollection();

            // Zero or a negative count leaves the collection empty.
            for (var i = 0; i < numberOfAttributes; i++)
            {
                stateModelStateAttributeCollection.Add(CreateStateModelAttribute());
            }

            return stateModelStateAttributeCollection;
        }

        public static StateModelState CreateStateModelState(int numberOfAttributes)
        {
            // Name and description are separate NewGuid calls.
            var stateModelState = new StateModelState
            {
                Name = Utilities.NewGuid(),
                Description = Utilities.NewGuid(),
                Attributes = CreateStateModelStateAttributeCollection(numberOfAttributes)
            };

            return stateModelState;
        }

        public static StateModelStateCollection CreateStateModelStateCollection(int numberOfStates, int numberOfAttributesPerState)
        {

            var stateModelStateCollection = new StateModelStateCollection();

            // Each state gets its own attribute collection, so no attribute object is shared
            // between states.
            for (var i = 0; i < numberOfStates; i++)
            {
                stateModelStateCollection.Add(CreateStateModelState(numberOfAttributesPerState));
            }

            return stateModelStateCollection;
        }

        public static StateModelTransition CreateStateModelTransition(StateModelState fromState, StateModelState toState)
        {
            var stateModelTransition = new StateModelTransition
            {
                Name = Utilities.NewGuid(),
                Description = Utilities.NewGuid(),
                FromState = fromState,
                ToState = toState
            };

            return stateModelTransition;
        }

        /// <summary>
        /// Links each state to neighbours up to numberOfTransitionsPerState positions away on both
        /// sides. The result holds one transition per ordered pair of states whose index distance
        /// is at most that count.
        /// </summary>
        public static StateModelTransitionCollection CreateStateModelTransitionCollection(int numberOfTransitionsPerState, StateModelStateCollection stateModelStateCollection)
        {
            // Clamps the count to Count - 1, the largest distance that exists. With 3 states and 5
            // requested, it becomes 2. With 0 states the clamp gives -1, but the outer loop never
            // runs, so the result is empty.
            if (numberOfTransitionsPerState > stateModelStateCollection.Count - 1)
                numberOfTransitionsPerState = stateModelStateCollection.Count - 1;

            var stateModelTransitionCollection = new StateModelTransitionCollection();

            for (int i = 0; i < stateModelStateCollection.Count; i++)
            {
                // For state i, pass j links to i+(j+1) and i-(j+1) when they are in range. With 4
                // states and 1 per state this gives 0→1, 1→2, 1→0, 2→3, 2→1, 3→2.
                int lowerIndex = i - 1;
                int upperIndex = i + 1;

                // Each pass moves one step further out on both sides. With 3 states and a count of
                // 2, state 0 gets 0→1 on the first pass and 0→2 on the second. Its lower indexes
                // -1 and -2 are skipped.
                for (int j = 0; j < numberOfTransitionsPerState; j++)
                {
                    // The range checks keep edge states from linking beyond the ends, so the first
                    // and last states each get only one direction per pass.
                    if (upperIndex < stateModelStateCollection.Count)
                    {
                        stateModelTransitionCollection.Add(CreateStateModelTransition(stateModelStateCollection[i], stateModelStateCollection[upperIndex]));
                    }

                    if (lowerIndex >= 0)
                    {
                        stateModelTransitionCollection.Add(CreateStateModelTransition(stateModelStateCollection[i], stateModelStateCollection[lowerIndex]));
                    }

                    lowerIndex--;
                    upperIndex++;
                }
            }

            return stateModelTransitionCollection;
        }
        /// <summary>
        /// Accepts any object that SerializeTo can turn into a StateModel; only its Id is used. The
        /// model is re-read by Id so the removal and termination act on the stored version. The
        /// steps are: remove the model from the named entity type, then terminate it through the
        /// single-argument overload.
        /// </summary>
        public static void Terminate(string entityTypeName, object stateModelObject)
        {
            var input = new GetStateModelByIdInput();
            var stateModel = Utilities.SerializeTo<StateModel>(stateModelObject);

            input.Id = stateModel.Id;

            GetStateModelByIdOutput output = input.GetStateModelByIdSync();

            stateModel = output.StateModel;

            StateModelCollection stateModelCollection = new StateModelCollection();
            stateModelCollection.Add(stateModel);

            var getEntityTypeByNameInput = new GetEntityTypeByNameInput();
            getEntityTypeByNameInput.Name = entityTypeName;
            var entityType = getEntityTypeByNameInput.GetEntityTypeByNameSync().EntityType;

            var removeEntityTypeStateModelsInput = new RemoveEntityTypeStateModelsInput();
            removeEntityTypeStateModelsInput.EntityType = entityType;
            removeEntityTypeStateModelsInput.StateModels = stateModelCollection;
            // IgnoreLastServiceId is set to true on the removal request.
            removeEntityTypeStateModelsInput.IgnoreLastServiceId = true;
            removeEntityTypeStateModelsInput.RemoveEntityTypeStateModelsSync();

            // The StateModel is passed as object, so it goes through SerializeTo again inside the
            // other overload.
            Terminate(stateModel);
        }
        /// <summary>
        /// Terminates the model directly, with no entity type unlinking step, so it suits models
        /// that were never linked to an entity type.
        /// </summary>
        public static void Terminate(object stateModelObject)
        {
            var stateModel = Utilities.SerializeTo<StateModel>(stateModelObject);

            var terminateStateModelInput = new TerminateStateModelInput();
            terminateStateModelInput.StateModel = stateModel;
            terminateStateModelInput.TerminateStateModelSync();
        }
        /// <summary>
        /// Copies the list into a new StateModelCollection for the request. It returns the object
        /// the service sends back, not the obj passed in.
        /// </summary>
        public static object AddObjectStateModels(object obj, List<StateModel> stateModels)
        {
            AddObjectStateModelsInput input = new AddObjectStateModelsInput { Object = obj, StateModels = new StateModelCollection() };
            input.StateModels.AddRange(stateModels);
            AddObjectStateModelsOutput output = input.AddObjectStateModelsSync();
            return output.Object;
        }
    }
}
