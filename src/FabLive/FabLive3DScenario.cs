/*
 * Builds a FabLive3D test fixture, optionally filled with randomly sized layers and their child
 * objects, and drives it through the generic create, terminate and unterminate services. The
 * constructor prepares a default, unsaved entity. Callers set the layer counts and IsToCreate
 * switches, then call Setup, which generates the layers, attaches them and replaces Entity with
 * what the create service returns. Terminate and TearDown send the layers and the entity to the
 * terminate service and rebuild Entity from the reply. Refresh and Unterminate also swap Entity
 * for the service's answer, so Entity is the one piece of state every method reads and replaces.
 */
using System;
using System.Linq;
using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.InputObjects;
using Torvonix.Foundation.BusinessOrchestration.FabLiveManagement.InputObjects;
using Torvonix.Foundation.Common;
using TestScenarios.Others;

namespace TestScenarios.FabLive
{
	public class FabLive3DScenario
	{
		public FabLive3D Entity { get; set; }
		/// <summary>
		/// Zero or less means Setup attaches no layers to the entity.
		/// </summary>
		public int NumberOfLayers { get; set; }
		/// <summary>
		/// Each IsToCreate switch enables one child kind per layer. A set exact count (the Number
		/// property) wins over the Min/Max range, and a Min above Max throws only when both are
		/// set.
		/// </summary>
		public bool IsToCreateLayerFilterableProperties { get; set; }
		public int? MinNumberOfLayerFilterableProperties { get; set; }
		public int? MaxNumberOfLayerFilterableProperties { get; set; }
		public int? NumberOfLayerFilterableProperties { get; set; }
		public bool IsToCreateLayerAppearancePropertyBehaviors { get; set; }
		/// <summary>
		/// When no exact count is set, missing bounds are written back into these properties as 2
		/// and 20, so they stay set for later layers and later Setup calls.
		/// </summary>
		public int? MinNumberOfLayerAppearancePropertyBehaviors { get; set; }
		public int? MaxNumberOfLayerAppearancePropertyBehaviors { get; set; }
		public int? NumberOfLayerAppearancePropertyBehaviors { get; set; }
		public bool IsToCreateLayerObjectRepresentations { get; set; }
		/// <summary>
		/// Same defaulting as the appearance behaviors: missing bounds are stored back into these
		/// properties as 2 and 20.
		/// </summary>
		public int? MinNumberOfLayerObjectRepresentations { get; set; }
		public int? MaxNumberOfLayerObjectRepresentations { get; set; }
		public int? NumberOfLayerObjectRepresentations { get; set; }

		public FabLive3DScenario()
		{
			// The default entity exists only in memory until Setup sends it to the create service.
			Entity = CreateDefaultFabLives3D(1).FirstOrDefault();
		}

