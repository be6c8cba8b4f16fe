/*
 * Builds a chain of connection configuration objects on the server for tests and removes them
 * again. Setup creates a base change set and registers the "General" lookup value.
 * SetupIoTFullScenario fetches protocol data for a package version chosen from the npm registry,
 * then creates and approves the protocol. Depending on three nested flags, it goes on to a driver
 * definition, a controller and finally a manager with controller and driver instances. Each
 * created object replaces the matching property with the server's copy, and TearDown terminates
 * those properties, dependents first, after restoring any entity type flag the setup switched on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.BusinessOrchestration.ConnectIoTManagement.InputObjects;
using Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.InputObjects;
using Torvonix.Foundation.BusinessOrchestration.EntityTypeManagement.InputObjects;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TestScenarios.ChangeSetScenario;
using TestScenarios.GenericServicesScenario;
using TestScenarios.Others;

namespace TestScenarios
{
    /// <summary>
    /// Scenario for connect IoT
    /// </summary>
    public class ConnectIoTScenario
    {
        /// <summary>Gets and sets the property DefaultPackage</summary>
        public string DefaultPackage { get; set; } = "@criticalmanufacturing/connect-iot-driver-ble";

        /// <summary>Gets and sets the property DefaultPackageVersion</summary>
        public string DefaultPackageVersion { get; set; } = "1.0.0-8";
        
        /// <summary>Gets or sets the ChangeSet</summary>
        public ChangeSet ChangeSet { get; private set; }

        /// <summary>
        /// Gets and Sets the Default Change Set used on Automation Protocol
        /// </summary>
        public ChangeSetBOScenario AutomationProtocolChangeSetScenario { get; set; }

        /// <summary>
        /// Gets and Sets the Default Change Set used on Automation Driver Definition
        /// </summary>
        public ChangeSetBOScenario AutomationDriverDefinitionChangeSetScenario { get; set; }

        /// <summary>
        /// Gets and Sets the Default Change Set used on Automation Controller
        /// </summary>
        public ChangeSetBOScenario AutomationControllerChangeSetScenario { get; set; }

        /// <summary>
        /// Gets and Sets the Default Automation Protocol
        /// </summary>
        public AutomationProtocol AutomationProtocol { get; set; }
        
        /// <summary>
        /// Gets and Sets the Default Automation Driver Definition
        /// </summary>
        public AutomationDriverDefinition AutomationDriverDefinition { get; set; }
        
        /// <summary>
        /// Gets and Sets the Default Automation Controller
        /// </summary>
        public AutomationController AutomationController { get; set; }
        
        /// <summary>
        /// Gets and Sets the Default Automation Controller Instance
        /// </summary>
        public AutomationControllerInstance AutomationControllerInstance { get; set; }
        
        /// <summary>
        /// Gets and Sets the Default Automation Driver Instance
        /// </summary>
        public AutomationDriverInstance AutomationDriverInstance { get; set; }
        
        /// <summary>
        /// Gets and Sets the Default Automation Manager
        /// </summary>
        public AutomationManager AutomationManager { get; set; }

        /// <summary>
        /// Gets and Sets the Default External Entity Instance for typing
        /// </summary>
        public Entity EntityInstance { get; set; }
        
        /// <summary>
        /// Gets and Sets the Default External Entity type for typing
        /// </summary>
        public EntityType EntityType { get; set; }

        /// <summary>Gets or sets the LogicalAddress</summary>
        public string LogicalAddress { get; set; } = $"Z_LogicalAddress_{Guid.NewGuid()}";

        
        /// <summary>
        /// Holds the entity type only when SetupIoTFullScenario had to switch its ConnectIoTEnabled
        /// flag on. TearDown uses it to switch the flag back, so a type that was already enabled is
        /// left untouched.
        /// </summary>
        private EntityType entityTypeChanged = null;

        /// <summary>Flag to specify if should create automation driver definition</summary>
        public bool IsToCreateAutomationDriverDefinition { get; set; }

        /// <summary>Flag to specify if should create automation controller</summary>
        public bool IsToCreateAutomationController { get; set; }

        /// <summary>Flag to specify if should create automation controller instance</summary>
        public bool IsToCreateAutomationControllerInstance { get; set; }

        /// <summary>
        /// Get Valid Version For Package
        /// </summary>
        /// <param name="package">Package</param>
        public static string GetValidVersionForPackage(string package)
        {
            // Asks the server for the published versions of this one package; the result maps each
            // requested package name to its list of version strings.
            Dictionary<string, List<string>> packageVersions =
                new GetNpmPackageVersionsInput()
                {
                    PackageNames = new Collection<string>
                    {
                        package
                    }
                }.GetNpmPackageVersionsSync().PackageVersions;

            // Each check guards the lookup that follows: a null map, a missing key, a null list or
            // an empty list all lead to null rather than an exception.
            if (packageVersions != null && packageVersions.ContainsKey(package) && packageVersions[package] != null &&
                packageVersions[package].Count > 0)
            {
                // Takes the last entry of the list, e.g. for ["1.0.0", "1.1.0"] the result is
                // "1.1.0"; which version that is depends on the order the server returns.
                return packageVersions[package][packageVersions[package].Count - 1];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Get Automation Protocol Data
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="packageVersion">package version</param>
        public static AutomationProtocol GetAutomationProtocolData(string package, string packageVersion = null)
        {
            // A version is looked up only when none is given; an explicit version is passed
            // through unchecked.
            if (packageVersion == null)
            {
                packageVersion = GetValidVersionForPackage(package);
                if (String.IsNullOrEmpty(packageVersion))
                {
                    // Fails the running test with the package name when the lookup returned null
                    // or empty, since protocol data cannot be requested without a version.
                    Assert.Fail($"No versions found for package {package}");
                }
            }
            GetAutomationProtocolDataInput getAutomationProtocolDataInput = new GetAutomationProtocolDataInput
            {
                Package = package,
                PackageVersion = packageVersion
            };
            
            // Returns the protocol data as the server builds it; unlike the instance overload, no
            // name, change set or type is filled in here.
            return getAutomationProtocolDataInput.GetAutomationProtocolDataSync().AutomationProtocol;
        }

        /// <summary>
        /// Setup Data
        /// </summary>
        public void Setup()
        {
            // Registers "General" as an allowed protocol type. The same value is used as Type for
            // the protocol, driver definition, controller, manager and driver instance created
            // later, so Setup should run before SetupIoTFullScenario.
            LookupTableScenario.AddLookupTableValues("AutomationProtocolType",
                new string[]
                {
                    "General"
                });

            // Creates a fresh change set whose object is kept in ChangeSet and assigned to the
            // protocol by GetAutomationProtocolData.
            ChangeSetBOScenario defaultChangeTracking = new ChangeSetBOScenario();
            defaultChangeTracking.Setup();
            this.ChangeSet = defaultChangeTracking.ChangeSet;
        }

        /// <summary>
        /// Setup the full scenario of an IoT
        /// </summary>
        public void SetupIoTFullScenario()
        {
            // Uses the instance overload, which resolves the version from DefaultPackage and
            // DefaultPackageVersion and gives the protocol a unique name.
            AutomationProtocol = GetAutomationProtocolData();

            // The protocol's change set scenario is created here only if the caller did not supply
            // one. The driver definition and controller change set scenarios are not created in
            // this method and must be set beforehand when their flags are on.
            if (AutomationProtocolChangeSetScenario == null)
            {
                AutomationProtocolChangeSetScenario = new ChangeSetBOScenario();
                AutomationProtocolChangeSetScenario.Setup();
            }

            // Replaces the change set that GetAutomationProtocolData assigned, so the protocol is
            // approved through this scenario's own change set.
            AutomationProtocol.ChangeSet = AutomationProtocolChangeSetScenario.ChangeSet;

            // Keeps the server's returned copy, which carries the Id needed for the reload below
            // and for TearDown.
            AutomationProtocol = new CreateObjectInput
            {
                Object = AutomationProtocol
            }.CreateObjectSync().Object as AutomationProtocol;

            // Request, approve, then reload: approval follows the request, and the reload
            // refreshes the change set scenario's local data after its state changed on the
            // server.
            AutomationProtocolChangeSetScenario.RequestApproval();
            AutomationProtocolChangeSetScenario.ApproveChangeSet();
            AutomationProtocolChangeSetScenario.ReloadAllChangeSetData();

            // Reads the protocol back by Id two levels deep. The property then holds its state
            // after approval, including related data, before the driver definition references it.
            AutomationProtocol = new GetObjectByIdInput
            {
                Id = AutomationProtocol.Id,
                LevelsToLoad = 2,
                Type = new AutomationProtocol()
            }.GetObjectByIdSync().Instance as AutomationProtocol;

            // The three flags are nested: the controller is built only together with a driver
            // definition, and the instances only with a controller. An inner flag therefore has no
            // effect when an outer one is false.
            if (IsToCreateAutomationDriverDefinition)
            {
                // Needs EntityType with its Name set; the type is read fresh by name so that its
                // current ConnectIoTEnabled value is checked.
                var entityType = EntityTypeScenario.GetEntityTypeByName(EntityType.Name);
                if(!entityType.ConnectIoTEnabled)
                {
                    // The type is enabled before definitions and controllers target it. The
                    // updated type returned by the server replaces the local one and is remembered
                    // for TearDown.
                    entityType.ConnectIoTEnabled = true;
                    entityType = new FullUpdateEntityTypeInput()
                    {
                        EntityType = entityType
                    }.FullUpdateEntityTypeSync().EntityType;
                    entityTypeChanged = entityType;
                }

                // Uses the approved protocol and the entity type from above; the Guid in the name
                // keeps repeated runs from colliding.
                AutomationDriverDefinition = new AutomationDriverDefinition()
                {
                    Name = $"Z_AutomationDriverDefinition_{Utilities.NewGuid()}",
                    ChangeSet = AutomationDriverDefinitionChangeSetScenario.ChangeSet,
                    AutomationProtocol = AutomationProtocol,
                    ObjectType = entityType,
                    Type = "General"
                };

                AutomationDriverDefinition = new CreateObjectInput
                {
                    Object = AutomationDriverDefinition
                }.CreateObjectSync().Object as AutomationDriverDefinition;

                // Approved through its own change set in the same request, approve, reload order
                // as the protocol.
                AutomationDriverDefinitionChangeSetScenario.RequestApproval();
                AutomationDriverDefinitionChangeSetScenario.ApproveChangeSet();
                AutomationDriverDefinitionChangeSetScenario.ReloadAllChangeSetData();

                // Reloads the definition three levels deep so its items are present; the
                // controller below links to this loaded object.
                AutomationDriverDefinition = new LoadAutomationDriverDefinitionItemsInput()
                {
                    AutomationDriverDefinition = AutomationDriverDefinition,
                    LevelsToLoad = 3
                }.LoadAutomationDriverDefinitionItemsSync().AutomationDriverDefinition;
                
                if (IsToCreateAutomationController)
                {
                    // The controller is given one workflow, built here without being saved on its
                    // own.
                    var automationWorkflow = new AutomationWorkflow()
                    {
                        Name = $"Z_AutomationWorkflow_{Utilities.NewGuid()}",
                        DisplayName = "Workflow"
                    };
                    
                    // The controller targets the same entity type and has a single driver
                    // definition entry with Order 1. The driver instance later picks that entry as
                    // ControllerDriverDefinitions[0].
                    AutomationController = new AutomationController()
                    {
                        Name = $"Z_AutomationController_{Utilities.NewGuid()}",
                        ChangeSet = AutomationControllerChangeSetScenario.ChangeSet,
                        ControllerPackageVersion = "1.0.0-8",
                        ObjectType = entityType,
                        Workflows = new AutomationWorkflowCollection
                        {
                            automationWorkflow
                        },
                        Type = "General",
                        ControllerDriverDefinitions = new AutomationControllerDriverDefinitionCollection
                        {
                            new AutomationControllerDriverDefinition
                            {
                                AutomationDriverDefinition = AutomationDriverDefinition,
                                DisplayName = "AutomationControllerDriverDefinition",
                                Name = Utilities.NewGuid(),
                                Order = 1
                            }
                        }
                    };

                    AutomationController = new CreateObjectInput
                    {
                        Object = AutomationController
                    }.CreateObjectSync().Object as AutomationController;

                    // Approved the same way as the definition, using the controller change set
                    // scenario.
                    AutomationControllerChangeSetScenario.RequestApproval();
                    AutomationControllerChangeSetScenario.ApproveChangeSet();
                    AutomationControllerChangeSetScenario.ReloadAllChangeSetData();

                    // Loaded five levels deep so the driver definition entries are reachable
                    // through AutomationController.ControllerDriverDefinitions when the driver
                    // instance is built.
                    AutomationController = new LoadAutomationControllerItemsInput()
                    {
                        AutomationController = AutomationController,
                        LevelsToLoad = 5
                    }.LoadAutomationControllerItemsSync().AutomationController;
                    
                    if (IsToCreateAutomationControllerInstance)
                    {
                        // The manager is saved on its own first, because both the controller
                        // instance and the driver instance reference it. It carries
                        // LogicalAddress, which holds a fresh Guid for each scenario object.
                        AutomationManager = new AutomationManager()
                        {
                            Name = $"Z_AutomationControllerInstance{Guid.NewGuid()}",
                            LogicalAddress = LogicalAddress,
                            Type = "General"
                        };

                        AutomationManager = new CreateObjectInput
                        {
                            Object = AutomationManager
                        }.CreateObjectSync().Object as AutomationManager;

                        // Requires EntityInstance to be set: the controller instance takes the
                        // entity object itself, and the driver instance below takes its Id.
                        AutomationControllerInstance = new AutomationControllerInstance()
                        {
                            Name = $"Z_AutomationControllerInstance{Guid.NewGuid()}",
                            AutomationController = AutomationController,
                            AutomationManager = AutomationManager,
                            ObjectId = EntityInstance,
                            ObjectType = entityType
                        };

                        AutomationDriverInstance = new AutomationDriverInstance()
                        {
                            Name = $"Z_AutomationDriverInstance{Guid.NewGuid()}",
                            AutomationManager = AutomationManager,
                            AutomationControllerInstance = AutomationControllerInstance,
                            AutomationControllerDriverDefinition = AutomationControllerInstance.AutomationController.ControllerDriverDefinitions[0],
                            ObjectId = EntityInstance.Id,
                            ObjectType = entityType,
                            Type = "General"
                        };

                        // Creates the controller instance together with its one driver instance in
                        // a single call; the call's output is not read.
                        new CreateAutomationControllerInstanceInput()
                        {
                            AutomationControllerInstance = AutomationControllerInstance,
                            AutomationDriverInstanceCollection = new AutomationDriverInstanceCollection()
                            {
                                AutomationDriverInstance
                            }
                        }.CreateAutomationControllerInstanceSync();

                        // Both are read back by their Guid-based names instead, so the properties
                        // hold server copies that TearDown can terminate.
                        AutomationControllerInstance = GenericGetsScenario.GetObjectByName<AutomationControllerInstance>(AutomationControllerInstance.Name);
                        AutomationDriverInstance =
                            GenericGetsScenario.GetObjectByName<AutomationDriverInstance>(AutomationDriverInstance.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Get Automation Protocol Data
        /// </summary>
        public AutomationProtocol GetAutomationProtocolData()
        {
            // Starts from DefaultPackageVersion and changes it only when the registry does not
            // list that version.
            var packageVersion = DefaultPackageVersion;
            try
            {
                Dictionary<string, List<string>> packageVersions =
                new GetNpmPackageVersionsInput()
                {
                    PackageNames = new Collection<string>
                    {
                        DefaultPackage
                    }
                }.GetNpmPackageVersionsSync().PackageVersions;

                // A null map throws inside the try as well; that case, a missing key, and a null
                // or empty list all end in the catch below.
                if (!packageVersions.ContainsKey(DefaultPackage) || (packageVersions[DefaultPackage] == null || packageVersions[DefaultPackage].Count == 0))
                {
                    throw new Exception();
                }
                else
                {
                    if (!packageVersions[DefaultPackage].Contains(DefaultPackageVersion))
                    {
                        // Falls back to the last listed version, e.g. default "2.0.0" against
                        // ["1.0.0", "1.1.0"] gives "1.1.0".
                        packageVersion = packageVersions[DefaultPackage][packageVersions[DefaultPackage].Count - 1];
                    }                   
                }
            }
            catch
            {
                // Any failure of the lookup, including the exception thrown above, becomes a
                // failed test naming the package.
                Assert.Fail($"Failed to fetch versions for package {DefaultPackage} . Maybe it don't exist ?");
            }
            var getAutomationProtocolDataInput = new GetAutomationProtocolDataInput
            {
                Package = DefaultPackage,
                PackageVersion = packageVersion
            };

            var automationProtocol = getAutomationProtocolDataInput.GetAutomationProtocolDataSync().AutomationProtocol;
            // A unique name and description make each run create a distinct protocol.
            automationProtocol.Name = $"Z_AutomationProtocol_{Utilities.NewGuid()}";
            automationProtocol.Description = Utilities.NewGuid();

            // Uses the change set from Setup; it is null if Setup has not run, and
            // SetupIoTFullScenario replaces it in any case.
            automationProtocol.ChangeSet = this.ChangeSet;

            automationProtocol.Type = "General";
            // Package and version are set to the same values used for the request.
            automationProtocol.Package = DefaultPackage;
            automationProtocol.PackageVersion = packageVersion;

            return automationProtocol;
        }
        
        /// <summary>
        /// TearDown
        /// </summary>
        public void TearDown()
        {
            // The entity type flag is restored first, and only if this scenario changed it.
            if (this.entityTypeChanged != null)
            {
                this.entityTypeChanged.ConnectIoTEnabled = false;
                new FullUpdateEntityTypeInput()
                {
                    EntityType = entityTypeChanged
                }.FullUpdateEntityTypeSync();
            }
            
            // Objects are terminated in reverse order of dependency: controller instance,
            // controller, driver definition, protocol, then the entity instance. Each step is
            // skipped when its property is null, for example when a flag stopped the setup early.
            if (AutomationControllerInstance != null)
            {
                // Loaded related objects are cleared on the local copy before terminating, leaving
                // only the instance's own data in the request.
                AutomationControllerInstance.AutomationController = null;
                AutomationControllerInstance.AutomationDriverInstanceCollection = null;
                AutomationControllerInstance.AutomationManager = null;

                new TerminateObjectInput
                {
                    Object = AutomationControllerInstance
                }.TerminateObjectSync();
            }
            
            if (AutomationController != null)
            {
                // The controller is handled the same way: its driver definition entries and
                // workflows are dropped from the local object before it is terminated.
                AutomationController.ControllerDriverDefinitions = null;
                AutomationController.Workflows = null;
                new TerminateObjectInput
                {
                    Object = AutomationController
                }.TerminateObjectSync();
            }

            if (AutomationDriverDefinition != null)
            {
                // The definition's link to the protocol is cleared before terminating, and the
                // protocol itself is terminated after it.
                AutomationDriverDefinition.AutomationProtocol = null;
                new TerminateObjectInput
                {
                    Object = AutomationDriverDefinition
                }.TerminateObjectSync();
            }
            
            if (AutomationProtocol != null)
            {
                new TerminateObjectInput
                {
                    Object = AutomationProtocol
                }.TerminateObjectSync();
            }

            // EntityInstance is terminated here even though the caller supplies it and this class
            // does not create it.
            if (EntityInstance != null)
            {
                new TerminateObjectInput
                {
                    Object = EntityInstance
                }.TerminateObjectSync();
            }
        }
    }
}
