using System;
using System.Data;
using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.BusinessObjects.QueryObject;
using Torvonix.Foundation.BusinessObjects.SmartTables;
using Torvonix.Foundation.BusinessOrchestration.TableManagement.InputObjects;
using Torvonix.Foundation.Common;
using Torvonix.Foundation.Common.Base;
namespace TestScenarios.SmartTables
{
    /// <summary>
    /// SmartTableScenario is used to test SmartTables Services 
    /// </summary>
    public class SmartTableScenario
    {
        /// <summary>
        /// Gets or Sets the SmartTable
        /// </summary>
        public SmartTable SmartTable { get; set; }
        /// <summary>
        /// Gets or Sets if SmartTable Schema should be generated
        /// </summary>
        public bool IsToGenerateSchema { get; set; }
        /// <summary>
        /// Gets or Sets if SmartTable IsRepeatedValuesAllowed
        /// </summary>
        public bool IsRepeatedValuesAllowed { get; set; }
        /// <summary>
        /// Gets or Sets if SmartTable HasChangeControl
        /// </summary>
        public bool HasChangeControl { get; set; }
        /// <summary>
        /// Gets or Sets if SmartTable IsHistoryEnabled
        /// </summary>
        public bool IsHistoryEnabled { get; set; }
        /// <summary>
        /// Gets or Sets the SmartTable Properties
        /// </summary>
        public SmartTablePropertiesCollection SmartTableProperties { get; set; }
        /// <summary>
        /// Gets or Sets if SmartTable PrecedenceKeys
        /// </summary>
        public PrecedenceKeysCollection PrecedenceKeys { get; set; }
        /// <summary>
        /// SmartTableScenario constructor 
        /// </summary>
        public SmartTableScenario()
        {
            // Schema generation defaults to on so Setup produces a usable table; the other flags
            // default off, matching the values the overloaded constructor would get from false
            // arguments.
            IsToGenerateSchema = true;
            IsRepeatedValuesAllowed = false;
            HasChangeControl = false;
            IsHistoryEnabled = false;
        }
        /// <summary>
        /// SmartTableScenario constructor 
        /// </summary>
        /// <param name="isToGenerateSchema"> True if Schema whould be generated, false otherwise</param>
        /// <param name="isRepeatedValuesAllowed"> True if Repeated Values Whould be Allowed, false otherwise</param>
        /// <param name="hasChangeControl"> True if Change Control is to use, false otherwise</param>
        /// <param name="isHistoryEnabled"> True if History is to be used, false otherwise</param>
        /// <param name="smartTablePropertiesCollection"> SmartTableProperties to use</param>
        /// <param name="precedenceKeys"> PrecedenceKeys to use</param>
        public SmartTableScenario(
            bool isToGenerateSchema, 
            bool isRepeatedValuesAllowed, 
            bool hasChangeControl, 
            bool isHistoryEnabled, 
            SmartTablePropertiesCollection smartTablePropertiesCollection = null, 
            PrecedenceKeysCollection precedenceKeys = null)
        {
            IsToGenerateSchema = isToGenerateSchema;
            IsRepeatedValuesAllowed = isRepeatedValuesAllowed;
            HasChangeControl = hasChangeControl;
            IsHistoryEnabled = isHistoryEnabled;
            // Null collections are allowed here; Setup then substitutes the default K1..K4
            // properties and a single precedence key on K1.
            SmartTableProperties = smartTablePropertiesCollection;
            PrecedenceKeys = precedenceKeys;
        }
        /// <summary>
        /// Refreh the current SmartTable
        /// </summary>
        /// <param name="smartTable"> SmartTable to refresh</param>
        public void Refresh(SmartTable smartTable = null)
        {
            // An explicit argument wins over the current table, so Setup can pass the freshly
            // created table before SmartTable has been assigned. With both null nothing happens
            // and SmartTable stays null.
            if (SmartTable != null || smartTable != null)
            {
                // The table is always re-read by Id rather than kept as passed in, so later
                // updates carry the server's current state.
                SmartTable = new GetSmartTableByIdInput{SmartTableId = (smartTable != null ? smartTable.Id : SmartTable.Id)}.GetSmartTableByIdSync().SmartTable;
            }
        }
        /// <summary>
        /// Setup the scenario by creating a new SmartTable
        /// </summary>
        public void Setup()
        {
            //if SmartTable Properties were not set, create a default collection with 4 keys
            if (SmartTableProperties == null)
            {
                // Four VarChar(30) columns named K1..K4 at positions 1..4; the first three (ii =
                // 0, 1, 2) are keys and K4 is the only value column. CreateRow and CreateRows
                // build rows with these exact column names, so renaming here breaks them.
                SmartTableProperties = new SmartTablePropertiesCollection();
                for (int ii = 0; ii < 4; ii++)
                {
                    SmartTableProperty property = new SmartTableProperty
                                                      {
                                                          Description = string.Format("Field K{0}",ii+1),
                                                          IsKey = (ii < 3),
                                                          IsMandatory = false,
                                                          Name = string.Format("K{0}", ii+1),
                                                          Position = ii+1,
                                                          ReferencePropertyId = -1,
                                                          ReferenceType = ReferenceType.None,
                                                          ReferenceTypeId = -1,
                                                          ScalarType = Utilities.GetScalarTypeByName(Utilities.ScalarTypeTypes.VarChar.ToString()),
                                                          Size = 30,
                                                          ValidationRange = string.Empty,
                                                          ValidationRegex = string.Empty
                                                      };

                    SmartTableProperties.Add(property);
                }
            }
            //if SmartTable Precedence Keys were not set, create a default precedence key
            if (PrecedenceKeys == null)
            {
                PrecedenceKeys = new PrecedenceKeysCollection();
                // The default precedence key refers to the first property by name, so a
                // caller-supplied property collection must hold at least one entry when
                // PrecedenceKeys is left null.
                PrecedenceKeys.Add(new PrecedenceKey { Order = 1, Rule = SmartTableProperties[0].Name });
            }

            //Create SmartTable
            var smartTableName = string.Format("ST{0}", Utilities.GetUniqueKey());
            // The name gets a unique key so repeated runs do not collide with tables left from
            // earlier runs.
            SmartTable smartTable = new SmartTable
            {
                Description = "Automatic Test " + smartTableName + " Description",
                IsRepeatedValuesAllowed = IsRepeatedValuesAllowed,
                HasChangeControl = HasChangeControl,
                IsHistoryEnabled = IsHistoryEnabled,
                HistoryRetentionTime = 0, 
                Name = smartTableName, 
                SmartTableProperties = SmartTableProperties,
                SmartTablePrecedenceKeys = PrecedenceKeys
            };

            //Create SmartTable
            smartTable = new CreateSmartTableInput() { SmartTable = smartTable }.CreateSmartTableSync().SmartTable;
            // A short pause after creation gives the server time before the schema is generated
            // from the new table.
            System.Threading.Thread.Sleep(200);

            //Checking GenerateSchema instance parameters to check if SmartTable schema should be created
            if (IsToGenerateSchema)
            {
                // IgnoreLastServiceId lets schema generation run on the object just returned by
                // create without a concurrency check failing.
                smartTable = new GenerateSmartTableSchemaInput
                {
                    SmartTable = smartTable,
                    IgnoreLastServiceId = true
                }.GenerateSmartTableSchemaSync().SmartTable;

                System.Threading.Thread.Sleep(200);
            }
            
            //Refresh the SmartTable
            Refresh(smartTable);
        }
        /// <summary>
        /// Updates SmartTable Properties
        /// </summary>
        /// <param name="smartTablePropertiesToUpdate">SmartTable properties to Update</param>
        public void Update(SmartTablePropertiesCollection smartTablePropertiesToUpdate)
        {
            // Without a prior Setup there is no table to update, and the call silently does
            // nothing.
            if (SmartTable != null)
            {
                SmartTable = new FullUpdateSmartTableInput { SmartTable = SmartTable, PropertiesToAddOrUpdate = smartTablePropertiesToUpdate }.FullUpdateSmartTableSync().SmartTable;
            }
        }
        /// <summary>
        /// Returns the SmartTable Filtered
        /// </summary>
        /// <param name="filters">filters to apply</param>
        /// <returns>Dataset with the filtered</returns>
        public DataSet FilterSmartTable(params Filter[] filters)
        {
            FilterCollection collection = new FilterCollection();
            // A null params array is treated as no filters, so the call still returns the whole
            // table.
            if (filters != null){
                collection.AddRange(filters);
            }

            return FilterSmartTable(collection);
        }
        /// <summary>
        /// Returns the SmartTable Filtered
        /// </summary>
        /// <param name="filters">filters to apply</param>
        /// <returns>Dataset with the filtered</returns>
        public DataSet FilterSmartTable(FilterCollection filters)
        {
            // SmartTable must already be set; unlike the other members, this overload dereferences
            // it without a null check.
            GetSmartTableByIdWithFilterInput filterInput = new GetSmartTableByIdWithFilterInput
                                                               {
                                                                   Filters = filters,
                                                                   SmartTableId = SmartTable.Id,
                                                               };

            SmartTable smartTable = filterInput.GetSmartTableByIdWithFilterSync().SmartTable;

            // Null is returned when the service gives back no table or no data, so callers must
            // handle null as well as an empty DataSet.
            return (smartTable != null && smartTable.Data != null) ? Utilities.ToDataSet(smartTable.Data) : null;
        }
        /// <summary>
        /// Generates Schema
        /// </summary>
        public void GenerateSchema()
        {
            // This call omits IgnoreLastServiceId, unlike Setup, so SmartTable must be current
            // (for example after Refresh).
            SmartTable = new GenerateSmartTableSchemaInput { SmartTable = SmartTable }.GenerateSmartTableSchemaSync().SmartTable;
        }
        /// <summary>
        /// Creates a NgpDataSet with ten rows
        /// </summary>
        /// <param name="lastServiceHistoryId">Service History Id, if its first <paramref name="lastServiceHistoryId" /> should be -1 </param>
        /// <param name="lastOperationHistorySequence">Operation history sequence, if its first <paramref name="lastOperationHistorySequence" /> should be -1</param>
        /// <returns>NgpDataSet with ten rows</returns>
        public static Torvonix.Foundation.BusinessObjects.NgpDataSet CreateRow(long lastServiceHistoryId, long lastOperationHistorySequence)
        {
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            //Creates the columns of the table
            dt.Columns.Add("K1", Type.GetType("System.String"));
            // The columns must match the default property names K1..K4 created by Setup.
            dt.Columns.Add("K2", Type.GetType("System.String"));
            dt.Columns.Add("K3", Type.GetType("System.String"));
            dt.Columns.Add("K4", Type.GetType("System.String"));
            for (int ii = 0; ii < 10; ii++)
            {
                // Only K1 varies ("A0".."A9") while K2..K4 are constant, so with the default keys
                // K1..K3 the ten rows stay distinct. The history arguments are not used by this
                // method.
                dt.Rows.Add("A" + ii, "B", "C", "D");
            }
            ds.Tables.Add(dt);
            return Utilities.FromDataSet(ds);
        }
        /// <summary>
        /// Creates a NgpDataSet with ten rows including the audit and history columns
        /// </summary>
        /// <param name="table">NgpDataSet already with values</param>
        /// <param name="lastServiceHistoryId">Service History Id, if its first <paramref name="lastServiceHistoryId" /> should be -1 </param>
        /// <param name="lastOperationHistorySequence">Operation history sequence, if its first <paramref name="lastOperationHistorySequence" /> should be -1</param>
        /// <returns>NgpDataSet with new rows</returns>
        public static Torvonix.Foundation.BusinessObjects.NgpDataSet CreateRows(Torvonix.Foundation.BusinessObjects.NgpDataSet table, long lastServiceHistoryId, long lastOperationHistorySequence)
        {
            DataSet ds = new DataSet();
            DataTable dt = new DataTable();
            //Creates the columns of the table
            dt.Columns.Add("K1", Type.GetType("System.String"));
            dt.Columns.Add("K2", Type.GetType("System.String"));
            dt.Columns.Add("K3", Type.GetType("System.String"));
            dt.Columns.Add("K4", Type.GetType("System.String"));
            // The audit and history columns follow the key and value columns; the value order in
            // Rows.Add below must follow this column order.
            dt.Columns.Add("CreatedBy", Type.GetType("System.String"));
            dt.Columns.Add("CreatedOn", Type.GetType("System.DateTime"));
            dt.Columns.Add("ModifiedBy", Type.GetType("System.String"));
            dt.Columns.Add("ModifiedOn", Type.GetType("System.DateTime"));
            dt.Columns.Add("LastServiceHistoryId", Type.GetType("System.Int64"));
            dt.Columns.Add("LastOperationHistorySeq", Type.GetType("System.Int64"));
            for (int ii = 0; ii < 10; ii++)
            {
                // The same two history values are stamped on every row; pass -1 for both when the
                // rows are inserted for the first time.
                dt.Rows.Add("A" + ii, "B", "C", "D", Utilities.DomainUserName, Utilities.CurrentUTCDateTime, Utilities.DomainUserName, Utilities.CurrentUTCDateTime, lastServiceHistoryId, lastOperationHistorySequence);
            }
            ds.Tables.Add(dt);
            return Utilities.FromDataSet(ds);
        }

