namespace TestScenarios.GenericTables
{
	// usings 
	using System.Data;
	using Torvonix.Foundation.BusinessObjects;
	using Torvonix.Foundation.BusinessObjects.GenericTables;
	using Torvonix.Foundation.BusinessObjects.QueryObject;
	using Torvonix.Foundation.BusinessOrchestration.TableManagement.InputObjects;
	using Torvonix.Foundation.Common.Base;
	using System;
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// Class that Handle Generic Tables
	/// </summary>
	public class GenericTableScenario
	{
		#region Properties

		/// <summary>
		/// Gets or sets the GenericTable
		/// </summary>
		public GenericTable GenericTable { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether it is to generate schema
		/// </summary>
		public bool IsToGenerateSchema { get; set; }

		/// <summary>
		/// Gets or sets the GenericTableProperties
		/// </summary>
		public GenericTablePropertiesCollection GenericTableProperties { get; set; }

		#endregion Properties

		#region Constructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public GenericTableScenario()
		{
			// Schema generation is on by default, so Setup produces a table that can hold rows
			// unless a caller turns this off before calling it.
			this.IsToGenerateSchema = true;
		}
		#endregion Constructors

		#region Methods
		/// <summary>
		/// Refresh the GenericTable object of this instance
		/// </summary>
		/// <param name="genericTable">The generic table object to be refreshed</param>
		public void Refresh(GenericTable genericTable = null)
		{
			// Does nothing when both the held table and the argument are null, so Refresh is safe
			// to call before Setup.
			if (this.GenericTable != null || genericTable != null)
			{
				// The argument's id wins over the held table's id; the held object is always
				// replaced by a fresh server copy.
				this.GenericTable = new GetGenericTableByIdInput() { Id = genericTable != null ? genericTable.Id : this.GenericTable.Id }.GetGenericTableByIdSync().GenericTable;
			}
		}

		/// <summary>
		/// Setups needed for Scenario
		/// </summary>
		public void Setup()
		{
			// Four VarChar(30) columns are built only when the caller has not supplied properties;
			// K1 to K3 are mandatory keys and K4 is an optional plain field.
			if (this.GenericTableProperties == null)
			{
				GenericTablePropertiesCollection genericTablePropertiesCollection = new GenericTablePropertiesCollection();
				const int NumberOfProperties = 4;

				for (int propertyIndex = 0; propertyIndex < NumberOfProperties; propertyIndex++)
				{
					GenericTableProperty genericTableProperty = new GenericTableProperty
					{
						DefaultValue = "NA",
						Description = string.Format("Field K{0}", propertyIndex + 1),
						IsKey = (propertyIndex < 3),
						IsMandatory = (propertyIndex < 3),
						Name = string.Format("K{0}", propertyIndex + 1),
						Position = propertyIndex + 1,
						ReferencePropertyId = -1,
						ReferenceTypeId = -1,
						ScalarType = Utilities.GetScalarTypeByName(Utilities.ScalarTypeTypes.VarChar.ToString()),
						Size = 30,
						ValidationRange = string.Empty,
						ValidationRegex = string.Empty
					};

					genericTablePropertiesCollection.Add(genericTableProperty);
				}

				this.GenericTableProperties = genericTablePropertiesCollection;
			}

			// A unique key in the name keeps repeated test runs from colliding on table names.
			string name = string.Format("GT{0}", Utilities.GetUniqueKey());

			GenericTable genericTable = new GenericTable
			{
				Description = "Automatic Test " + name + " Description",
				IsHistoryEnabled = false,
				Name = name,
				GenericTableProperties = this.GenericTableProperties,
			};

			genericTable = new CreateGenericTableInput { GenericTable = genericTable }.CreateGenericTableSync().GenericTable;

			// generate schema
			if (this.IsToGenerateSchema == true)
			{
				// IgnoreLastServiceId lets the schema call run on the object just returned by
				// create without a stale-service check.
				genericTable = new GenerateGenericTableSchemaInput { GenericTable = genericTable, IgnoreLastServiceId = true }.GenerateGenericTableSchemaSync().GenericTable;
			}
			// Reloads by id so the held table reflects the state after create and schema
			// generation.
			this.Refresh(genericTable);
		}

		/// <summary>
		/// Load Data but without sorting
		/// </summary>
		public void LoadData()
		{
			// call generic load
			this.LoadData(null);
		}

		/// <summary>
		/// Load Data with sorting
		/// </summary>
		/// <param name="sorting">Sorting object collection</param>
		public void LoadData(Torvonix.Foundation.Common.Helpers.SortingObjectCollection sorting)
		{
			// Passing null sorting loads the data in the server's default order.
			this.GenericTable = new LoadGenericTableDataInput { GenericTable = this.GenericTable, SortingObjectCollection = sorting }.LoadGenericTableDataSync().GenericTable;
		}

		/// <summary>
		/// Get dataset from generic table filtered by the given filters
		/// </summary>
		/// <returns>Returns data set of the generic table</returns>
		public DataSet FilterGenericTable(params Filter[] filters)
		{
			// define a filter variable
			Torvonix.Foundation.BusinessObjects.QueryObject.FilterCollection FilterCollection = new Torvonix.Foundation.BusinessObjects.QueryObject.FilterCollection();
			// A null params array means no filters, so the whole table is returned.
			if (filters != null)
			{
				FilterCollection.AddRange(filters);
			}
			return this.FilterGenericTable(FilterCollection);
		}
		/// <summary>
		/// Get dataset from generic table filtered by the given filters
		/// </summary>
		/// <returns>Returns data set of the generic table</returns>
		public DataSet FilterGenericTable(Torvonix.Foundation.BusinessObjects.QueryObject.FilterCollection filters)
		{
			// define a filter variable
			GetGenericTableByIdWithFilterInput genericTableByIdWithFilterInput = new GetGenericTableByIdWithFilterInput { Filters = filters, Id = this.GenericTable.Id };
			GenericTable genericTable = genericTableByIdWithFilterInput.GetGenericTableByIdWithFilterSync().GenericTable;

			// Returns null, not an empty set, when the table or its data comes back missing.
			return (genericTable != null && genericTable.Data != null) ? Utilities.ToDataSet(genericTable.Data) : null;
		}

		/// <summary>
		/// Create new rows ready to be inserted in Generic Table
		/// </summary>
		/// <param name="nmrOfRows">Number of rows to be created</param>
		/// <returns>Rows to be inserted</returns>
		public NgpDataSet CreateRows(int nmrOfRows = 10)
		{
			// define data table
			DataSet dataSet = new DataSet();
			DataTable dataTable = new DataTable();

			foreach (GenericTableProperty genericTableProperty in this.GenericTableProperties)
			{
				// Resolves properties whose scalar type has a name but no native type, so
				// Type.GetType below gets a real type name.
				if (genericTableProperty.ScalarType == null || (genericTableProperty.ScalarType != null && !string.IsNullOrWhiteSpace(genericTableProperty.ScalarType.Name) && string.IsNullOrWhiteSpace(genericTableProperty.ScalarType.NativeType)))
				{
					genericTableProperty.ScalarType = Utilities.GetScalarTypeByName(genericTableProperty.ScalarType.Name);
				}

				// Column types follow each property's native type, for example "System.String"
				// becomes a string column.
				dataTable.Columns.Add(genericTableProperty.Name, Type.GetType(genericTableProperty.ScalarType.NativeType));
			}

			// Shared across all rows and columns, so every generated string is distinct in the
			// whole set; this keeps key columns from repeating.
			List<string> stringsCreated = new List<string>();
			for (int row = 0; row < nmrOfRows; row++)
			{
				DataRow dataRow = dataTable.NewRow();
				foreach (GenericTableProperty genericTableProperty in this.GenericTableProperties)
				{
					switch (genericTableProperty.ScalarType.NativeType.ToLowerInvariant())
					{
						case "system.boolean":
							dataRow[genericTableProperty.Name] = Utilities.DecisionMaker();
							break;
						case "system.byte[]":
							dataRow[genericTableProperty.Name] = Utilities.RandomByteArray(genericTableProperty.Size);
							break;
						case "system.datetime":
							dataRow[genericTableProperty.Name] = DateTime.Now;
							break;
						case "system.decimal":
							dataRow[genericTableProperty.Name] = Utilities.RandomDecimal();
							break;
						case "system.double":
							dataRow[genericTableProperty.Name] = Utilities.RandomDouble();
							break;
						case "system.int16":
							// The random int is drawn inside Int16 bounds before narrowing, so the
							// cast cannot wrap.
							dataRow[genericTableProperty.Name] = (Int16)(Utilities.RandomNumber(Int16.MinValue, Int16.MaxValue));
							break;
						case "system.int32":
							dataRow[genericTableProperty.Name] = Utilities.RandomNumber(Int32.MinValue, Int32.MaxValue);
							break;
						case "system.int64":
							dataRow[genericTableProperty.Name] = Utilities.RamdomInt64(Int64.MinValue, Int64.MaxValue);
							break;
						case "system.string":
							string stringValue;
							do
							{
								// Sentence length is capped by the property size so the value fits
								// the column.
								stringValue = Utilities.LorumIpsumSentenceGenerator(1, genericTableProperty.Size);
							}
							while (stringsCreated.Contains(stringValue));

							stringsCreated.Add(stringValue);
							dataRow[genericTableProperty.Name] = stringValue;
							break;
						case "system.timespan":
							dataRow[genericTableProperty.Name] = DateTime.Now.TimeOfDay;
							break;
					}
				}

				dataTable.Rows.Add(dataRow);
			}

			dataSet.Tables.Add(dataTable);
			// Converts to the service data-set type that InsertOrUpdateRows and RemoveRows take.
			return Utilities.FromDataSet(dataSet);
		}

		/// <summary>
		/// Generate schema for this generic table
		/// </summary>
		public void GenerateSchema()
		{
			this.GenericTable = new GenerateGenericTableSchemaInput { GenericTable = this.GenericTable }.GenerateGenericTableSchemaSync().GenericTable;
		}

		/// <summary>
		/// Inserts or updates generic table rows
		/// </summary>
		/// <param name="genericTableValues">Generic Table values</param>
		public void InsertOrUpdateRows(NgpDataSet genericTableValues)
		{
			if (this.GenericTable != null)
			{
				new InsertOrUpdateGenericTableRowsInput { GenericTable = this.GenericTable, Table = genericTableValues }.InsertOrUpdateGenericTableRowsSync();
				// The insert call's output is discarded; reloading keeps the held object in step
				// with the server.
				this.Refresh(null); // use of full generic table object so that still the same that was created
			}
		}

		/// <summary>
		/// Removes rows
		/// </summary>
		/// <param name="genericTableValues">Generic table values</param>
		public void RemoveRows(NgpDataSet genericTableValues)
		{
			if (this.GenericTable != null)
			{
				new RemoveGenericTableRowsInput { GenericTable = this.GenericTable, Table = genericTableValues }.RemoveGenericTableRowsSync();
				this.Refresh(null); // use of full generic table object so that still the same that was created
			}
		}

		/// <summary>
		/// Update the generic table main object
		/// </summary>
		/// <param name="genericTablePropertiesToUpdate">The generic table properties to update</param>
		public void Update(GenericTablePropertiesCollection genericTablePropertiesToUpdate)
		{
			if (this.GenericTable != null)
			{
				this.GenericTable = new FullUpdateGenericTableInput { GenericTable = this.GenericTable, PropertiesToAddOrUpdate = genericTablePropertiesToUpdate }.FullUpdateGenericTableSync().GenericTable;
			}
		}

		/// <summary>
		/// Terminates the generic table
		/// </summary>
		public void Terminate()
		{
			// Skips tables already terminated, so TearDown can run twice without a second
			// terminate call.
			if (this.GenericTable != null && this.GenericTable.UniversalState != UniversalState.Terminated)
			{
				var terminateObject = new TerminateGenericTableInput { GenericTable = this.GenericTable };
				terminateObject.IgnoreLastServiceId = true;
				this.GenericTable = terminateObject.TerminateGenericTableSync().GenericTable;
			}
		}

		/// <summary>
		/// Tear down of the Generic Table
		/// </summary>
		public void TearDown()
		{
			if (this.GenericTable != null)
			{
				// Reloads first so terminate acts on the current server state, including
				// termination done elsewhere.
				this.Refresh(null);
				this.Terminate();
			}
		}
		#endregion Methods
	}
}
