// Stand-in for the platform's SDK: the automation objects of Connect IoT, from protocols and drivers to the instances that run them.
namespace Torvonix.Foundation.BusinessObjects
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// A versioned automation protocol: a driver package at one of its published versions.
    /// </summary>
    public class AutomationProtocol : EntityVersion
    {
        /// <summary>Gets or sets the type, a value of the AutomationProtocolType lookup table.</summary>
        public string Type { get; set; }

        /// <summary>Gets or sets the driver package.</summary>
        public string Package { get; set; }

        /// <summary>Gets or sets the version of the driver package.</summary>
        public string PackageVersion { get; set; }
    }

    /// <summary>
    /// A versioned driver definition: a protocol applied to the objects of an entity type.
    /// </summary>
    public class AutomationDriverDefinition : EntityVersion
    {
        /// <summary>Gets or sets the type.</summary>
        public string Type { get; set; }

        /// <summary>Gets or sets the protocol.</summary>
        public AutomationProtocol AutomationProtocol { get; set; }

        /// <summary>Gets or sets the entity type of the objects it applies to.</summary>
        public EntityType ObjectType { get; set; }
    }

    /// <summary>
    /// A versioned controller: workflows run over driver definitions for the objects of an entity type.
    /// </summary>
    public class AutomationController : EntityVersion
    {
        /// <summary>Gets or sets the type.</summary>
        public string Type { get; set; }

        /// <summary>Gets or sets the version of the controller package.</summary>
        public string ControllerPackageVersion { get; set; }

        /// <summary>Gets or sets the entity type of the objects it applies to.</summary>
        public EntityType ObjectType { get; set; }

        /// <summary>Gets or sets the workflows.</summary>
        public AutomationWorkflowCollection Workflows { get; set; }

        /// <summary>Gets or sets the driver definitions that it uses, in order.</summary>
        public AutomationControllerDriverDefinitionCollection ControllerDriverDefinitions { get; set; }
    }

    /// <summary>
    /// A workflow of a controller.
    /// </summary>
    public class AutomationWorkflow : Entity
    {
        /// <summary>Gets or sets the name shown.</summary>
        public string DisplayName { get; set; }
    }

    /// <summary>
    /// A collection of workflows.
    /// </summary>
    public class AutomationWorkflowCollection : Collection<AutomationWorkflow>
    {
    }

    /// <summary>
    /// A driver definition as a controller uses it.
    /// </summary>
    public class AutomationControllerDriverDefinition : Entity
    {
        /// <summary>Gets or sets the name shown.</summary>
        public string DisplayName { get; set; }

        /// <summary>Gets or sets the place among the controller's driver definitions, from 1 up.</summary>
        public int Order { get; set; }

        /// <summary>Gets or sets the driver definition.</summary>
        public AutomationDriverDefinition AutomationDriverDefinition { get; set; }
    }

    /// <summary>
    /// A collection of a controller's driver definitions.
    /// </summary>
    public class AutomationControllerDriverDefinitionCollection : Collection<AutomationControllerDriverDefinition>
    {
    }

    /// <summary>
    /// A manager: the running host of controller and driver instances, at a logical address.
    /// </summary>
    public class AutomationManager : Entity
    {
        /// <summary>Gets or sets the type.</summary>
        public string Type { get; set; }

        /// <summary>Gets or sets the logical address.</summary>
        public string LogicalAddress { get; set; }
    }

    /// <summary>
    /// A controller run by a manager for one object.
    /// </summary>
    public class AutomationControllerInstance : Entity
    {
        /// <summary>Gets or sets the controller.</summary>
        public AutomationController AutomationController { get; set; }

        /// <summary>Gets or sets the manager.</summary>
        public AutomationManager AutomationManager { get; set; }

        /// <summary>Gets or sets the object that it runs for.</summary>
        public Entity ObjectId { get; set; }

        /// <summary>Gets or sets the entity type of that object.</summary>
        public EntityType ObjectType { get; set; }

        /// <summary>Gets or sets the driver instances.</summary>
        public AutomationDriverInstanceCollection AutomationDriverInstanceCollection { get; set; }
    }

    /// <summary>
    /// A driver of a controller instance, run by a manager for one object.
    /// </summary>
    public class AutomationDriverInstance : Entity
    {
        /// <summary>Gets or sets the type.</summary>
        public string Type { get; set; }

        /// <summary>Gets or sets the manager.</summary>
        public AutomationManager AutomationManager { get; set; }

        /// <summary>Gets or sets the controller instance.</summary>
        public AutomationControllerInstance AutomationControllerInstance { get; set; }

        /// <summary>Gets or sets the controller's driver definition that it runs.</summary>
        public AutomationControllerDriverDefinition AutomationControllerDriverDefinition { get; set; }

        /// <summary>Gets or sets the Id of the object that it runs for.</summary>
        public long ObjectId { get; set; }

        /// <summary>Gets or sets the entity type of that object.</summary>
        public EntityType ObjectType { get; set; }
    }

    /// <summary>
    /// A collection of driver instances.
    /// </summary>
    public class AutomationDriverInstanceCollection : Collection<AutomationDriverInstance>
    {
    }
}