        /// <summary>
        /// Add row to the scenario SmartTable
        /// </summary>
        /// <param name="smartTableValues">Values of the rows to be added</param>
        public void InsertOrUpdateRows(Torvonix.Foundation.BusinessObjects.NgpDataSet smartTableValues)
        {
            if (SmartTable != null)
            {
                new InsertOrUpdateSmartTableRowsInput { SmartTable = SmartTable, Table = smartTableValues }.InsertOrUpdateSmartTableRowsSync();
                // Refresh afterwards so SmartTable reflects the service state changed by the
                // insert.
                Refresh();
            }
        }
        /// <summary>
        /// Removes smartTable rows
        /// </summary>
        /// <param name="smartTableValues">Values of the rows to be removed</param>
        public void RemoveRows(Torvonix.Foundation.BusinessObjects.NgpDataSet smartTableValues)
        {
            if (SmartTable != null)
            {
                new RemoveSmartTableRowsInput { SmartTable = SmartTable, Table = smartTableValues }.RemoveSmartTableRowsSync();
                Refresh();
            }
        }

        /// <summary>
        /// Termintate the SmartTable
        /// </summary>
        public void TearDown()
        {
            // An already terminated table is skipped so TearDown can run twice without a service
            // fault.
            if (SmartTable != null && SmartTable.UniversalState != UniversalState.Terminated)
            {
                SmartTable = new TerminateSmartTableInput { SmartTable = SmartTable, IgnoreLastServiceId = true }.TerminateSmartTableSync().SmartTable;
            }
        }
    }
}
