namespace TestScenarios.Others
{
    #region Using Directives

    #region Generic Directives

    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;

    #endregion

    #region Framework Directives

    using Torvonix.Foundation;
    using Torvonix.Foundation.Common;
    using Torvonix.Foundation.BusinessOrchestration;
    using Torvonix.Foundation.BusinessObjects;
    using Torvonix.Foundation.BusinessOrchestration.EntityTypeManagement.InputObjects;
    using TestScenarios.GenericServicesScenario;

    using Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement;
    #endregion

    #region Application Directives

    #endregion
    #endregion

    /// <summary>
    /// Entity Type Scenario class
    /// </summary>
    public static class EntityTypeScenario
    {
        /// <summary>
        /// Create EntityType.
        /// </summary>
        /// <returns>Created EntityType element</returns>
        public static EntityType CreateEntityType()
        {
            return CreateEntityType("Name");
        }

        /// <summary>
        /// Create EntityType for testing purposes
        /// </summary>
        /// <returns>EntityType Created</returns>
        public static EntityType CreateEntityType(string nameStartsWith)
        {
            // A GUID is appended to the prefix so each call yields a distinct name. Reusing a
            // fixed prefix across tests is therefore allowed.
            EntityType entityType = new EntityType
                                    {
                                        Name = nameStartsWith + Utilities.NewGuid(),
                                        Description = "Description_" + Utilities.NewGuid()
                                    };

            CreateEntityTypeInput createEntityTypeInput = new CreateEntityTypeInput
            {
                EntityType = entityType
            };

            // The server's returned instance replaces the local one, so the caller gets the
            // server-assigned Id and related data.
            entityType = createEntityTypeInput.CreateEntityTypeSync().EntityType;

            return entityType;
        }        
        
        /// <summary>
        /// Creates the entityType.
        /// </summary>
        /// <param name="name">Name of the new entityType</param>
        /// <param name="isVersioned">Defines if the entity Type is versioned or not.</param> 
        /// <param name="allowsAttributes">Defines if the entity Type allows new Attributes.</param> 
        /// <returns>Entity Type created</returns>
        public static EntityType CreateEntityType(string name, bool isVersioned = false, bool allowsAttributes = false)
        {
            // Null, empty or whitespace names are replaced by a unique generated name, so repeated
            // test runs do not collide on name.
            if (string.IsNullOrWhiteSpace(name))
            {
                name = string.Format("ZAutomaticCreatedTestET{0}", Utilities.GetUniqueKey());
            }

            EntityType entityType = new EntityType
            {
                Name = name,
                Description = "Description_" + Utilities.NewGuid(),
                IsHistoryEnabled = false,
                IsRelation = false,
                IsVersioned = isVersioned,
                AllowAttributes = allowsAttributes,
                IsVisible = true,
                IsCloneable = true
            };

            CreateEntityTypeInput createEntityTypeInput = new CreateEntityTypeInput
            {
                EntityType = entityType
            };

            entityType = createEntityTypeInput.CreateEntityTypeSync().EntityType;
            return entityType;
        }

        /// <summary>
        /// Creates an Entity Type Relation
        /// </summary>
        /// <param name="relationshipSourceEntityTypeId">Source EntityType.</param>
        /// <param name="relationshipTargetEntityTypeId">Target EntityType.</param>
        /// <returns>Relation Entity Type</returns>
        public static EntityType CreateEntityTypeRelation(long relationshipSourceEntityTypeId, long relationshipTargetEntityTypeId)
        {
            return CreateEntityTypeRelation("Name", relationshipSourceEntityTypeId, relationshipTargetEntityTypeId);
        }

        /// <summary>
        /// Creates an Entity Type Relation
        /// </summary>
        /// <param name="nameStartsWith">Name of the new entityType</param>
        /// <param name="relationshipSourceEntityTypeId">Source EntityType.</param>
        /// <param name="relationshipTargetEntityTypeId">Target EntityType.</param>
        /// <returns>Relation Entity Type</returns>
        public static EntityType CreateEntityTypeRelation(string nameStartsWith, long relationshipSourceEntityTypeId, long relationshipTargetEntityTypeId)
        {
            EntityType entityType = new EntityType()
            {
                Name = nameStartsWith + Utilities.NewGuid(),
                Description = "Description_" + Utilities.NewGuid(),
                IsRelation = true,
                SourceRelationEntityTypeId = relationshipSourceEntityTypeId,
                TargetRelationEntityTypeId = relationshipTargetEntityTypeId
            };

            CreateEntityTypeInput createEntityTypeInput = new CreateEntityTypeInput
            {
                EntityType = entityType
            };

            entityType = createEntityTypeInput.CreateEntityTypeSync().EntityType;

            return entityType;
        }