		/// <summary>
		/// Returns an empty collection for zero or negative counts; otherwise each layer gets a
		/// random type from the candidates and the optional child kinds switched on.
		/// </summary>
		private FabLive3DLayerCollection CreateDefaultFabLive3DLayers(int nmrOfItems)
		{
			var items = new FabLive3DLayerCollection();

			if (nmrOfItems > 0)
			{
				// Candidates are only the Rule, ChangeSet, Folder and Multimedia entity types that
				// exist and have at least one property referencing an entity type, so a chosen
				// layer type always offers reference properties for the filterable list.
				var candidateEntityTypes = new EntityTypeCollection();

				var ruleEntityType = EntityTypeScenario.GetEntityTypeByName("Rule");

				if (ruleEntityType != null && ruleEntityType.Properties != null && ruleEntityType.Properties.Any(q => q.ReferenceType == ReferenceType.EntityType))
				{
					candidateEntityTypes.Add(ruleEntityType);
				}

				var changeSetEntityType = EntityTypeScenario.GetEntityTypeByName("ChangeSet");

				if (changeSetEntityType != null && changeSetEntityType.Properties != null && changeSetEntityType.Properties.Any(q => q.ReferenceType == ReferenceType.EntityType))
				{
					candidateEntityTypes.Add(changeSetEntityType);
				}

				var folderEntityType = EntityTypeScenario.GetEntityTypeByName("Folder");

				if (folderEntityType != null && folderEntityType.Properties != null && folderEntityType.Properties.Any(q => q.ReferenceType == ReferenceType.EntityType))
				{
					candidateEntityTypes.Add(folderEntityType);
				}

				var multimediaEntityType = EntityTypeScenario.GetEntityTypeByName("Multimedia");

				if (multimediaEntityType != null && multimediaEntityType.Properties != null && multimediaEntityType.Properties.Any(q => q.ReferenceType == ReferenceType.EntityType))
				{
					candidateEntityTypes.Add(multimediaEntityType);
				}

				for (int i = 0; i < nmrOfItems; i++)
				{
					var name = "Z_Automatic_FabLive3DLayer_" + Utilities.NewGuid();

					var item = new FabLive3DLayer
					{
						Name = name,
						Description = name + " Description",
						AreLabelsVisible = true,
						DesignTimeColor = Utilities.GenerateRandomColorAsHexadecimalString(),
						IsObjectPositioningAutomatic = true,
						IsVisible = true,
						LayerEntityType = candidateEntityTypes.ElementAt(new Random().Next((candidateEntityTypes.Count)))
					};

					// The appearance property is drawn from all properties of the chosen type, not
					// only the reference ones, and is null when the type has none.
					item.AppearanceProperty = null != item.LayerEntityType.Properties && item.LayerEntityType.Properties.Any()
						? item.LayerEntityType.Properties.ElementAt(new Random().Next((item.LayerEntityType.Properties.Count)))
						: null;
					item.Tooltip = name + " Tooltip";

					if (IsToCreateLayerFilterableProperties == true)
					{
						var numberOfFilterableProperties = 0;

						var filterableProperties = new EntityTypePropertyCollection();
						// Only reference properties qualify, and the j-th filterable property
						// below takes the j-th of them in order, so the drawn count is bounded by
						// this list's size.
						filterableProperties.AddRange(item.LayerEntityType.Properties.Where(q => q.ReferenceType == ReferenceType.EntityType));

						if (!NumberOfLayerFilterableProperties.HasValue)
						{
							if (MinNumberOfLayerFilterableProperties.HasValue && MaxNumberOfLayerFilterableProperties.HasValue &&
								MinNumberOfLayerFilterableProperties.Value > MaxNumberOfLayerFilterableProperties.Value)
							{
								throw new Exception("'MinNumberOfLayerFilterableProperties' cannot be higher than 'MaxNumberOfLayerFilterableProperties'");
							}

							// Missing bounds default to 2 and 20 as for the other children. A minimum above
							// the available count falls back to 0.
							var minNumberOfFilterableProperties = MinNumberOfLayerFilterableProperties ?? 2;
							var maxNumberOfFilterableProperties = MaxNumberOfLayerFilterableProperties ?? 20;
							// Example: with defaults and 3 reference properties, min stays 2, max
							// 20 is clamped to 3, and RandomNumber gets 2 and 4. With 1 reference
							// property, min 2 exceeds it and becomes 0, max becomes 1, and
							// RandomNumber gets 0 and 2.
							if (minNumberOfFilterableProperties > filterableProperties.Count)
							{
								minNumberOfFilterableProperties = 0;
							}

							// Max is clamped to the available count and then to 20, for this layer only, so a
							// later layer's type with more reference properties keeps the wider range.
							if (maxNumberOfFilterableProperties > filterableProperties.Count)
							{
								maxNumberOfFilterableProperties = filterableProperties.Count;
							}

							if (maxNumberOfFilterableProperties > 20)
							{
								maxNumberOfFilterableProperties = 20;
							}

							numberOfFilterableProperties = Utilities.RandomNumber(minNumberOfFilterableProperties, maxNumberOfFilterableProperties + 1);
						}
						else
						{
							// An exact count is used as given, with no clamping to the available
							// reference properties.
							numberOfFilterableProperties = NumberOfLayerFilterableProperties.Value;
						}

						item.LayerFilterableProperties = new FabLive3DLayerFilterablePropertyCollection();

						for (int j = 0; j < numberOfFilterableProperties; j++)
						{
							item.LayerFilterableProperties.Add(new FabLive3DLayerFilterableProperty
							{
								Name = "Z_FabLive3DLayerFilterableProperty_" + Utilities.NewGuid(),
								EntityTypeProperty = filterableProperties.ElementAt(j),
								MainStateModelStateReason = null
							});
						}
					}

					if (IsToCreateLayerAppearancePropertyBehaviors == true)
					{
						var numberOfAppearancePropertyBehaviors = 0;

						if (!NumberOfLayerAppearancePropertyBehaviors.HasValue)
						{
							if (MinNumberOfLayerAppearancePropertyBehaviors.HasValue && MaxNumberOfLayerAppearancePropertyBehaviors.HasValue &&
								MinNumberOfLayerAppearancePropertyBehaviors.Value > MaxNumberOfLayerAppearancePropertyBehaviors.Value)
							{
								throw new Exception("'MinNumberOfLayerAppearancePropertyBehaviors' cannot be higher than 'MaxNumberOfLayerAppearancePropertyBehaviors'");
							}

							// Example: with neither bound set, these become 2 and 20 and
							// RandomNumber gets 2 and 21.
							MinNumberOfLayerAppearancePropertyBehaviors = MinNumberOfLayerAppearancePropertyBehaviors.HasValue ? MinNumberOfLayerAppearancePropertyBehaviors.Value : 2;
							MaxNumberOfLayerAppearancePropertyBehaviors = MaxNumberOfLayerAppearancePropertyBehaviors.HasValue ? MaxNumberOfLayerAppearancePropertyBehaviors.Value : 20;

							numberOfAppearancePropertyBehaviors = Utilities.RandomNumber(MinNumberOfLayerAppearancePropertyBehaviors.Value, MaxNumberOfLayerAppearancePropertyBehaviors.Value + 1);
						}
						else
						{
							numberOfAppearancePropertyBehaviors = NumberOfLayerAppearancePropertyBehaviors.Value;
						}

						item.AppearancePropertyBehaviors = new FabLive3DLayerAppearancePropertyBehaviorCollection();

						for (int k = 0; k < numberOfAppearancePropertyBehaviors; k++)
						{							
							// Each behavior gets a random blink rate and color; PropertyValue is
							// the same fixed text for every behavior.
							item.AppearancePropertyBehaviors.Add(new FabLive3DLayerAppearancePropertyBehavior
							{
								Name = "Z_FabLive3DLayerAppearancePropertyBehavior_" + Utilities.NewGuid(),
								BlinkRate = Utilities.RandomDouble(),
								Color = Utilities.GenerateRandomColorAsHexadecimalString(),
								PropertyValue = "PropertyValue"
							});
						}
					}

					if (IsToCreateLayerObjectRepresentations == true)
					{
						var numberOfObjectRepresentations = 0;

						if (!NumberOfLayerObjectRepresentations.HasValue)
						{
							if (MinNumberOfLayerObjectRepresentations.HasValue && MaxNumberOfLayerObjectRepresentations.HasValue &&
								MinNumberOfLayerObjectRepresentations.Value > MaxNumberOfLayerObjectRepresentations.Value)
							{
								throw new Exception("'MinNumberOfLayerObjectRepresentations' cannot be higher than 'MaxNumberOfLayerObjectRepresentations'");
							}

							MinNumberOfLayerObjectRepresentations = MinNumberOfLayerObjectRepresentations.HasValue ? MinNumberOfLayerObjectRepresentations.Value : 2;
							MaxNumberOfLayerObjectRepresentations = MaxNumberOfLayerObjectRepresentations.HasValue ? MaxNumberOfLayerObjectRepresentations.Value : 20;

							numberOfObjectRepresentations = Utilities.RandomNumber(MinNumberOfLayerObjectRepresentations.Value, MaxNumberOfLayerObjectRepresentations.Value + 1);
						}
						else
						{
							numberOfObjectRepresentations = NumberOfLayerObjectRepresentations.Value;
						}

						item.ObjectRepresentations = new FabLive3DObjectRepresentationCollection();

						for (int k = 0; k < numberOfObjectRepresentations; k++)
						{
							// Entity is a new, empty instance of the class named like the layer
							// entity type, looked up in FabLive3D's assembly and namespace; for
							// example a Folder layer type resolves to that namespace plus
							// ".Folder". Position, rotation and scale all start at zero.
							item.ObjectRepresentations.Add(new FabLive3DObjectRepresentation
							{
								Name = "Z_FabLive3DObjectRepresentation_" + Utilities.NewGuid(),
								Entity = Activator.CreateInstance(typeof(FabLive3D).Assembly.GetType(typeof(FabLive3D).Namespace + "." + item.LayerEntityType.Name)),
								Color = Utilities.GenerateRandomColorAsHexadecimalString(),
								MainStateModelStateReason = null,
								PositionX = default(Decimal),
								PositionY = default(Decimal),
								PositionZ = default(Decimal),
								RotationX = default(Decimal),
								RotationY = default(Decimal),
								RotationZ = default(Decimal),
								ScaleX = default(Decimal),
								ScaleY = default(Decimal),
								ScaleZ = default(Decimal)
							});
						}
						
						// Every representation built above gets its own mesh in this block.
						if (item.ObjectRepresentations != null && item.ObjectRepresentations.Any())
						{
							var faces = new System.Collections.Generic.List<System.Decimal>();
							var normals = new System.Collections.Generic.List<System.Decimal>();
							var vertices = new System.Collections.Generic.List<System.Decimal>();
							var textureCoordinates = new System.Collections.Generic.List<System.Decimal>();

							foreach (var objectRepresentation in item.ObjectRepresentations)
							{
								// Fresh lists for each representation keep any two meshes from
								// sharing list instances.
								faces = new System.Collections.Generic.List<System.Decimal>();
								normals = new System.Collections.Generic.List<System.Decimal>();
								vertices = new System.Collections.Generic.List<System.Decimal>();
								textureCoordinates = new System.Collections.Generic.List<System.Decimal>();

								// Each of the four lists ends with 20 random values.
								for (int j = 0; j < 20; j++)
								{
									faces.Add(Utilities.RandomDecimal());
									normals.Add(Utilities.RandomDecimal());
									vertices.Add(Utilities.RandomDecimal());
									textureCoordinates.Add(Utilities.RandomDecimal());
								}

								objectRepresentation.Mesh = new FabLive3DMesh()
								{
									Name = "FabLive3DMesh_" + Utilities.NewGuid(),
									MainStateModelStateReason = null,
									Opacity = default(Decimal),
									Faces = faces,
									Normals = normals,
									Vertices = vertices,
									TextureCoordinates = textureCoordinates
								};
							}
						}
					}

					// The layer is added only after all enabled child kinds are filled in.
					items.Add(item);
				}
			}

			return items;
		}

