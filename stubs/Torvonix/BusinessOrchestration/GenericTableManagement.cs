// Stand-in for the platform's SDK: the generic table service calls, handed to the in-process server.
namespace Torvonix.Foundation.BusinessOrchestration.TableManagement.OutputObjects
{
    using Torvonix.Foundation.BusinessObjects.GenericTables;

    /// <summary>The answer of a service that hands back a generic table.</summary>
    public abstract class GenericTableOutput
    {
        /// <summary>Gets or sets the generic table.</summary>
        public GenericTable GenericTable { get; set; }
    }

    /// <summary>The answer of CreateGenericTable.</summary>
    public class CreateGenericTableOutput : GenericTableOutput { }

    /// <summary>The answer of GetGenericTableById.</summary>
    public class GetGenericTableByIdOutput : GenericTableOutput { }

    /// <summary>The answer of GetGenericTableByIdWithFilter.</summary>
    public class GetGenericTableByIdWithFilterOutput : GenericTableOutput { }

    /// <summary>The answer of GenerateGenericTableSchema.</summary>
    public class GenerateGenericTableSchemaOutput : GenericTableOutput { }

    /// <summary>The answer of LoadGenericTableData.</summary>
    public class LoadGenericTableDataOutput : GenericTableOutput { }

    /// <summary>The answer of InsertOrUpdateGenericTableRows.</summary>
    public class InsertOrUpdateGenericTableRowsOutput : GenericTableOutput { }

    /// <summary>The answer of RemoveGenericTableRows.</summary>
    public class RemoveGenericTableRowsOutput : GenericTableOutput { }

    /// <summary>The answer of FullUpdateGenericTable.</summary>
    public class FullUpdateGenericTableOutput : GenericTableOutput { }

    /// <summary>The answer of TerminateGenericTable.</summary>
    public class TerminateGenericTableOutput : GenericTableOutput { }
}

namespace Torvonix.Foundation.BusinessOrchestration.TableManagement.InputObjects
{
    using Torvonix.Foundation.BusinessObjects;
    using Torvonix.Foundation.BusinessObjects.GenericTables;
    using Torvonix.Foundation.BusinessObjects.QueryObject;
    using Torvonix.Foundation.BusinessOrchestration.TableManagement.OutputObjects;
    using Torvonix.Foundation.Common.Helpers;
    using Torvonix.Foundation.Server;

    /// <summary>Creates a generic table, without a schema.</summary>
    public class CreateGenericTableInput
    {
        /// <summary>Gets or sets the generic table.</summary>
        public GenericTable GenericTable { get; set; }

        /// <summary>Sends the call.</summary>
        public CreateGenericTableOutput CreateGenericTableSync()
        {
            return new CreateGenericTableOutput { GenericTable = TableServer.Create(this.GenericTable) };
        }
    }

    /// <summary>Gets a generic table by its Id, without its rows.</summary>
    public class GetGenericTableByIdInput
    {
        /// <summary>Gets or sets the Id.</summary>
        public long Id { get; set; }

        /// <summary>Sends the call.</summary>
        public GetGenericTableByIdOutput GetGenericTableByIdSync()
        {
            return new GetGenericTableByIdOutput { GenericTable = TableServer.GetById(new GenericTable(), this.Id) };
        }
    }

    /// <summary>Gets a generic table by its Id with the rows that pass the filters.</summary>
    public class GetGenericTableByIdWithFilterInput
    {
        /// <summary>Gets or sets the Id.</summary>
        public long Id { get; set; }

        /// <summary>Gets or sets the filters.</summary>
        public FilterCollection Filters { get; set; }

        /// <summary>Sends the call.</summary>
        public GetGenericTableByIdWithFilterOutput GetGenericTableByIdWithFilterSync()
        {
            return new GetGenericTableByIdWithFilterOutput { GenericTable = TableServer.GetByIdWithFilter(new GenericTable(), this.Id, this.Filters) };
        }
    }