        /// <summary>
        /// Creates an Entity Type Relation
        /// </summary>
        /// <param name="relationshipSourceEntityType">Source EntityType.</param>
        /// <param name="relationshipTargetEntityType">Target EntityType.</param>
        /// <param name="name">ET name (optional)</param>
        /// <returns>Relation Entity Type</returns>
        public static EntityType CreateEntityTypeRelation(EntityType relationshipSourceEntityType, EntityType relationshipTargetEntityType, string name = null)
        {
            EntityType entityType = new EntityType()
            {
                Name = name == null?string.Format("ZAutomaticCreatedTestET{0}", Utilities.GetUniqueKey()):name,
                Description = "Description_" + Utilities.NewGuid(),
                IsRelation = true,
                IsVisible = true,
                IsVersioned = false,
                IsHistoryEnabled = false,
                AllowAttributes = true,
                AllowMultipleStateModels = false,
                AllowOperationAttributes = false,
                SourceRelationEntityTypeId = relationshipSourceEntityType.Id,
                TargetRelationEntityTypeId = relationshipTargetEntityType.Id,
                RelationLock = Torvonix.Foundation.Common.RelationLock.Inactive
            };

            CreateEntityTypeInput createEntityTypeInput = new CreateEntityTypeInput
            {
                EntityType = entityType
            };

            entityType = createEntityTypeInput.CreateEntityTypeSync().EntityType;


            return entityType;
        }

        /// <summary>
        /// Creates a Entity Type with attributes, state models ad operations.
        /// </summary>
        /// <param name="prefix">The prefix to name.</param>
        /// <param name="properties">The properties.</param>
        /// <param name="stateModels">State models</param>
        /// <param name="operations">The operations.</param>
        /// <returns>The created EntityType</returns>
        public static EntityType CreateEntityTypeWithAttributesStateModelAndOperations(string prefix, EntityTypePropertyCollection properties, StateModelCollection stateModels, OperationCollection operations)
        {
            // The same generated value is used for the name and inside the description, which
            // keeps them paired for lookup.
            string uniqueName = prefix + Utilities.NewGuid();
            EntityType entityType = new EntityType()
            {
                Name = uniqueName,
                Description = "Desc_" + uniqueName,
                Properties = properties,
                StateModels = stateModels,
                Operations = operations
            };

            CreateEntityTypeInput createEntityTypeInput = new CreateEntityTypeInput
            {
                EntityType = entityType
            };

            entityType = createEntityTypeInput.CreateEntityTypeSync().EntityType;

            return entityType;
        }

        /// <summary>
        /// Create EntityType with attributes state model and operations
        /// </summary>
        /// <param name="prefix">The prefix.</param>
        /// <returns>The ETcreated</returns>
        public static EntityType CreateEntityTypeWithAttributesStateModelAndOperations<T>(string prefix)
        {
            // The type parameter is not used. Each call builds four operations, two state models
            // and three properties with fixed prefixes plus GUIDs.
            OperationCollection operations = new OperationCollection()
                                             {
                                                 CreateOperation("Oper1"),
                                                 CreateOperation("Oper2"),
                                                 CreateOperation("Oper3"),
                                                 CreateOperation("Oper4")
                                             };

            StateModelCollection stateModels = new StateModelCollection()
                                                    {
                                                        StateModelScenario.StateModelScenario.CreateStateModel(),
                                                        StateModelScenario.StateModelScenario.CreateStateModel()
                                                    };
            EntityTypePropertyCollection attributes = new EntityTypePropertyCollection()
                                                           {
                                                               CreateEntityTypeProperty("Attr1"),
                                                               CreateEntityTypeProperty("Attr2"),
                                                               CreateEntityTypeProperty("Attr3")
                                                           };


            return CreateEntityTypeWithAttributesStateModelAndOperations(prefix, attributes, stateModels, operations);
        }

        /// <summary>
        /// Terminate EntityType.
        /// </summary>
        /// <param name="entityType">Entity Object EntityType to Terminate</param>
        public static void TerminateEntityType(EntityType entityType)
        {
            TerminateEntityTypeInput terminateEntityTypeInput = new TerminateEntityTypeInput
            {
                EntityType = entityType,
                IgnoreLastServiceId = true
            };

            terminateEntityTypeInput.TerminateEntityTypeSync();
        }

        /// <summary>
        /// Delete an entity type.
        /// </summary>
        /// <param name="entityType">Entity Object EntityType to delete</param>
        public static void RemoveEntityType(EntityType entityType)
        {
            RemoveEntityTypeInput removeEntityTypeInput = new RemoveEntityTypeInput
            {
            EntityType = entityType,
                IgnoreLastServiceId = true
            };

            removeEntityTypeInput.RemoveEntityTypeSync();
        }

