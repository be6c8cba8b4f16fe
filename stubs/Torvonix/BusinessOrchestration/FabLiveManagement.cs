// Stand-in for the platform's SDK: the FabLive and the import and export service calls, handed to the in-process server.
namespace Torvonix.Foundation.BusinessOrchestration.FabLiveManagement.OutputObjects
{
    using System.Collections.ObjectModel;
    using Torvonix.Foundation.BusinessObjects;

    /// <summary>The answer of RemoveFabLive.</summary>
    public class RemoveFabLiveOutput
    {
    }

    /// <summary>The answer of ImportFabLive.</summary>
    public class ImportFabLiveOutput
    {
        /// <summary>Gets or sets the FabLives imported.</summary>
        public Collection<FabLive> FabLives { get; set; }
    }

    /// <summary>The answer of GetFabLive3DById.</summary>
    public class GetFabLive3DByIdOutput
    {
        /// <summary>Gets or sets the 3D FabLive.</summary>
        public FabLive3D FabLive3D { get; set; }
    }
}

namespace Torvonix.Foundation.BusinessOrchestration.FabLiveManagement.InputObjects
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using Torvonix.Foundation.BusinessObjects;
    using Torvonix.Foundation.BusinessOrchestration.FabLiveManagement.OutputObjects;
    using Torvonix.Foundation.Server;

    /// <summary>Takes a FabLive out.</summary>
    public class RemoveFabLiveInput
    {
        /// <summary>Gets or sets the FabLive.</summary>
        public FabLive FabLive { get; set; }

        /// <summary>Sends the call.</summary>
        public RemoveFabLiveOutput RemoveFabLiveSync()
        {
            Store.Remove(typeof(FabLive), this.FabLive.Id);
            return new RemoveFabLiveOutput();
        }
    }

    /// <summary>Creates the objects that an export holds; a name that is taken is replaced only when asked to.</summary>
    public class ImportFabLiveInput
    {
        /// <summary>Gets or sets the exported XML.</summary>
        public string Xml { get; set; }

        /// <summary>Gets or sets whether an object under a name that is taken replaces it.</summary>
        public bool OverrideIfExists { get; set; }

        /// <summary>Sends the call.</summary>
        public ImportFabLiveOutput ImportFabLiveSync()
        {
            return new ImportFabLiveOutput { FabLives = new Collection<FabLive>(FabLiveServer.Import(this.Xml, this.OverrideIfExists).OfType<FabLive>().ToList()) };
        }
    }

    /// <summary>Gets a 3D FabLive by its Id, with its layers.</summary>
    public class GetFabLive3DByIdInput
    {
        /// <summary>Gets or sets the 3D FabLive.</summary>
        public FabLive3D FabLive3D { get; set; }

        /// <summary>Sends the call.</summary>
        public GetFabLive3DByIdOutput GetFabLive3DByIdSync()
        {
            return new GetFabLive3DByIdOutput { FabLive3D = FabLiveServer.Get3D(this.FabLive3D) };
        }
    }
}

namespace Torvonix.Foundation.BusinessOrchestration.ImportExportManagement.OutputObjects
{
    /// <summary>The answer of ExportObjects.</summary>
    public class ExportObjectsOutput
    {
        /// <summary>Gets or sets the objects as XML.</summary>
        public string Xml { get; set; }
    }
}

namespace Torvonix.Foundation.BusinessOrchestration.ImportExportManagement.InputObjects
{
    using Torvonix.Foundation.BusinessOrchestration.ImportExportManagement.OutputObjects;
    using Torvonix.Foundation.Common.Base;
    using Torvonix.Foundation.Server;

    /// <summary>Exports objects as XML.</summary>
    public class ExportObjectsInput
    {
        /// <summary>Gets or sets the objects.</summary>
        public CoreBaseCollection Objects { get; set; }

        /// <summary>Sends the call.</summary>
        public ExportObjectsOutput ExportObjectsSync()
        {
            return new ExportObjectsOutput { Xml = FabLiveServer.Export(this.Objects) };
        }
    }
}
