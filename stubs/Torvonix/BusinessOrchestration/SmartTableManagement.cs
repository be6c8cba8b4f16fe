// Stand-in for the platform's SDK: the smart table service calls, handed to the in-process server.
namespace Torvonix.Foundation.BusinessOrchestration.TableManagement.OutputObjects
{
    using Torvonix.Foundation.BusinessObjects.SmartTables;

    /// <summary>The answer of a service that hands back a smart table.</summary>
    public abstract class SmartTableOutput
    {
        /// <summary>Gets or sets the smart table.</summary>
        public SmartTable SmartTable { get; set; }
    }

    /// <summary>The answer of CreateSmartTable.</summary>
    public class CreateSmartTableOutput : SmartTableOutput { }

    /// <summary>The answer of GetSmartTableById.</summary>
    public class GetSmartTableByIdOutput : SmartTableOutput { }

    /// <summary>The answer of GetSmartTableByIdWithFilter.</summary>
    public class GetSmartTableByIdWithFilterOutput : SmartTableOutput { }

    /// <summary>The answer of LoadSmartTableData.</summary>
    public class LoadSmartTableDataOutput : SmartTableOutput { }

    /// <summary>The answer of GenerateSmartTableSchema.</summary>
    public class GenerateSmartTableSchemaOutput : SmartTableOutput { }

    /// <summary>The answer of InsertOrUpdateSmartTableRows.</summary>
    public class InsertOrUpdateSmartTableRowsOutput : SmartTableOutput { }

    /// <summary>The answer of RemoveSmartTableRows.</summary>
    public class RemoveSmartTableRowsOutput : SmartTableOutput { }

    /// <summary>The answer of FullUpdateSmartTable.</summary>
    public class FullUpdateSmartTableOutput : SmartTableOutput { }

    /// <summary>The answer of TerminateSmartTable.</summary>
    public class TerminateSmartTableOutput : SmartTableOutput { }
}

namespace Torvonix.Foundation.BusinessOrchestration.TableManagement.InputObjects
{
    using Torvonix.Foundation.BusinessObjects;
    using Torvonix.Foundation.BusinessObjects.QueryObject;
    using Torvonix.Foundation.BusinessObjects.SmartTables;
    using Torvonix.Foundation.BusinessOrchestration.TableManagement.OutputObjects;
    using Torvonix.Foundation.Server;

    /// <summary>Creates a smart table, without a schema.</summary>
    public class CreateSmartTableInput
    {
        /// <summary>Gets or sets the smart table.</summary>
        public SmartTable SmartTable { get; set; }

        /// <summary>Sends the call.</summary>
        public CreateSmartTableOutput CreateSmartTableSync()
        {
            return new CreateSmartTableOutput { SmartTable = TableServer.Create(this.SmartTable) };
        }
    }

    /// <summary>Gets a smart table by its Id, without its rows.</summary>
    public class GetSmartTableByIdInput
    {
        /// <summary>Gets or sets the Id.</summary>
        public long SmartTableId { get; set; }

        /// <summary>Sends the call.</summary>
        public GetSmartTableByIdOutput GetSmartTableByIdSync()
        {
            return new GetSmartTableByIdOutput { SmartTable = TableServer.GetById(new SmartTable(), this.SmartTableId) };
        }
    }

    /// <summary>Gets a smart table by its Id with the rows that pass the filters.</summary>
    public class GetSmartTableByIdWithFilterInput
    {
        /// <summary>Gets or sets the Id.</summary>
        public long SmartTableId { get; set; }

        /// <summary>Gets or sets the filters.</summary>
        public FilterCollection Filters { get; set; }

        /// <summary>Sends the call.</summary>
        public GetSmartTableByIdWithFilterOutput GetSmartTableByIdWithFilterSync()
        {
            return new GetSmartTableByIdWithFilterOutput { SmartTable = TableServer.GetByIdWithFilter(new SmartTable(), this.SmartTableId, this.Filters) };
        }
    }

    /// <summary>Loads a smart table with its rows.</summary>
    public class LoadSmartTableDataInput
    {
        /// <summary>Gets or sets the smart table.</summary>
        public SmartTable SmartTable { get; set; }

        /// <summary>Sends the call.</summary>
        public LoadSmartTableDataOutput LoadSmartTableDataSync()
        {
            return new LoadSmartTableDataOutput { SmartTable = TableServer.LoadData(this.SmartTable, null) };
        }
    }

    /// <summary>Generates the schema of a smart table, so that it takes rows.</summary>
    public class GenerateSmartTableSchemaInput
    {
        /// <summary>Gets or sets the smart table.</summary>
        public SmartTable SmartTable { get; set; }

        /// <summary>Gets or sets whether the check of the last service is skipped.</summary>
        public bool IgnoreLastServiceId { get; set; }

        /// <summary>Sends the call.</summary>
        public GenerateSmartTableSchemaOutput GenerateSmartTableSchemaSync()
        {
            return new GenerateSmartTableSchemaOutput { SmartTable = TableServer.GenerateSchema(this.SmartTable) };
        }
    }

    /// <summary>Inserts rows in a smart table, or replaces the rows of the same key.</summary>
    public class InsertOrUpdateSmartTableRowsInput
    {
        /// <summary>Gets or sets the smart table.</summary>
        public SmartTable SmartTable { get; set; }

        /// <summary>Gets or sets the rows.</summary>
        public NgpDataSet Table { get; set; }

        /// <summary>Sends the call.</summary>
        public InsertOrUpdateSmartTableRowsOutput InsertOrUpdateSmartTableRowsSync()
        {
            return new InsertOrUpdateSmartTableRowsOutput { SmartTable = TableServer.InsertOrUpdateRows(this.SmartTable, this.Table) };
        }
    }

    /// <summary>Removes the rows of a smart table that have the keys of the rows given.</summary>
    public class RemoveSmartTableRowsInput
    {
        /// <summary>Gets or sets the smart table.</summary>
        public SmartTable SmartTable { get; set; }

        /// <summary>Gets or sets the rows.</summary>
        public NgpDataSet Table { get; set; }

        /// <summary>Sends the call.</summary>
        public RemoveSmartTableRowsOutput RemoveSmartTableRowsSync()
        {
            return new RemoveSmartTableRowsOutput { SmartTable = TableServer.RemoveRows(this.SmartTable, this.Table) };
        }
    }

    /// <summary>Adds properties to a smart table or changes those of the same name.</summary>
    public class FullUpdateSmartTableInput
    {
        /// <summary>Gets or sets the smart table.</summary>
        public SmartTable SmartTable { get; set; }

        /// <summary>Gets or sets the properties to add or change.</summary>
        public SmartTablePropertiesCollection PropertiesToAddOrUpdate { get; set; }

        /// <summary>Sends the call.</summary>
        public FullUpdateSmartTableOutput FullUpdateSmartTableSync()
        {
            return new FullUpdateSmartTableOutput { SmartTable = TableServer.FullUpdate(this.SmartTable, this.PropertiesToAddOrUpdate) };
        }
    }

    /// <summary>Terminates a smart table.</summary>
    public class TerminateSmartTableInput
    {
        /// <summary>Gets or sets the smart table.</summary>
        public SmartTable SmartTable { get; set; }

        /// <summary>Gets or sets whether the check of the last service is skipped.</summary>
        public bool IgnoreLastServiceId { get; set; }

        /// <summary>Sends the call.</summary>
        public TerminateSmartTableOutput TerminateSmartTableSync()
        {
            return new TerminateSmartTableOutput { SmartTable = TableServer.Terminate(this.SmartTable) };
        }
    }
}
