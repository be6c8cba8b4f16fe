using System;
using System.Linq;
using Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.InputObjects;
using Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.OutputObjects;
using Torvonix.Foundation.BusinessOrchestration.TableManagement.InputObjects;
using Torvonix.Foundation.BusinessOrchestration.TableManagement.OutputObjects;
using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.Common;

namespace TestScenarios.Others
{
    /// <summary>
    /// Class that contains test helpers related with lookup tables
    /// </summary>
    public static class LookupTableScenario
    {
        #region Private Members

        /// <summary>
        /// Evaluated once per test run, so every call to the parameterless overloads uses the same
        /// table name; creating a second table with it in one run would collide with the first.
        /// </summary>
        static string tableName = "TestLookup" + Utilities.GetUniqueKey();
        static string tableDescription = "Automatic Test Lookup Description";

        #region v7.0 Foundation Lookups
        static string[] facilityTypeLookupTableValues = { "FrontEnd", "BackEnd", "ModulesProduction" };
        static string[] areaTypeLookupTableValues = { "PreAssembly", "Assembly", "Test" };
        static string[] stepTypeLookupTableValues = { "Inspection", "Production", "Qualification", "Engeneering" };
        static string[] flowTypeLookupTableValues = { "Inspection", "Production", "Qualification", "Engeneering" };
        static string[] typeLookupTableValues = { "SolarCells", "Thin-film" };
        static string[] subProductTypeLookupTableValues = { "Current", "Efficiency" };
        static string[] changeSetTypeLookupTableValues = { "Experiment", "Research", "SpecialRequest" };
        static string[] parameterTypeLookupTableValues = { "Temperature", "Pressure", "Voltage" };
        static string[] dataCollectionTypeLookupTableValues = { "RPDCType", "RTDCType" };
        #endregion
        #endregion

        #region Public Enums

        /// <summary>
        /// Predefined sets of lookup table values
        /// </summary>
        public enum AvailableLookupTableValues
        {
            FacilityType = 0,
            AreaType = 1,
            StepType = 2,
            FlowType = 3,
            Type = 4,
            SubProductType = 5,
            ChangeSetType = 6,
            ParameterType = 7,
            DataCollectionType = 8
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates lookup table
        /// </summary>
        /// <returns></returns>
        public static LookupTable CreateLookupTable()
        {
            // Uses the shared static name, not a fresh one, so calling this twice in one run asks
            // the service to create the same name twice.
            return CreateLookupTable(tableName);
        }
        /// <summary>
        /// Creates lookup table
        /// </summary>
        /// <returns></returns>
        public static LookupTable CreateLookupTable(string tableName)
        {
            LookupTable lookupTableToCreate = new LookupTable();
            // The static description is applied even when a caller supplies its own name.
            lookupTableToCreate.Description = tableDescription;            
            lookupTableToCreate.Name = tableName;

            CreateLookupTableInput input = new CreateLookupTableInput() { LookupTable = lookupTableToCreate };
           
            CreateLookupTableOutput output = input.CreateLookupTableSync();

            return output.LookupTable;
        }

        /// <summary>
        /// Creates lookup table and populates it with specified LookupTableValue elements.
        /// </summary>
        /// <param name="numberOfValues">The nuber of LookupTableValue that are to be added to the table.</param>
        /// <returns></returns>
        public static LookupTable CreateLookupTableWithValues(int numberOfValues)
        {
            LookupTable lookupTableToCreate = new LookupTable();
            lookupTableToCreate.Description = tableDescription;
            lookupTableToCreate.Name = tableName;

            CreateLookupTableInput input = new CreateLookupTableInput() { LookupTable = lookupTableToCreate };

            CreateLookupTableOutput output = input.CreateLookupTableSync();

            // Reloads the table by name inside the callee, so the values are added to the freshly
            // read server copy rather than to the output object from the create call.
            return AddLookupTableValues(output.LookupTable.Name, numberOfValues);
        }

