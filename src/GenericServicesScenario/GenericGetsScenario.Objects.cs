namespace TestScenarios.GenericServicesScenario
{
	using Torvonix.Foundation.BusinessObjects;
	using Torvonix.Foundation.BusinessOrchestration;
	using Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.InputObjects;
	using Torvonix.Foundation.Common.Base;
	using System.Collections.ObjectModel;

	/// <summary>
	/// Scenario definition to the generic service methods that create and change objects
	/// </summary>
	public static partial class GenericGetsScenario
	{
		/// <summary>
		/// Creates the object
		/// </summary>
		/// <typeparam name="T">Object Type</typeparam>
		/// <param name="entity">Object to create</param>
		/// <returns>Returns the created Object</returns>
		public static T CreateObject<T>(T entity)
		{
			return (T)new CreateObjectInput { Object = entity }.CreateObjectSync().Object;
		}

		/// <summary>
		/// Creates the object as a template
		/// </summary>
		/// <typeparam name="T">Object Type</typeparam>
		/// <param name="entity">Object to create</param>
		/// <returns>Returns the created Object</returns>
		public static T CreateObjectTemplate<T>(T entity)
		{
			return (T)new CreateObjectTemplateInput { Object = entity }.CreateObjectTemplateSync().Object;
		}

		/// <summary>
		/// Terminates the object
		/// </summary>
		/// <typeparam name="T">Object Type</typeparam>
		/// <param name="entity">Object to terminate</param>
		/// <returns>Returns the terminated Object</returns>
		public static T TerminateObject<T>(T entity)
		{
			return (T)new TerminateObjectInput { Object = entity }.TerminateObjectSync().Object;
		}

		/// <summary>
		/// Unterminates the object
		/// </summary>
		/// <typeparam name="T">Object Type</typeparam>
		/// <param name="entity">Object to unterminate</param>
		/// <returns>Returns the active Object</returns>
		public static T UnterminateObject<T>(T entity)
		{
			return (T)new UnterminateObjectInput { Object = entity }.UnterminateObjectSync().Object;
		}

		/// <summary>
		/// Gets the object by id
		/// </summary>
		/// <typeparam name="T">Object Type</typeparam>
		/// <param name="id">Id of specified the object</param>
		/// <param name="levelsToLoad">The number of LevelsToLoad</param>
		/// <returns>Returns the Object</returns>
		public static T GetObjectById<T>(long id, int levelsToLoad) where T : CoreBase, new()
		{
			return (T)new GetObjectByIdInput { Type = new T(), Id = id, LevelsToLoad = levelsToLoad }.GetObjectByIdSync().Instance;
		}

		/// <summary>
		/// Gets the object by its name
		/// </summary>
		/// <typeparam name="T">Object Type</typeparam>
		/// <param name="name">Name of the object to be gathered</param>
		/// <param name="levelsToLoad">The number of LevelsToLoad</param>
		/// <returns>Returns the Object</returns>
		public static T GetObjectByName<T>(string name, int levelsToLoad) where T : CoreBase, new()
		{
			return (T)new GetObjectByNameInput { Type = new T(), Name = name, LevelsToLoad = levelsToLoad }.GetObjectByNameSync().Instance;
		}

		/// <summary>
		/// Updates the object
		/// </summary>
		/// <typeparam name="T">Object Type</typeparam>
		/// <param name="entity">Object to update</param>
		/// <returns>Returns the updated Object</returns>
		public static T UpdateObject<T>(T entity)
		{
			return (T)new UpdateObjectInput { Object = entity }.UpdateObjectSync().Object;
		}

		/// <summary>
		/// Updates the object with its attributes, relations and state models
		/// </summary>
		/// <typeparam name="T">Object Type</typeparam>
		/// <param name="entity">Object to update</param>
		/// <param name="attributesToRemove">The attributes to remove</param>
		/// <param name="attributesToUpdate">The attributes to add or update</param>
		/// <param name="relationsToAdd">The relations to add</param>
		/// <param name="relationsToRemove">The relations to remove</param>
		/// <param name="relationsToUpdate">The relations to update</param>
		/// <param name="stateModelsToAdd">The state models to add</param>
		/// <param name="stateModelsToAdjust">The state models to adjust</param>
		/// <param name="stateModelsToRemove">The state models to remove</param>
		/// <returns>Returns the updated Object</returns>
		public static T FullUpdateObject<T>(T entity, Collection<string> attributesToRemove, AttributeCollection attributesToUpdate, EntityRelationCollection relationsToAdd, EntityRelationCollection relationsToRemove,
			EntityRelationCollection relationsToUpdate, CurrentEntityStateCollection stateModelsToAdd, CurrentEntityStateCollection stateModelsToAdjust, StateModelCollection stateModelsToRemove)
		{
			FullUpdateObjectInput input = new FullUpdateObjectInput
			{
				Object = entity,
				FullUpdateParameters = new FullUpdateParameters
				{
					AttributesNamesToRemove = attributesToRemove,
					AttributesToAddOrUpdate = attributesToUpdate,
					RelationsToAdd = relationsToAdd,
					RelationsToRemove = relationsToRemove,
					RelationsToUpdate = relationsToUpdate,
					StateModelsToAdd = stateModelsToAdd,
					StateModelsToAdjust = stateModelsToAdjust,
					StateModelsToRemove = stateModelsToRemove
				}
			};

			return (T)input.FullUpdateObjectSync().Object;
		}

		/// <summary>
		/// Loads the object relations
		/// </summary>
		/// <typeparam name="T">Generic Type</typeparam>
		/// <param name="entity">Object to load object relations</param>
		/// <param name="relationNames">The names of the relations to load, null for all</param>
		/// <param name="levelsToLoad">The number of LevelsToLoad</param>
		/// <returns>Returns object</returns>
		public static T LoadObjectRelations<T>(T entity, Collection<string> relationNames, int levelsToLoad)
		{
			return (T)new LoadObjectRelationsInput { Object = entity, RelationNames = relationNames, LevelsToLoad = levelsToLoad }.LoadObjectRelationsSync().Object;
		}

		/// <summary>
		/// Adds relations to the object
		/// </summary>
		/// <typeparam name="T">Generic Type</typeparam>
		/// <param name="entity">Object that the relations start from</param>
		/// <param name="relationsToAdd">The relations to add</param>
		/// <returns>Returns object</returns>
		public static T AddObjectRelations<T>(T entity, EntityRelationCollection relationsToAdd)
		{
			return (T)new AddObjectRelationsInput { Object = entity, Relations = relationsToAdd }.AddObjectRelationsSync().Object;
		}

		/// <summary>
		/// Updates relations of the object
		/// </summary>
		/// <typeparam name="T">Generic Type</typeparam>
		/// <param name="entity">Object that the relations start from</param>
		/// <param name="relationsToUpdate">The relations to update</param>
		/// <returns>Returns object</returns>
		public static T UpdateObjectRelations<T>(T entity, EntityRelationCollection relationsToUpdate)
		{
			return (T)new UpdateObjectRelationsInput { Object = entity, Relations = relationsToUpdate }.UpdateObjectRelationsSync().Object;
		}

		/// <summary>
		/// Removes relations of the object
		/// </summary>
		/// <typeparam name="T">Generic Type</typeparam>
		/// <param name="entity">Object that the relations start from</param>
		/// <param name="relationsToRemove">The relations to remove</param>
		/// <returns>Returns object</returns>
		public static T RemoveObjectRelations<T>(T entity, EntityRelationCollection relationsToRemove)
		{
			return (T)new RemoveObjectRelationsInput { Object = entity, Relations = relationsToRemove }.RemoveObjectRelationsSync().Object;
		}

		/// <summary>
		/// Adds or updates attributes of the object
		/// </summary>
		/// <typeparam name="T">Generic Type</typeparam>
		/// <param name="entity">Object to change</param>
		/// <param name="attributesToUpdate">The attributes to add or update</param>
		/// <returns>Returns object</returns>
		public static T UpdateObjectAttributes<T>(T entity, AttributeCollection attributesToUpdate)
		{
			return (T)new UpdateObjectAttributesInput { Object = entity, Attributes = attributesToUpdate }.UpdateObjectAttributesSync().Object;
		}

		/// <summary>
		/// Removes attributes of the object
		/// </summary>
		/// <typeparam name="T">Generic Type</typeparam>
		/// <param name="entity">Object to change</param>
		/// <param name="attributeNames">The names of the attributes to remove</param>
		/// <returns>Returns object</returns>
		public static T RemoveObjectAttributes<T>(T entity, Collection<string> attributeNames)
		{
			return (T)new RemoveObjectAttributesInput { Object = entity, AttributeNames = attributeNames }.RemoveObjectAttributesSync().Object;
		}

		/// <summary>
		/// Loads the object's current states
		/// </summary>
		/// <typeparam name="T">Generic Type</typeparam>
		/// <param name="entity">Object to load</param>
		/// <param name="stateModels">The state models, null for all</param>
		/// <returns>Returns object</returns>
		public static T LoadObjectStateModels<T>(T entity, StateModelCollection stateModels)
		{
			return (T)new LoadObjectStateModelsInput { Object = entity, StateModels = stateModels }.LoadObjectStateModelsSync().Object;
		}

		/// <summary>
		/// Puts the object in state models, each in its default state
		/// </summary>
		/// <typeparam name="T">Generic Type</typeparam>
		/// <param name="entity">Object to change</param>
		/// <param name="stateModels">The state models to add</param>
		/// <returns>Returns object</returns>
		public static T AddObjectStateModels<T>(T entity, StateModelCollection stateModels)
		{
			return (T)new AddObjectStateModelsInput { Object = entity, StateModels = stateModels }.AddObjectStateModelsSync().Object;
		}

		/// <summary>
		/// Takes the object out of state models
		/// </summary>
		/// <typeparam name="T">Generic Type</typeparam>
		/// <param name="entity">Object to change</param>
		/// <param name="stateModels">The state models to remove</param>
		/// <returns>Returns object</returns>
		public static T RemoveObjectStateModels<T>(T entity, StateModelCollection stateModels)
		{
			return (T)new RemoveObjectStateModelsInput { Object = entity, StateModels = stateModels }.RemoveObjectStateModelsSync().Object;
		}

		/// <summary>
		/// Puts the object in a state of a state model
		/// </summary>
		/// <typeparam name="T">Generic Type</typeparam>
		/// <param name="entity">Object to change</param>
		/// <param name="stateModel">The state model</param>
		/// <param name="stateName">The name of the state</param>
		/// <returns>Returns object</returns>
		public static T AdjustObjectStateModel<T>(T entity, StateModel stateModel, string stateName)
		{
			return (T)new AdjustObjectStateInput { Object = entity, StateModel = stateModel, StateName = stateName }.AdjustObjectStateSync().Object;
		}

		/// <summary>
		/// Moves the object along a transition of a state model
		/// </summary>
		/// <typeparam name="T">Generic Type</typeparam>
		/// <param name="entity">Object to change</param>
		/// <param name="stateModel">The state model</param>
		/// <param name="transitionName">The name of the transition</param>
		/// <returns>Returns object</returns>
		public static T LogObjectEvent<T>(T entity, StateModel stateModel, string transitionName)
		{
			return (T)new LogObjectEventInput { Object = entity, StateModel = stateModel, TransitionName = transitionName }.LogObjectEventSync().Object;
		}
	}
}