        /// <summary>
        /// Generates EntityType DBSchema.
        /// </summary>
        /// <param name="entityType">EntityType with Schema to generate</param>
        /// <returns>EntityType with Schema generated</returns>
        public static EntityType GenerateEntityTypeSchema(EntityType entityType)
        {
            // The schema is generated without running the script. The entity type is then read
            // again by id, so the caller receives the state stored after generation.
            entityType = GenerateEntityTypeSchema(entityType, false);
            return GenericGetsScenario.GetObjectById<EntityType>(entityType.Id);
        }

        /// <summary>
        /// Generates EntityType DBSchema.
        /// </summary>
        /// <param name="entityType">EntityType with Schema to generate</param>
        /// <param name="generateLBOs">Is true if we want to trigger the script that creates the LBOs</param>
        /// <param name="LBOGeneratorScriptPathIncludingScript">Path of the script that creates the LBOs</param>
        /// <returns>EntityType with Schema generated</returns>
        public static EntityType GenerateEntityTypeSchema(EntityType entityType, bool generateLBOs, string LBOGeneratorScriptPathIncludingScript = null)
        {
            GenerateEntityTypeDBSchemaInput generateEntityTypeDBSchemaInput = new GenerateEntityTypeDBSchemaInput
            {
                EntityType = entityType
            };

            entityType = generateEntityTypeDBSchemaInput.GenerateEntityTypeDBSchemaSync().EntityType;

            // The script is launched through the shell and is not awaited. The method returns
            // before the script finishes, and its exit code is never checked.
            if (generateLBOs)
            {
                ProcessStartInfo processStartInfo = new ProcessStartInfo()
                {
                    UseShellExecute = true,
                    WorkingDirectory = Path.GetDirectoryName(LBOGeneratorScriptPathIncludingScript),
                    FileName = Path.GetFileName(LBOGeneratorScriptPathIncludingScript)
                };

                Process.Start(processStartInfo)?.Dispose();
            }

            return entityType;
        }


        /// <summary>
        /// Get entity Type.
        /// </summary>
        /// <param name="name">Name of the entity Type</param>
        /// <returns>Entity Type</returns>
        public static EntityType GetEntityTypeByName(string name)
        {
            GetEntityTypeByNameInput getEntityTypeByNameInput = new GetEntityTypeByNameInput
            {
                Name = name
            };

            return getEntityTypeByNameInput.GetEntityTypeByNameSync().EntityType;
        }

        /// <summary>
        /// Create a generic EntityTypeProperty
        /// </summary>
        /// <typeparam name="T">Tupe of Property</typeparam>
        /// <returns>Entity type Property</returns>
        public static EntityTypeProperty CreateEntityTypeProperty<T>()
        {
            // The type parameter does not affect the result. The property is always a VarChar with
            // a GUID-based name.
            return CreateEntityTypeProperty("Name" + Utilities.NewGuid());
        }

        /// <summary>
        /// Create a EntityTypeProperty
        /// </summary>
        /// <param name="propertyName">Name of the property</param>
        /// <returns>Entity type Property</returns>
        public static EntityTypeProperty CreateEntityTypeProperty(string propertyName)
        {
            return new EntityTypeProperty
            {
                Name = propertyName,
                Description = "Description" + Utilities.NewGuid(),
                ScalarType = Utilities.GetScalarTypeByName(Utilities.ScalarTypeTypes.VarChar.ToString())
            };
        }

        /// <summary>
        /// Add properties 
        /// </summary>
        /// <param name="entityTypeName">Related entity Type</param>
        /// <param name="numberOfAttributes">Number of attributes to be created.</param>
        /// <returns>Entity Type Property Collection</returns>
        public static EntityTypePropertyCollection AddEntityTypeProperties(string entityTypeName, int numberOfAttributes)
        {
            return AddEntityTypeProperties(entityTypeName, numberOfAttributes, EntityTypePropertyType.StaticAttribute);
        }