    /// <summary>Generates the schema of a generic table, so that it takes rows.</summary>
    public class GenerateGenericTableSchemaInput
    {
        /// <summary>Gets or sets the generic table.</summary>
        public GenericTable GenericTable { get; set; }

        /// <summary>Gets or sets whether the check of the last service is skipped.</summary>
        public bool IgnoreLastServiceId { get; set; }

        /// <summary>Sends the call.</summary>
        public GenerateGenericTableSchemaOutput GenerateGenericTableSchemaSync()
        {
            return new GenerateGenericTableSchemaOutput { GenericTable = TableServer.GenerateSchema(this.GenericTable) };
        }
    }

    /// <summary>Loads the rows of a generic table, in the sorting given.</summary>
    public class LoadGenericTableDataInput
    {
        /// <summary>Gets or sets the generic table.</summary>
        public GenericTable GenericTable { get; set; }

        /// <summary>Gets or sets the sorting; null for the order of insertion.</summary>
        public SortingObjectCollection SortingObjectCollection { get; set; }

        /// <summary>Sends the call.</summary>
        public LoadGenericTableDataOutput LoadGenericTableDataSync()
        {
            return new LoadGenericTableDataOutput { GenericTable = TableServer.LoadData(this.GenericTable, this.SortingObjectCollection) };
        }
    }

    /// <summary>Inserts rows in a generic table, or replaces the rows of the same key.</summary>
    public class InsertOrUpdateGenericTableRowsInput
    {
        /// <summary>Gets or sets the generic table.</summary>
        public GenericTable GenericTable { get; set; }

        /// <summary>Gets or sets the rows.</summary>
        public NgpDataSet Table { get; set; }

        /// <summary>Sends the call.</summary>
        public InsertOrUpdateGenericTableRowsOutput InsertOrUpdateGenericTableRowsSync()
        {
            return new InsertOrUpdateGenericTableRowsOutput { GenericTable = TableServer.InsertOrUpdateRows(this.GenericTable, this.Table) };
        }
    }

    /// <summary>Removes the rows of a generic table that have the keys of the rows given.</summary>
    public class RemoveGenericTableRowsInput
    {
        /// <summary>Gets or sets the generic table.</summary>
        public GenericTable GenericTable { get; set; }

        /// <summary>Gets or sets the rows.</summary>
        public NgpDataSet Table { get; set; }

        /// <summary>Sends the call.</summary>
        public RemoveGenericTableRowsOutput RemoveGenericTableRowsSync()
        {
            return new RemoveGenericTableRowsOutput { GenericTable = TableServer.RemoveRows(this.GenericTable, this.Table) };
        }
    }

    /// <summary>Adds properties to a generic table or changes those of the same name.</summary>
    public class FullUpdateGenericTableInput
    {
        /// <summary>Gets or sets the generic table.</summary>
        public GenericTable GenericTable { get; set; }

        /// <summary>Gets or sets the properties to add or change.</summary>
        public GenericTablePropertiesCollection PropertiesToAddOrUpdate { get; set; }

        /// <summary>Sends the call.</summary>
        public FullUpdateGenericTableOutput FullUpdateGenericTableSync()
        {
            return new FullUpdateGenericTableOutput { GenericTable = TableServer.FullUpdate(this.GenericTable, this.PropertiesToAddOrUpdate) };
        }
    }

    /// <summary>Terminates a generic table.</summary>
    public class TerminateGenericTableInput
    {
        /// <summary>Gets or sets the generic table.</summary>
        public GenericTable GenericTable { get; set; }

        /// <summary>Gets or sets whether the check of the last service is skipped.</summary>
        public bool IgnoreLastServiceId { get; set; }

        /// <summary>Sends the call.</summary>
        public TerminateGenericTableOutput TerminateGenericTableSync()
        {
            return new TerminateGenericTableOutput { GenericTable = TableServer.Terminate(this.GenericTable) };
        }
    }
}
