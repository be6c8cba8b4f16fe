// Stand-in for the platform's SDK: the lookup table service calls, handed to the in-process server.
namespace Torvonix.Foundation.BusinessOrchestration.TableManagement.OutputObjects
{
    using Torvonix.Foundation.BusinessObjects;

    /// <summary>The answer of a service that hands back a lookup table.</summary>
    public abstract class LookupTableOutput
    {
        /// <summary>Gets or sets the lookup table.</summary>
        public LookupTable LookupTable { get; set; }
    }

    /// <summary>The answer of CreateLookupTable.</summary>
    public class CreateLookupTableOutput : LookupTableOutput { }

    /// <summary>The answer of GetLookupTableByName.</summary>
    public class GetLookupTableByNameOutput : LookupTableOutput { }

    /// <summary>The answer of GetLookupTableById.</summary>
    public class GetLookupTableByIdOutput : LookupTableOutput { }

    /// <summary>The answer of AddLookupTableValues.</summary>
    public class AddLookupTableValuesOutput : LookupTableOutput { }

    /// <summary>The answer of TerminateLookupTable.</summary>
    public class TerminateLookupTableOutput : LookupTableOutput { }
}

namespace Torvonix.Foundation.BusinessOrchestration.TableManagement.InputObjects
{
    using Torvonix.Foundation.BusinessObjects;
    using Torvonix.Foundation.BusinessOrchestration.TableManagement.OutputObjects;
    using Torvonix.Foundation.Common.Base;
    using Torvonix.Foundation.Server;

    /// <summary>Creates a lookup table, unlocked.</summary>
    public class CreateLookupTableInput
    {
        /// <summary>Gets or sets the lookup table.</summary>
        public LookupTable LookupTable { get; set; }

        /// <summary>Sends the call.</summary>
        public CreateLookupTableOutput CreateLookupTableSync()
        {
            LookupTable table = Store.Copy(this.LookupTable);
            table.LockType = LookupTableLock.UnLocked;
            table.Values = new LookupTableValueCollection();
            return new CreateLookupTableOutput { LookupTable = GenericServer.Create(table) };
        }
    }

    /// <summary>Gets a lookup table by its name.</summary>
    public class GetLookupTableByNameInput
    {
        /// <summary>Gets or sets the name.</summary>
        public string Name { get; set; }

        /// <summary>Sends the call.</summary>
        public GetLookupTableByNameOutput GetLookupTableByNameSync()
        {
            return new GetLookupTableByNameOutput { LookupTable = (LookupTable)GenericServer.GetByName(new LookupTable(), this.Name) };
        }
    }

    /// <summary>Gets a lookup table by its Id.</summary>
    public class GetLookupTableByIdInput
    {
        /// <summary>Gets or sets the Id.</summary>
        public long Id { get; set; }

        /// <summary>Sends the call.</summary>
        public GetLookupTableByIdOutput GetLookupTableByIdSync()
        {
            return new GetLookupTableByIdOutput { LookupTable = (LookupTable)GenericServer.GetById(new LookupTable(), this.Id) };
        }
    }

    /// <summary>Adds values to a lookup table, each under a new Id.</summary>
    public class AddLookupTableValuesInput
    {
        /// <summary>Gets or sets the lookup table.</summary>
        public LookupTable LookupTable { get; set; }

        /// <summary>Gets or sets the values.</summary>
        public LookupTableValueCollection LookupTableValues { get; set; }

        /// <summary>Sends the call.</summary>
        public AddLookupTableValuesOutput AddLookupTableValuesSync()
        {
            LookupTable table = GenericServer.Change(this.LookupTable, stored =>
            {
                foreach (LookupTableValue value in Store.Copy(this.LookupTableValues))
                {
                    value.Id = Store.NextId();
                    stored.Values.Add(value);
                }
            });
            return new AddLookupTableValuesOutput { LookupTable = table };
        }
    }

    /// <summary>Terminates a lookup table.</summary>
    public class TerminateLookupTableInput
    {
        /// <summary>Gets or sets the lookup table.</summary>
        public LookupTable LookupTable { get; set; }

        /// <summary>Gets or sets whether the check of the last service is skipped.</summary>
        public bool IgnoreLastServiceId { get; set; }

        /// <summary>Sends the call.</summary>
        public TerminateLookupTableOutput TerminateLookupTableSync()
        {
            return new TerminateLookupTableOutput { LookupTable = GenericServer.SetState(this.LookupTable, UniversalState.Terminated) };
        }
    }
}
