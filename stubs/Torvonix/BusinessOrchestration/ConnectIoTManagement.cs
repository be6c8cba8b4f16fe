// Stand-in for the platform's SDK: the Connect IoT service calls, handed to the in-process server.
namespace Torvonix.Foundation.BusinessOrchestration.ConnectIoTManagement.OutputObjects
{
    using System.Collections.Generic;
    using Torvonix.Foundation.BusinessObjects;

    /// <summary>The answer of GetNpmPackageVersions.</summary>
    public class GetNpmPackageVersionsOutput
    {
        /// <summary>Gets or sets the published versions, oldest first, by package name.</summary>
        public Dictionary<string, List<string>> PackageVersions { get; set; }
    }

    /// <summary>The answer of GetAutomationProtocolData.</summary>
    public class GetAutomationProtocolDataOutput
    {
        /// <summary>Gets or sets the protocol, not stored.</summary>
        public AutomationProtocol AutomationProtocol { get; set; }
    }

    /// <summary>The answer of LoadAutomationDriverDefinitionItems.</summary>
    public class LoadAutomationDriverDefinitionItemsOutput
    {
        /// <summary>Gets or sets the driver definition.</summary>
        public AutomationDriverDefinition AutomationDriverDefinition { get; set; }
    }

    /// <summary>The answer of LoadAutomationControllerItems.</summary>
    public class LoadAutomationControllerItemsOutput
    {
        /// <summary>Gets or sets the controller with its workflows and driver definitions.</summary>
        public AutomationController AutomationController { get; set; }
    }

    /// <summary>The answer of CreateAutomationControllerInstance.</summary>
    public class CreateAutomationControllerInstanceOutput { }
}

namespace Torvonix.Foundation.BusinessOrchestration.ConnectIoTManagement.InputObjects
{
    using System.Collections.ObjectModel;
    using Torvonix.Foundation.BusinessObjects;
    using Torvonix.Foundation.BusinessOrchestration.ConnectIoTManagement.OutputObjects;
    using Torvonix.Foundation.Server;

    /// <summary>Gets the published versions of driver packages.</summary>
    public class GetNpmPackageVersionsInput
    {
        /// <summary>Gets or sets the package names.</summary>
        public Collection<string> PackageNames { get; set; }

        /// <summary>Sends the call.</summary>
        public GetNpmPackageVersionsOutput GetNpmPackageVersionsSync()
        {
            return new GetNpmPackageVersionsOutput { PackageVersions = ConnectIoTServer.GetPackageVersions(this.PackageNames) };
        }
    }

    /// <summary>Builds an automation protocol for a version of a driver package.</summary>
    public class GetAutomationProtocolDataInput
    {
        /// <summary>Gets or sets the package name.</summary>
        public string Package { get; set; }

        /// <summary>Gets or sets the package version.</summary>
        public string PackageVersion { get; set; }

        /// <summary>Sends the call.</summary>
        public GetAutomationProtocolDataOutput GetAutomationProtocolDataSync()
        {
            return new GetAutomationProtocolDataOutput { AutomationProtocol = ConnectIoTServer.GetProtocolData(this.Package, this.PackageVersion) };
        }
    }

    /// <summary>Loads a driver definition with its items.</summary>
    public class LoadAutomationDriverDefinitionItemsInput
    {
        /// <summary>Gets or sets the driver definition.</summary>
        public AutomationDriverDefinition AutomationDriverDefinition { get; set; }

        /// <summary>Gets or sets how deep related objects are loaded.</summary>
        public int LevelsToLoad { get; set; }

        /// <summary>Sends the call.</summary>
        public LoadAutomationDriverDefinitionItemsOutput LoadAutomationDriverDefinitionItemsSync()
        {
            return new LoadAutomationDriverDefinitionItemsOutput { AutomationDriverDefinition = (AutomationDriverDefinition)GenericServer.GetById(this.AutomationDriverDefinition, this.AutomationDriverDefinition.Id) };
        }
    }

    /// <summary>Loads a controller with its workflows and driver definitions.</summary>
    public class LoadAutomationControllerItemsInput
    {
        /// <summary>Gets or sets the controller.</summary>
        public AutomationController AutomationController { get; set; }

        /// <summary>Gets or sets how deep related objects are loaded.</summary>
        public int LevelsToLoad { get; set; }

        /// <summary>Sends the call.</summary>
        public LoadAutomationControllerItemsOutput LoadAutomationControllerItemsSync()
        {
            return new LoadAutomationControllerItemsOutput { AutomationController = (AutomationController)GenericServer.GetById(this.AutomationController, this.AutomationController.Id) };
        }
    }

    /// <summary>Creates a controller instance with its driver instances.</summary>
    public class CreateAutomationControllerInstanceInput
    {
        /// <summary>Gets or sets the controller instance.</summary>
        public AutomationControllerInstance AutomationControllerInstance { get; set; }

        /// <summary>Gets or sets the driver instances.</summary>
        public AutomationDriverInstanceCollection AutomationDriverInstanceCollection { get; set; }

        /// <summary>Sends the call.</summary>
        public CreateAutomationControllerInstanceOutput CreateAutomationControllerInstanceSync()
        {
            ConnectIoTServer.CreateControllerInstance(this.AutomationControllerInstance, this.AutomationDriverInstanceCollection);
            return new CreateAutomationControllerInstanceOutput();
        }
    }
}