        /// <summary>
        /// Add properties 
        /// </summary>
        /// <param name="entityTypeName">Related entity Type</param>
        /// <param name="numberOfAttributes">Number of attributes to be created.</param>
        /// <param name="entityTypePropertyType">Specifies the type of the Property:Base Property or Static Attribute</param>
        /// <returns>Entity Type Property Collection</returns>
        public static EntityTypePropertyCollection AddEntityTypeProperties(string entityTypeName, int numberOfAttributes, EntityTypePropertyType entityTypePropertyType)
        {
            
            // The entity type must already exist under this name, because the add call below uses
            // whatever the lookup returns.
            EntityType entityType = new GetEntityTypeByNameInput { Name = entityTypeName }.GetEntityTypeByNameSync().EntityType;

            EntityTypePropertyCollection propertyCollection = new EntityTypePropertyCollection();

            // A count of zero or less creates no properties, and an empty collection is still sent
            // to the add service.
            for (int i = 0; i < numberOfAttributes; i++)
            {
                // Property names are bare GUIDs, so they cannot clash with existing properties.
                // Every property is an active, enabled VarChar of size 50 that is copied on clone.
                EntityTypeProperty property = new EntityTypeProperty()
                {
                    Name = Utilities.NewGuid(),
                    Description = "Description" + Utilities.NewGuid(),
                    ScalarType = Utilities.GetScalarTypeByName(Utilities.ScalarTypeTypes.VarChar.ToString()),
                    PropertyType = entityTypePropertyType,
                    IsEnabled = true,
                    UniversalState = Torvonix.Foundation.Common.Base.UniversalState.Active,
                    ScalarSize = 50,
                    CopyOnClone = true
                };
                propertyCollection.Add(property);
            }


            AddEntityTypePropertiesInput addAttributesInput = new AddEntityTypePropertiesInput
            {
                EntityType = entityType,
                EntityTypeProperties = propertyCollection
            };

            EntityTypePropertyCollection returnCollection = addAttributesInput.AddEntityTypePropertiesSync().EntityType.Properties;

            // The properties are polled at most five times, one second apart, until every property
            // name the add service returned appears on the reloaded entity type. The wait is
            // bounded at about five seconds. When the names never show up, the method still
            // returns and does not throw.
            int numberOfAttemptsLeft = 5;
            bool alright = false;
            while (numberOfAttemptsLeft > 0 && !alright)
            {
                Thread.Sleep(1000);
                LoadEntityTypePropertiesInput loadEntityTypePropertiesInput = new LoadEntityTypePropertiesInput
                {
                    EntityType = entityType
                };
                entityType = loadEntityTypePropertiesInput.LoadEntityTypePropertiesSync().EntityType;
                alright = false;
                // The flag is set to true per property and cleared on the first missing name. An
                // empty returned collection therefore leaves it false, and all five attempts run.
                foreach (EntityTypeProperty property in returnCollection)
                {
                    alright = true;
                    if (entityType.Properties.Count(s => s.Name == property.Name) == 0)
                    {
                        alright = false;
                        break;
                    }
                }
                --numberOfAttemptsLeft;
            }
            // The locally built collection is returned, not the one the service answered with. Its
            // items carry only the values set above, not server-assigned data.
            return propertyCollection;
        }

        /// <summary>
        /// Creates the entity type properties.
        /// </summary>
        /// <param name="numberOfProperties">The number of properties.</param>
        /// <returns>Returns a collection of entity type properties</returns>
        public static EntityTypePropertyCollection CreateEntityTypeProperties(int numberOfProperties)
        {
            EntityTypePropertyCollection properties = new EntityTypePropertyCollection();
            // This first instance is replaced on every pass. With a count of zero, the collection
            // is returned empty.
            EntityTypeProperty entityTypeProperty = new EntityTypeProperty();
            for (int i = 0; i < numberOfProperties; i++)
            {
                entityTypeProperty = CreateEntityTypeProperty<EntityTypeProperty>();
                properties.Add(entityTypeProperty);
            }

            return properties;
        }
        /// <summary>
        /// terminate Attributes
        /// </summary>
        /// <param name="entityTypeName">The name EntityType</param>
        /// <param name="properties">Attributes to be deleted.</param>
        public static void RemoveEntityTypeProperties(string entityTypeName, object properties)
        {

            EntityType entityType = new GetEntityTypeByNameInput { Name = entityTypeName }.GetEntityTypeByNameSync().EntityType;

            // Any object is accepted and converted through SerializeTo. The entity type is looked
            // up again by name so the terminate call receives the server's current instance.
            EntityTypePropertyCollection propertyCollection = properties.SerializeTo<EntityTypePropertyCollection>();

            new TerminateEntityTypePropertiesInput
            {
                EntityTypeProperties = propertyCollection,
                EntityType = entityType,
            }.TerminateEntityTypePropertiesSync();
          
        }

        /// <summary>
        /// Loads the entity type properties.
        /// </summary>
        /// <param name="entityTypeName">Name of the entity type.</param>
        /// <returns>Entity Type properties</returns>
        public static EntityTypePropertyCollection LoadEntityTypeProperties(string entityTypeName)
        {
            EntityType entityType = new GetEntityTypeByNameInput { Name = entityTypeName }.GetEntityTypeByNameSync().EntityType;

            entityType = new LoadEntityTypePropertiesInput { EntityType = entityType }.LoadEntityTypePropertiesSync().EntityType;

            return entityType.Properties;            
        }