        /// <summary>
        /// Creates new LookupTableValue (not on the table).
        /// </summary>
        /// <returns></returns>
        public static LookupTableValue CreateLookupTableValue()
        {
            // Zero means no parent: the value is created without a ParentValueId.
            return CreateLookupTableValueWithParent(0);
        }
        /// <summary>
        /// Creates a new LookupTableValue with specified parent.
        /// </summary>
        /// <param name="parentValueId">The parent value id.</param>
        /// <returns></returns>
        public static LookupTableValue CreateLookupTableValueWithParent(long parentValueId)
        {
            LookupTableValue lookupTableValue = new LookupTableValue();
            lookupTableValue.Value = "TestLookupValue" + Utilities.GetUniqueKey();
            lookupTableValue.Description = "Automatic Test Lookup Table Value Description";
           
            // Zero is treated as "no parent", so a real parent with id zero cannot be assigned
            // through this method.
            if (parentValueId != 0)
            {
                lookupTableValue.ParentValueId = parentValueId;
            }         

            return lookupTableValue;
        }
        /// <summary>
        /// Creates a new LookupTableValuesCollection and populates it with nValues of LookupTableValues.
        /// </summary>
        /// <param name="nValues">Number of values that are to be added to the wollection.</param>
        /// <returns></returns>
        public static LookupTableValueCollection CreateLookupTableValues(int nValues)
        {
            return CreateLookupTableChildValuesForParent(nValues, 0);
        } 
        /// <summary>
        /// Creates a new LookupTableValuesCollection and populates it with nValues of LookupTableValues with specified ParentId.
        /// </summary>
        /// <param name="nValues">Number of values that are to be added to the wollection.</param>
        /// <returns></returns>
        public static LookupTableValueCollection CreateLookupTableChildValuesForParent(int nValues, long parentId)
        {
            LookupTableValueCollection lookupTableValuesColl = new LookupTableValueCollection();

            // A zero or negative count returns an empty collection without error.
            for (int i = 0; i < nValues; ++i)
            {
                // Each value gets its own unique key suffix, so values in one batch never share
                // the same Value text.
                LookupTableValue luTableVal = CreateLookupTableValueWithParent(parentId);
                lookupTableValuesColl.Add(luTableVal);
            }

            return lookupTableValuesColl;
        }

        /// <summary>
        /// Terminates lookup table.
        /// </summary>
        /// <param name="lookupTableObj">Lookup table object.</param>
        /// <returns></returns>
        public static LookupTable TerminateLookupTable(LookupTable lookupTableObj)
        {
            LookupTable luTable = lookupTableObj;

            // Reloads the table before terminating so the service receives its current state
            // rather than the possibly stale object passed in.
            GetObjectByIdInput getInput = new GetObjectByIdInput { Id = luTable.Id, Type = new LookupTable() };
            GetObjectByIdOutput getOutput = getInput.GetObjectByIdSync();
            luTable = (LookupTable)getOutput.Instance;

            // Terminate
            TerminateLookupTableInput terminateLookupTable = new TerminateLookupTableInput { LookupTable = luTable, IgnoreLastServiceId = true };
            return terminateLookupTable.TerminateLookupTableSync().LookupTable;
        }

        /// <summary>
        /// Gets lookup table by name.
        /// </summary>
        /// <param name="lookupTableName">Name of the lookup table.</param>
        /// <returns></returns>
        public static LookupTable GetLookupTableByName(string lookupTableName)
        {
            GetLookupTableByNameInput getLookupTableInput = new GetLookupTableByNameInput();
            getLookupTableInput.Name = lookupTableName;
            return getLookupTableInput.GetLookupTableByNameSync().LookupTable;
        }

        /// <summary>
        /// Gets lookup table by identifier.
        /// </summary>
        /// <param name="id">LT id.</param>
        /// <returns></returns>
        public static LookupTable GetLookupTableById(long id)
        {
            GetLookupTableByIdInput getLookupTableInput = new GetLookupTableByIdInput() { Id = id };
            return getLookupTableInput.GetLookupTableByIdSync().LookupTable;
        }

        /// <summary>
        /// Gets lookup table by identifier with generic input output.
        /// </summary>
        /// <param name="id">LT id.</param>
        /// <returns></returns>
        public static LookupTable GenericGetLookupTableById(long id)
        {
            GetObjectByIdInput getLookupTableInput = new GetObjectByIdInput() { Id = id, Type = new LookupTable() };
            // The "as" cast yields null instead of throwing if the returned instance is not a
            // LookupTable.
            return getLookupTableInput.GetObjectByIdSync().Instance as LookupTable;
        }

        /// <summary>
        /// Gets lookup table by name with generic input output.
        /// </summary>
        /// <param name="lookupTableName">Name of the lookup table.</param>
        /// <returns></returns>
        public static LookupTable GenericGetLookupTableByName(string lookupTableName)
        {
            GetObjectByNameInput getLookupTableInput = new GetObjectByNameInput() { Name = lookupTableName, Type = new LookupTable() };
            return getLookupTableInput.GetObjectByNameSync().Instance as LookupTable;
        }