		/// <summary>
		/// Creates unsaved FabLive3D objects with GUID-based names and every corner coordinate at
		/// zero; zero or negative counts give an empty collection.
		/// </summary>
		private FabLive3DCollection CreateDefaultFabLives3D(int nmrOfItems)
		{
			var items = new FabLive3DCollection();

			if (nmrOfItems <= 0)
				return items;

			for (int i = 0; i < nmrOfItems; i++)
			{
				var name = "Z_FabLive_" + Utilities.NewGuid();

				var item = new FabLive3D
				{
					Name = name,
					Description = name + " Description",
					BottomRightLocationX = default(Decimal),
					BottomRightLocationY = default(Decimal),
					BottomRightLocationZ = default(Decimal),
					UpperLeftLocationX = default(Decimal),
					UpperLeftLocationY = default(Decimal),
					UpperLeftLocationZ = default(Decimal),
					IsFloorBackgroundVisible = false,
					IsPrivate = false
				};

				items.Add(item);
			}

			return items;
		}

		public void Setup()
		{			
			// Rebuilds a default entity if a caller cleared Entity after construction.
			if (Entity == null)
			{
				Entity = CreateDefaultFabLives3D(1).FirstOrDefault();
			}

			// Layers are generated and attached only when NumberOfLayers is positive.
			if (Entity != null && NumberOfLayers > 0)
			{
				var fabLive3DLayers = CreateDefaultFabLive3DLayers(NumberOfLayers);

				if (fabLive3DLayers != null && fabLive3DLayers.Any())
				{
					// Replaces any layers already set on Entity rather than appending to them.
					Entity.FabLive3DLayers = new FabLive3DLayerCollection();
					Entity.FabLive3DLayers.AddRange(fabLive3DLayers);
				}
			}

			var createInput = new CreateObjectInput { Object = Entity };

			// Entity becomes the object the create service returns; the as-cast leaves null if
			// that result is not a FabLive3D.
			Entity = createInput.CreateObjectSync().Object as FabLive3D;
		}