        /// <summary>
        /// Create an operation.
        /// </summary>
        /// <typeparam name="T">Type of operation</typeparam>
        /// <returns>An Operation.</returns>
        public static Operation CreateOperation<T>()
        {
            // The type parameter does not affect the result. The name and description are
            // independent GUIDs.
            return new Operation()
            {
                Name = Utilities.NewGuid(),
                Description = Utilities.NewGuid()
            };
        }

        /// <summary>
        /// Create an operation
        /// </summary>
        /// <param name="operationPrefix">String with a name prefix</param>
        /// <returns>Operation created with the prefix Name and the prefix Description</returns>
        public static Operation CreateOperation(string operationPrefix)
        {
            return new Operation()
            {
                Name = operationPrefix + "_" + Utilities.NewGuid(),
                Description = operationPrefix
            };
        }

        /// <summary>
        /// Creates a Collection of Operations
        /// </summary>
        /// <param name="numberOfOperations">The Number of Operations.</param>
        /// <returns>A OperationCollection</returns>
        public static OperationCollection CreateOperations(int numberOfOperations)
        {
            OperationCollection operations = new OperationCollection();

            for (int i = 0; i < numberOfOperations; i++)
            {
                operations.Add(CreateOperation<Operation>());
            }

            return operations;
        }

        /// <summary>
        /// Terminates an operation
        /// </summary>
        /// <param name="operationObject">Entity Object with operation or an Operation.</param>
        public static void TerminateOperation(object operationObject)
        {
            // The argument is converted through SerializeTo, so either an Operation or an object
            // with a compatible shape can be passed.
            Operation operation = operationObject.SerializeTo<Operation>();

            TerminateOperationInput terminateOperationInput = new TerminateOperationInput
            {
                Operation = operation,
            };
            terminateOperationInput.TerminateOperationSync();
        }

        /// <summary>
        /// Adds properties to an entity type.
        /// </summary>
        /// <param name="entityTypeName">The entity type name.</param>
        /// <param name="numberOfAttributes">Number of attributes to be created.</param>
        /// <returns>Attribute Collection</returns>
        public static EntityTypePropertyCollection AddEntityTypePropertiesCollection(string entityTypeName, int numberOfAttributes)
        {
            return AddEntityTypePropertiesCollection(entityTypeName, numberOfAttributes, EntityTypePropertyType.StaticAttribute);
        }

        /// <summary>
        /// Adds properties to an entity type.
        /// </summary>
        /// <param name="entityTypeName">The entity type name.</param>
        /// <param name="numberOfAttributes">Number of attributes to be created.</param>
        /// <param name="entityTypePropertyType">Specifies the type of the Property:Base Property or Static Attribute</param>
        /// <returns>Attribute Collection</returns>
        public static EntityTypePropertyCollection AddEntityTypePropertiesCollection(string entityTypeName, int numberOfAttributes, Torvonix.Foundation.BusinessObjects.EntityTypePropertyType entityTypePropertyType)
        {
            // FoundationMetadata is the default source when the caller does not choose one.
            return AddEntityTypePropertiesCollection(entityTypeName, numberOfAttributes, entityTypePropertyType, Torvonix.Foundation.BusinessObjects.EntityTypeSource.FoundationMetadata);
        }