        /// <summary>
        /// Add LookupTable values to lookup table(get lookup table by name, and for values not already present in lookup add to lookup)
        /// </summary>
        /// <param name="lookupTableName">Name of the lookup table.</param>
        /// <param name="lookupTableValues">The lookup table values.</param>
        /// <returns></returns>
        public static LookupTable AddLookupTableValues(string lookupTableName, params string[] lookupTableValues)
        {
            GetObjectByNameInput getInput = new GetObjectByNameInput() { Name = lookupTableName, Type = new LookupTable() };
            GetObjectByNameOutput getOutput = getInput.GetObjectByNameSync();

            // Converts the generic instance to a LookupTable so its LockType and Values can be
            // read.
            LookupTable lookupTable = getOutput.Instance.SerializeTo<LookupTable>();
            LookupTableValueCollection lkTableValuesColl = new LookupTableValueCollection();
            // Checked before any value is built, so a locked table throws and nothing is added.
            if (lookupTable.LockType != LookupTableLock.UnLocked)
            {
                throw new Exception(string.Format("User doesn't have the required access to change the lookup {0} content", lookupTableName));
            }

            foreach (string value in lookupTableValues)
            {
                // Matching ignores case, so "production" is treated as already present when
                // "Production" exists, and is not added again.
                var lookupTableValue = lookupTable.Values.FirstOrDefault(existing => existing.Value.Equals(value, StringComparison.InvariantCultureIgnoreCase));

                if (lookupTableValue == null)
                {
                    // Only the Value is matched; a new item's description is derived from it, e.g.
                    // "Test" gives "Test Description".
                    LookupTableValue item = new LookupTableValue() { Value = value, Description = value + " Description" };
                    lkTableValuesColl.Add(item);
                }
            }

            // The service is called only when something is missing, so repeating the call with the
            // same values leaves the table unchanged and returns the table as read.
            if (lkTableValuesColl.Count > 0)
            {
                AddLookupTableValuesInput addInput = new AddLookupTableValuesInput()
                {
                    LookupTable = lookupTable,
                    LookupTableValues = lkTableValuesColl
                };

                lookupTable = addInput.AddLookupTableValuesSync().LookupTable;
            }
            
            return lookupTable;
        }

        /// <summary>
        /// Add LookupTable values to lookup table (dynamically create lookup table values according to numberOfValues parameter).
        /// </summary>
        /// <param name="lookupTableName">Name of the lookup table.</param>
        /// <param name="numberOfValues">The number of values.</param>
        /// <returns></returns>
        public static LookupTable AddLookupTableValues(string lookupTableName, int numberOfValues)
        {
            GetLookupTableByNameInput getInput = new GetLookupTableByNameInput() { Name = lookupTableName };
            LookupTable lookupTable = getInput.GetLookupTableByNameSync().LookupTable;

            // No duplicate check here: values carry unique keys, so each call adds numberOfValues
            // new entries.
            LookupTableValueCollection lkTableValuesColl = CreateLookupTableValues(numberOfValues);

            AddLookupTableValuesInput addInput = new AddLookupTableValuesInput()
            {
                LookupTable = lookupTable,
                LookupTableValues = lkTableValuesColl
            };

            lookupTable = addInput.AddLookupTableValuesSync().LookupTable;

            return lookupTable;
        }

        /// <summary>
        /// Add LookupTable values to lookup table.
        /// </summary>
        /// <param name="lookupTable">The lookup table.</param>
        /// <param name="lookupTableValueCollection">The lookup table value collection.</param>
        /// <returns></returns>
        public static LookupTable AddLookupTableValues(LookupTable lookupTable, LookupTableValueCollection lookupTableValueCollection)
        {
            AddLookupTableValuesInput addInput = new AddLookupTableValuesInput()
            {
                LookupTable = lookupTable,
                LookupTableValues = lookupTableValueCollection
            };

            lookupTable = addInput.AddLookupTableValuesSync().LookupTable;

            return lookupTable;
        }

        /// <summary>
        /// Add LookupTable values to lookup table.
        /// </summary>
        /// <param name="lookupTableName">Name of the lookup table.</param>
        /// <returns></returns>
        public static LookupTable AddLookupTableValues(string lookupTableName, AvailableLookupTableValues lookupTableValuesItem)
        {
            // Each enum member maps to one static array; a value outside the enum falls through
            // and returns null.
            switch (lookupTableValuesItem)
            {
                case AvailableLookupTableValues.FacilityType:
                    return AddLookupTableValues(lookupTableName, facilityTypeLookupTableValues);
                case AvailableLookupTableValues.AreaType:
                    return AddLookupTableValues(lookupTableName, areaTypeLookupTableValues);
                case AvailableLookupTableValues.StepType:
                    return AddLookupTableValues(lookupTableName, stepTypeLookupTableValues);
                case AvailableLookupTableValues.FlowType:
                    // Flow types reuse the same four values as step types.
                    return AddLookupTableValues(lookupTableName, flowTypeLookupTableValues);
                case AvailableLookupTableValues.Type:
                    return AddLookupTableValues(lookupTableName, typeLookupTableValues);
                case AvailableLookupTableValues.SubProductType:
                    return AddLookupTableValues(lookupTableName, subProductTypeLookupTableValues);
                case AvailableLookupTableValues.ChangeSetType:
                    return AddLookupTableValues(lookupTableName, changeSetTypeLookupTableValues);
                case AvailableLookupTableValues.ParameterType:
                    return AddLookupTableValues(lookupTableName, parameterTypeLookupTableValues);
                case AvailableLookupTableValues.DataCollectionType:
                    return AddLookupTableValues(lookupTableName, dataCollectionTypeLookupTableValues);
            }
            // Reached only for an integer cast to the enum that matches no member.
            return null;
        }

        #endregion

    }
}
