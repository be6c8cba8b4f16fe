namespace TestScenarios.GenericServicesScenario
{
	using Torvonix.Foundation.BusinessObjects;
	using Torvonix.Foundation.BusinessObjects.QueryObject;
	using Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.InputObjects;
	using Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.OutputObjects;
	using Torvonix.Foundation.Common;
	using Torvonix.Foundation.Common.Base;
	using System;
	using System.Collections.ObjectModel;

	/// <summary>
	/// Scenario definition to all get methods that involve generic service methods
	/// </summary>
	public static partial class GenericGetsScenario
	{
		/// <summary>
		/// Gets the object by id
		/// </summary>
		/// <typeparam name="T">Object Type</typeparam>
		/// <param name="id">Id of specified the object</param>
		/// <returns>Returns the Object </returns>
		public static T GetObjectById<T>(long id) where T : CoreBase, new()
		{
			// Zero levels loads the object without its related objects.
			return GetObjectById<T>(id, 0);
		}

		/// <summary>
		/// Gets the object by its name
		/// </summary>
		/// <typeparam name="T">Object Type</typeparam>
		/// <param name="name">Name of the object to be gathered</param>
		/// <returns>Returns the Object</returns>
		public static T GetObjectByName<T>(string name) where T : CoreBase, new()
		{
			return GetObjectByName<T>(name, 0);
		}

		/// <summary>
		/// Gets specified the object by its Id and Version
		/// </summary>
		/// <typeparam name="T">Objecct Type</typeparam>
		/// <param name="Id">Id of the object</param>
		/// <param name="Version">Version of the object</param>
		/// <returns>Returns the Object</returns>
		public static T GetObjectByIdAndVersion<T>(long Id, long Version)
		{
			// define type name and filters to get Object
			string objectType = Activator.CreateInstance<T>().GetType().ToString();
			// The short class name is the last dot-separated part of the full type name, for
			// example "Torvonix.Foundation.BusinessObjects.Folder" gives "Folder".
			string[] typeContent = objectType.Split('.');

			objectType = typeContent[typeContent.Length - 1];

			FilterCollection filters = new FilterCollection { new Torvonix.Foundation.BusinessObjects.QueryObject.Filter {
				// The id column is named after the type, for example "FolderId".
				Name = objectType + "Id",
				LogicalOperator = LogicalOperator.And,
				Operator = FieldOperator.Equals,
				Value = Id
			}, new Torvonix.Foundation.BusinessObjects.QueryObject.Filter {
				Name = "Version",
				Operator = FieldOperator.Equals,
				Value = Version
			} };

			GetObjectsByFilterInput objInput = new GetObjectsByFilterInput();
			objInput.Filter = filters;
			// The type is given as an instance, so T must have a public parameterless constructor.
			objInput.Type = Activator.CreateInstance<T>();

			Collection<object> genericServicesCollection = objInput.GetObjectsByFilterSync().Instance;

			// Takes the first match; a null or empty result yields a new blank instance.
			return (genericServicesCollection != null && genericServicesCollection.Count > 0) ? (T)genericServicesCollection[0] : Activator.CreateInstance<T>();
		}


		/// <summary>
		/// Gets specified the object by its Id and Version
		/// </summary>
		/// <typeparam name="T">Objecct Type</typeparam>
		/// <param name="Id">Id of the object</param>
		/// <param name="Version">Version of the object</param>
		/// <param name="levelsToLoad">LevelsToLoad of the object</param>
		/// <returns>Returns the Object</returns>
		public static T GetObjectByIdAndVersion<T>(long Id, long Version, int levelsToLoad)
		{
			// define type name and filters to get Object
			string objectType = Activator.CreateInstance<T>().GetType().ToString();
			string[] typeContent = objectType.Split('.');

			objectType = typeContent[typeContent.Length - 1];

			FilterCollection filters = new FilterCollection { new Torvonix.Foundation.BusinessObjects.QueryObject.Filter {
				// Same filter as the overload above, with the depth of related objects set by
				// levelsToLoad.
				Name = objectType + "Id",
				LogicalOperator = LogicalOperator.And,
				Operator = FieldOperator.Equals,
				Value = Id
			}, new Torvonix.Foundation.BusinessObjects.QueryObject.Filter {
				Name = "Version",
				Operator = FieldOperator.Equals,
				Value = Version
			}
			};

			GetObjectsByFilterInput objInput = new GetObjectsByFilterInput();
			objInput.Filter = filters;
			objInput.LevelsToLoad = levelsToLoad;
			objInput.Type = Activator.CreateInstance<T>();

			Collection<object> genericServicesCollection = objInput.GetObjectsByFilterSync().Instance;

			return (genericServicesCollection != null && genericServicesCollection.Count > 0) ? (T)genericServicesCollection[0] : Activator.CreateInstance<T>();
		}

		/// <summary>
		/// Gets specified the object by its Name and Version
		/// </summary>
		/// <typeparam name="T">Generic Type</typeparam>
		/// <param name="Name">Name of the Object</param>
		/// <param name="Version">Object version</param>
		/// <returns>Returns object</returns>
		public static T GetObjectByNameAndVersion<T>(string Name, int Version)
		{
			GetObjectByNameInput input = new GetObjectByNameInput();
			input.Name = Name;
			input.Version = Version;
			input.Type = Activator.CreateInstance<T>();

			// The cast through object lets any T be returned without a type constraint.
			return (T)(object)input.GetObjectByNameSync().Instance;
		}

		/// <summary>
		/// Gets specified the object by its Name and Version
		/// </summary>
		/// <typeparam name="T">Generic Type</typeparam>
		/// <param name="Name">Name of the Object</param>
		/// <param name="Version">Object version</param>
		/// <param name="levelsToLoad">The number of LevelsToLoad</param>
		/// <returns>Returns object</returns>
		public static T GetObjectByNameAndVersion<T>(string Name, long Version, int levelsToLoad)
		{
			// Matches on the Name column rather than a type-specific id, so it works for any named
			// type.
			FilterCollection filters = new FilterCollection { new Torvonix.Foundation.BusinessObjects.QueryObject.Filter {
				Name = "Name",
				LogicalOperator = LogicalOperator.And,
				Operator = FieldOperator.Equals,
				Value = Name
			}, new Torvonix.Foundation.BusinessObjects.QueryObject.Filter {
				Name = "Version",
				Operator = FieldOperator.Equals,
				Value = Version
			}
			};

			GetObjectsByFilterInput objInput = new GetObjectsByFilterInput();
			objInput.Filter = filters;
			objInput.LevelsToLoad = levelsToLoad;
			objInput.Type = Activator.CreateInstance<T>();

			Collection<object> genericServicesCollection = objInput.GetObjectsByFilterSync().Instance;

			// First match only; a null or empty result gives a new blank instance.
			return (genericServicesCollection != null && genericServicesCollection.Count > 0) ? (T)genericServicesCollection[0] : Activator.CreateInstance<T>();
		}

		/// <summary>
		/// Loads the object relations
		/// </summary>
		/// <typeparam name="T">Generic Type</typeparam>
		/// <param name="entity">Object entity</param>
		/// <returns>Returns object</returns>
		public static T LoadObjectRelations<T>(T entity)
		{
			// Zero levels loads only the direct relations.
			return LoadObjectRelations(entity, 0);
		}

		/// <summary>
		/// Loads the object relations
		/// </summary>
		/// <typeparam name="T">Generic Type</typeparam>
		/// <param name="entity">Object to load object relations</param>
		/// <param name="levelsToLoad">The number of LevelsToLoad</param>
		/// <returns>Returns object</returns>
		public static T LoadObjectRelations<T>(T entity, int levelsToLoad)
		{
			// The returned object is the service's copy, not the entity passed in.
			object genericServicesInstance = new LoadObjectRelationsInput { LevelsToLoad = levelsToLoad, Object = entity }.LoadObjectRelationsSync().Object;

			return (T)genericServicesInstance;
		}

		/// <summary>
		/// Gets specified the object by its filter
		/// </summary>
		/// <typeparam name="T">Generic Type</typeparam>
		/// <param name="Filters">Filter Object</param>
		/// <returns>Returns object</returns>
		public static Collection<T> GetObjectsByFilter<T>(FilterCollection Filters)
		{
			GetObjectsByFilterInput input = new GetObjectsByFilterInput();
			input.Filter = Filters;
			input.Type = Activator.CreateInstance<T>();

			Collection<T> entityCollection = new Collection<T>();
			Collection<object> modelCollection = input.GetObjectsByFilterSync().Instance;

			// A null service result becomes an empty collection, so callers can always enumerate
			// it.
			if (modelCollection != null)
			{
				foreach (object modelInstance in modelCollection)
				{
					// Each item is cast to T, so a service result of another type throws here.
					entityCollection.Add((T)modelInstance);
				}
			}

			return entityCollection;
		}

		/// <summary>
		/// Gets specified the object by its filter
		/// </summary>
		/// <typeparam name="T">Generic Type</typeparam>
		/// <param name="Filters">Filter Object</param>
		/// <param name="levelsToLoad">The number of LevelsToLoad</param>
		/// <returns>Returns object</returns>
		public static Collection<T> GetObjectsByFilter<T>(FilterCollection Filters, int levelsToLoad)
		{
			GetObjectsByFilterInput input = new GetObjectsByFilterInput();
			input.Filter = Filters;
			input.LevelsToLoad = levelsToLoad;
			input.Type = Activator.CreateInstance<T>();

			Collection<T> entityCollection = new Collection<T>();
			Collection<object> modelCollection = input.GetObjectsByFilterSync().Instance;

			if (modelCollection != null)
			{
				foreach (object modelInstance in modelCollection)
				{
					entityCollection.Add((T)modelInstance);
				}
			}
			return entityCollection;
		}

		/// <summary>
		/// Gets specified the object by its filter
		/// </summary>
		/// <typeparam name="T">Generic Type</typeparam>
		/// <param name="Filters">Filter Object</param>
		/// <param name="levelsToLoad">The number of LevelsToLoad</param>
		/// <returns>Returns object</returns>
		public static Torvonix.Foundation.BusinessObjects.NgpDataSet GetObjectsByFilterAsDataSet<T>(FilterCollection Filters, int levelsToLoad)
		{
			GetObjectsByFilterAsDataSetInput input = new GetObjectsByFilterAsDataSetInput();
			input.Filter = Filters;
			input.LevelsToLoad = levelsToLoad;
			input.Type = Activator.CreateInstance<T>();

			return input.GetObjectsByFilterAsDataSetSync().Instance;
		}

		/// <summary>
		/// Returns an object with the attributes loaded.
		/// </summary>
		/// <typeparam name="T">Generic Type</typeparam>
		/// <param name="entity">Entity with all attributes to load</param>
		/// <returns>Returns the Entity with attributes</returns>
		public static T LoadAttributes<T>(T entity)
		{
			// A null attribute list is passed through to the service with zero levels.
			return LoadAttributes(entity, null, 0);
		}

		/// <summary>
		///  Returns an object with the attributes specified loaded.
		/// </summary>
		/// <typeparam name="T">Generic Type</typeparam>
		/// <param name="entity">Entity with specified attributes to load</param>
		/// <param name="attributesNames">Attribute names to be collected</param>
		/// <returns>Returns the Entity with the attributes specified</returns>
		public static T LoadAttributes<T>(T entity, Collection<string> attributesNames)
		{
			return LoadAttributes(entity, attributesNames, 0);
		}

		/// <summary>
		/// Returns an object with the attributes specified loaded.
		/// </summary>
		/// <typeparam name="T">Generic Type</typeparam>
		/// <param name="entity">The entity to collect the attributes with the attributes specified</param>
		/// <param name="attributesNames">The attribute names to be collected</param>
		/// <param name="levelsToLoad">The number of LevelsToLoad</param>
		/// <returns>Returns the Entity with the attributes specified loaded and also with the LevelToLoad loaded</returns>
		public static T LoadAttributes<T>(T entity, Collection<string> attributesNames, int levelsToLoad)
		{
			LoadObjectAttributesInput objInput = new LoadObjectAttributesInput() { Entity = entity, Attributes = attributesNames, LevelsToLoad = levelsToLoad };
			// Returns the entity the service hands back; the input entity is not updated.
			return (T)(object)objInput.LoadObjectAttributesSync().Entity;
		}

		/// <summary>
		/// Gets the location of the specified Object
		/// </summary>
		/// <typeparam name="T">Generic Type</typeparam>
		/// <param name="entity">Entity with objects id</param>
		/// <returns>Returns the Location of the Entity</returns>
		public static Location GetObjectLocation<T>(T entity) where T : Entity
		{
			GetObjectLocationInput objInput = new GetObjectLocationInput() { Object = entity };
			return objInput.GetObjectLocationSync().Location;
		}
	}
}