        /// <summary>
        /// Add property to entity type
        /// </summary>
        /// <param name="propName">Property name</param>
        /// <param name="entityTypeName">Related entity Type</param>
        /// <param name="entityTypePropertyType">Specifies the type of the Property:Base Property or Static Attribute</param>
        /// <param name="belongsTo">EntityTypeSource</param>
        /// <returns>EntityTypeProperty</returns>
        public static EntityTypeProperty AddEntityTypeProperty(string propName, string entityTypeName, EntityTypePropertyType entityTypePropertyType, Torvonix.Foundation.BusinessObjects.EntityTypeSource belongsTo)
        {
            EntityType entityType = TestScenarios.Others.EntityTypeScenario.GetEntityTypeByName(entityTypeName);

            EntityTypePropertyCollection propertyListToAdd = new EntityTypePropertyCollection();
            EntityTypePropertyCollection addedProperties = new EntityTypePropertyCollection();

            EntityTypeProperty property = new EntityTypeProperty()
            {
                Name = propName,
                Description = "Description" + Utilities.NewGuid(),
                ScalarType = Utilities.GetScalarTypeByName(Utilities.ScalarTypeTypes.VarChar.ToString()),
                PropertyType = entityTypePropertyType,
                IsEnabled = true,
                UniversalState = Torvonix.Foundation.Common.Base.UniversalState.Active,
                ScalarSize = 50,
                BelongsTo = belongsTo
            };

            propertyListToAdd.Add(property);

            AddEntityTypePropertiesInput addAttributesInput = new AddEntityTypePropertiesInput
            {
                EntityType = entityType,
                EntityTypeProperties = propertyListToAdd
            };
            addAttributesInput.AddEntityTypePropertiesSync();

            // The poll waits 100 ms per attempt, five attempts at most, so it spends about half a
            // second in total before giving up and returning null.
            int numberOfAttemptsLeft = 5;
            bool alright = false;
            while (numberOfAttemptsLeft > 0 && !alright)
            {
                Thread.Sleep(100);
                LoadEntityTypePropertiesInput loadEntityTypePropertiesInput = new LoadEntityTypePropertiesInput
                {
                    EntityType = entityType
                };
                entityType = loadEntityTypePropertiesInput.LoadEntityTypePropertiesSync().EntityType;
                alright = false;
                addedProperties.Clear();
                EntityTypeProperty addedEntityProperty = null;
                foreach (EntityTypeProperty propertyToFind in propertyListToAdd)
                {
                    alright = true;
                    addedEntityProperty = entityType.Properties.FirstOrDefault(s => s.Name == propertyToFind.Name);
                    if (addedEntityProperty == null)
                    {
                        alright = false;
                        break;
                    }
                    else
                    {
                        // The list holds exactly one property, so the first match ends the method
                        // with the server's copy of that property.
                        return addedEntityProperty;
                    }
                }
                --numberOfAttemptsLeft;
            }
            // Null means the property was not visible after all five reloads. Callers must handle
            // that case.
            return null;
        }

        /// <summary>
        /// Adds properties to an entity type.
        /// </summary>
        /// <param name="entityTypeName">The entity type name.</param>
        /// <param name="numberOfAttributes">Number of attributes to be created.</param>
        /// <param name="entityTypePropertyType">Specifies the type of the Property:Base Property or Static Attribute</param>
        /// <param name="belongsTo">EntityTypeSource</param>
        /// <returns>Attribute Collection</returns>
        public static EntityTypePropertyCollection AddEntityTypePropertiesCollection(string entityTypeName, int numberOfAttributes, Torvonix.Foundation.BusinessObjects.EntityTypePropertyType entityTypePropertyType, Torvonix.Foundation.BusinessObjects.EntityTypeSource belongsTo)
        {
            EntityType entityType = TestScenarios.Others.EntityTypeScenario.GetEntityTypeByName(entityTypeName);

            EntityTypePropertyCollection propertyListToAdd = new EntityTypePropertyCollection();
            EntityTypePropertyCollection addedProperties = new EntityTypePropertyCollection();

            for (int i = 0; i < numberOfAttributes; i++)
            {
                EntityTypeProperty property = new EntityTypeProperty()
                {
                    Name = Utilities.NewGuid(),
                    Description = "Description" + Utilities.NewGuid(),
                    ScalarType = Utilities.GetScalarTypeByName(Utilities.ScalarTypeTypes.VarChar.ToString()),
                    PropertyType = entityTypePropertyType,
                    IsEnabled = true,
                    UniversalState = Torvonix.Foundation.Common.Base.UniversalState.Active,
                    ScalarSize = 50,
                    BelongsTo = belongsTo
                };
                propertyListToAdd.Add(property);
            }

            AddEntityTypePropertiesInput addAttributesInput = new AddEntityTypePropertiesInput
            {
                EntityType = entityType,
                EntityTypeProperties = propertyListToAdd
            };
            addAttributesInput.AddEntityTypePropertiesSync();

            // The poll waits 100 ms per attempt, five attempts at most. Each attempt clears the
            // result, so only matches from the last reload are returned.
            int numberOfAttemptsLeft = 5;
            bool alright = false;
            while (numberOfAttemptsLeft > 0 && !alright)
            {
                Thread.Sleep(100);
                LoadEntityTypePropertiesInput loadEntityTypePropertiesInput = new LoadEntityTypePropertiesInput
                {
                    EntityType = entityType
                };
                entityType = loadEntityTypePropertiesInput.LoadEntityTypePropertiesSync().EntityType;
                alright = false;
                // Clearing keeps properties found in an earlier, partial attempt from being
                // counted twice.
                addedProperties.Clear();
                EntityTypeProperty addedEntityProperty = null;
                foreach (EntityTypeProperty propertyToFind in propertyListToAdd)
                {
                    alright = true;
                    // Matching is by name only. The names are fresh GUIDs, so each one finds at
                    // most the property added here.
                    addedEntityProperty = entityType.Properties.FirstOrDefault(s => s.Name == propertyToFind.Name);
                    if (addedEntityProperty == null)
                    {
                        alright = false;
                        break;
                    }
                    else
                    {
                        addedProperties.Add(addedEntityProperty);
                    }
                }
                --numberOfAttemptsLeft;
            }

            // The result is empty when the first added name is missing on the last reload. It is
            // partial if a later one is missing. Callers cannot tell this apart from success
            // except by the count.
            return addedProperties;
        }