		public void TearDown()
		{
			// TearDown terminates Entity as it stands, without reloading it first.
			Terminate();
		}

		public void Refresh()
		{
			if (Entity == null)
				return;
			
			// The lookup input carries Entity itself, and the answer replaces it, so changes made
			// only to the local object are dropped.
			var getFabLive3DByIdInput = new GetFabLive3DByIdInput() { FabLive3D = Entity };

			Entity = getFabLive3DByIdInput.GetFabLive3DByIdSync().FabLive3D;
		}

		public void Terminate(bool isToRefresh = false)
		{
			if (Entity == null)
				return;

			if (isToRefresh)
			{
				// Reloading first makes the terminate call use the layers the service currently
				// holds rather than the local ones.
				Refresh();
			}

			// The layers are queued before the entity, and all of them go out in a single
			// terminate call.
			var itemsToTerminate = new System.Collections.ObjectModel.Collection<object>();

			if (Entity.FabLive3DLayers != null && Entity.FabLive3DLayers.Any())
			{
				foreach (var item in Entity.FabLive3DLayers)
				{
					itemsToTerminate.Add(item);
				}
			}

			itemsToTerminate.Add(Entity);

			var terminateObjectInput = new TerminateObjectsInput() { Objects = itemsToTerminate };

			var objects = terminateObjectInput.TerminateObjectsSync().Objects;

			if (objects != null && objects.Any())
			{
				// The first FabLive3D in the reply becomes Entity; when the reply holds none,
				// Entity keeps its previous value.
				var fabLive3D = objects.FirstOrDefault(q => q is FabLive3D);

				if (fabLive3D != null)
				{
					Entity = fabLive3D as FabLive3D;

					// Layers are rebuilt from the reply only when it contains some; otherwise
					// Entity keeps whatever layers the returned object carries.
					var fabLive3DLayers = objects.Where(q => q is FabLive3DLayer);

					if (fabLive3DLayers != null && fabLive3DLayers.Any())
					{
						Entity.FabLive3DLayers = new FabLive3DLayerCollection();

						foreach (var item in fabLive3DLayers)
						{
							Entity.FabLive3DLayers.Add(item as FabLive3DLayer);
						}
					}
				}
			}
		}

		public void Unterminate(bool isToRefresh = false)
		{
			if (Entity == null)
				return;

			if (isToRefresh)
			{
				Refresh();
			}

			// Only the entity is sent to the unterminate service, and the returned object replaces
			// Entity.
			var unterminateObjectInput = new UnterminateObjectInput() { Object = Entity };

			Entity = unterminateObjectInput.UnterminateObjectSync().Object as FabLive3D;
		}
	}
}