        /// <summary>
        /// Get Attribute Collection of entity object.
        /// </summary>
        /// <param name="entityTypeName">The name of entity object type.</param>
        /// <param name="numberOfAttributes">Number of attributes to be created.</param>
        /// <returns>Attribute Collection</returns>
        public static AttributeCollection AddEntityTypeAttributes(string entityTypeName, int numberOfAttributes)
        {
            EntityTypePropertyCollection properties = AddEntityTypeProperties(entityTypeName, numberOfAttributes);

            AttributeCollection attributeCollection = new AttributeCollection();

            // Each property name becomes an attribute key, with "<name> value" as its value. A
            // property named "abc" gives the pair ("abc", "abc value").
            for (int i = 0; i < properties.Count; i++)
            {
                attributeCollection.Add(properties[i].Name, properties[i].Name + " value");
            }

            return attributeCollection;
        }

        /// <summary>
        /// terminate Attributes
        /// </summary>
        /// <param name="entityTypeName">The name EntityType</param>
        /// <param name="attributes">Attributes to be deleted.</param>
        public static void RemoveEntityTypeAttributes(string entityTypeName, object attributes)
        {

            EntityType entityType = new GetEntityTypeByNameInput { Name = entityTypeName }.GetEntityTypeByNameSync().EntityType;

            //Load for avoiding the time lag betwen transactions
            entityType = new LoadEntityTypePropertiesInput { EntityType = entityType }.LoadEntityTypePropertiesSync().EntityType;

            EntityTypePropertyCollection properties = new EntityTypePropertyCollection();

            //Go throw the given dictionary to compare and get the instances to be deleted
            foreach (KeyValuePair<string, object> dictionaryInstance in ((Dictionary<string, object>)attributes))
            {
                foreach (EntityTypeProperty property in entityType.Properties)
                {
                    // System properties are skipped even when their names are passed in, so only
                    // custom attributes reach the terminate call. Names with no match are silently
                    // ignored.
                    if (dictionaryInstance.Key == property.Name && !property.IsSystem)
                        properties.Add(property);
                }
            }

            entityType = new TerminateEntityTypePropertiesInput
            {
                EntityTypeProperties = properties,
                EntityType = entityType
            }.TerminateEntityTypePropertiesSync().EntityType;

        }

        /// <summary>
        /// terminate Attributes
        /// </summary>
        /// <param name="entityTypeName">The name EntityType</param>
        /// <param name="attributes">Attributes to be deleted.</param>
        public static void TerminateEntityTypeAttributes(string entityTypeName, object attributes)
        {
            EntityType entityType = new GetEntityTypeByNameInput { Name = entityTypeName }.GetEntityTypeByNameSync().EntityType;

            // Any object whose serialized form fits an EntityTypePropertyCollection is accepted
            // here, for example a collection returned by the add helpers.
            EntityTypePropertyCollection properties = attributes.SerializeTo<EntityTypePropertyCollection>();

            new TerminateEntityTypePropertiesInput
            {
                EntityTypeProperties = properties,
                EntityType = entityType
            }.TerminateEntityTypePropertiesSync();
        }

        /// <summary>
        /// Gets the state model by state model name.
        /// </summary>
        /// <param name="entityTypeName">The entity type name.</param>
        /// <param name="stateModelName">The state model name.</param>
        /// <returns>State Model</returns>
        public static StateModel GetStateModel(string entityTypeName, string stateModelName)
        {
            // A name that resolves to no entity type is passed on to the load service as is.
            LoadEntityTypeStateModelsInput loadStateModelsInput = new LoadEntityTypeStateModelsInput { EntityType = GetEntityTypeByName(entityTypeName) };

            var entityType = loadStateModelsInput.LoadEntityTypeStateModelsSync().EntityType;
            if (entityType != null)
            {
                // Matching is by exact name and returns the first hit, or null when the entity
                // type has no state model with that name.
                return entityType.StateModels.FirstOrDefault(stateModel => stateModel.Name == stateModelName);
            }
            return null;
        }

        /// <summary>
        /// Adds the new state model to entity type.
        /// </summary>
        /// <param name="entityTypeName">Name of the entity type.</param>
        /// <returns>State model created</returns>
        public static CurrentEntityState AddNewStateModelToEntityType(string entityTypeName)
        {
            return AddNewStateModelToEntityType(entityTypeName, false);
        }

        /// <summary>
        /// Adds the new state model to entity type.
        /// </summary>
        /// <param name="entityTypeName">Name of the entity type.</param>
        /// <param name="withFinalState">Specifies if a final state is added to the new state model</param>
        /// <returns>State model created</returns>
        public static CurrentEntityState AddNewStateModelToEntityType(string entityTypeName, bool withFinalState)
        {
            // The empty name, the entity type name and the value 5 are passed straight to the
            // state model helper. Their meaning depends on that helper.
            StateModel stateModelToAdd = TestScenarios.StateModelScenario.StateModelScenario.CreateStateModel("", withFinalState, entityTypeName, 5);

            
            StateModelCollection stateModelsToAdd = new StateModelCollection()
                                                    {
                                                        stateModelToAdd
                                                    };

            // The entity type is looked up after the state model is built, so the instance sent to
            // the add service is current.
            EntityType eT = new GetEntityTypeByNameInput { Name = entityTypeName }.GetEntityTypeByNameSync().EntityType;

            new AddEntityTypeStateModelsInput
            {
                EntityType = eT,
                StateModels = stateModelsToAdd
            }.AddEntityTypeStateModelsSync();

            // The first state of the locally built state model becomes the current state. It comes
            // from the object passed to the service, not from what the server stored.
            CurrentEntityState entityState = new CurrentEntityState()
            {
                CurrentState = stateModelToAdd.States[0],
                StateModel = stateModelToAdd
            };

            // The loop sleeps one second before each of its at most five reloads of the entity
            // type's state models, so the call spends roughly five seconds here before returning.
            int numberOfAttemptsLeft = 5;
            bool alright = false;
            while (numberOfAttemptsLeft > 0 && !alright)
            {
                Thread.Sleep(1000);
                LoadEntityTypeStateModelsInput loadEntityTypeStateModelsInput = new LoadEntityTypeStateModelsInput
                {
                    EntityType = eT
                };
                eT = loadEntityTypeStateModelsInput.LoadEntityTypeStateModelsSync().EntityType;
                alright = false;
                // The lookup goes by state model name. The returned state is built from the local
                // state model before this loop runs, so the reloaded entity type is not used for
                // the result.
                if (eT.StateModels.Count(s => s.Name == stateModelToAdd.Name) == 0)
                {
                    alright = false;
                }
                --numberOfAttemptsLeft;
            }

            return entityState;
        }

        /// <summary>
        /// Adds the new state model to entity type.
        /// </summary>
        /// <param name="entityTypeName">Name of the entity type.</param>
        /// <param name="stateModel">StateModel to be added</param>
        /// <returns>State model created</returns>
        public static CurrentEntityState AddNewStateModelToEntityType(string entityTypeName, StateModel stateModel)
        {
            StateModelCollection stateModelsToAdd = new StateModelCollection()
                                                    {
                                                        stateModel
                                                    };

            EntityType eT = new GetEntityTypeByNameInput { Name = entityTypeName }.GetEntityTypeByNameSync().EntityType;

            new AddEntityTypeStateModelsInput
            {
                EntityType = eT,
                StateModels = stateModelsToAdd
            }.AddEntityTypeStateModelsSync();
            CurrentEntityState entityState = new CurrentEntityState
            {
                StateModel = stateModel
            };
            // The default state is preferred. Without one, the first state in the list is used, so
            // a state model with no default state and no states throws here.
            if (stateModel.DefaultState != null)
            {
                entityState.CurrentState = stateModel.DefaultState;
            }
            else
            {
                entityState.CurrentState = stateModel.States[0];
            }

            // The loop sleeps one second before each of its at most five reloads of the entity
            // type's state models, so the call spends roughly five seconds here before returning.
            int numberOfAttemptsLeft = 5;
            bool alright = false;
            while (numberOfAttemptsLeft > 0 && !alright)
            {
                Thread.Sleep(1000);
                LoadEntityTypeStateModelsInput loadEntityTypeStateModelsInput = new LoadEntityTypeStateModelsInput
                {
                    EntityType = eT
                };
                eT = loadEntityTypeStateModelsInput.LoadEntityTypeStateModelsSync().EntityType;
                alright = false;
                if (eT.StateModels.Count(s => s.Name == stateModel.Name) == 0)
                {
                    alright = false;
                }
                --numberOfAttemptsLeft;
            }

            return entityState;
        }
    }
}
