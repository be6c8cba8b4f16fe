using Torvonix.Foundation.BusinessObjects;
using System;
using Torvonix.Foundation.Common.Base;

namespace TestScenarios.ChecklistScenario
{
    /// <summary>
    /// Checklist scenario that allows specify scenarios for version creation and how the version will be sent
    /// </summary>
    [Microsoft.VisualStudio.TestTools.UnitTesting.TestClass]
    public class ChecklistVersionReUseObjectsScenario
    {
        /// <summary>Checklist</summary>
        public Checklist Checklist { get; set; }
        /// <summary>How we want to load the Checklist </summary>
        public AvailableChecklistsVersion ReUseChecklistVersion { get; set; }
       
        /// <summary>order counter</summary>
        /// <remarks>Will be incremented when multiple checklist versions are created to guarantee items order</remarks>
        public int order { get; set; }

        /// <summary>
        /// The Available Checklsits versions that can be retrived/created are:
        /// </summary>
        public enum AvailableChecklistsVersion
        {
            /// <summary>
            /// Gets the predefined Checklist Version if exists, otherwise creates the same version of the predefined Checklist Version
            /// </summary> 
            Default,
            /// <summary>
            /// Creates a new Checklist Version
            /// </summary> 
            CreateNew,
            /// <summary>
            /// It will not Load a Checklist version
            /// </summary> 
            None
        }

        /// <summary>
        /// ChecklistScenario Constructor
        /// </summary>
        public ChecklistVersionReUseObjectsScenario()
        {
            //at least it should start on 1
            order = 1;
        }


        /// <summary>
        /// This method will generate a new Check list and will associate a Manual Task on it
        /// </summary>
        /// <returns>The Checklist created</returns>
        private static Checklist CreateNewCheckList()
        {
            //Create the Checklist just
            ChecklistScenario cklScenario = new ChecklistScenario
            {
                ChecklistName = string.Format("CL{0}", Utilities.GetUniqueKey()),
                ReUseChecklistOption = ChecklistVersionReUseObjectsScenario.AvailableChecklistsVersion.CreateNew,
                MakeEffective = true,
                ChecklistItemCol = new ChecklistItemCollection() {CreateChecklistItemManualTask(true)},
                Checklist = null
            };
            //set it up
            cklScenario.Setup();

            //Return the Checklist created
            return cklScenario.Checklist;
        }

        /// <summary>
        /// This method will helper function to create a default checklist
        /// </summary>
        /// <returns>The Checklist created</returns>
        private static Checklist GetDefaultChecklist()
        {
            //create the Default Checklist Name           
            string defaultChecklistName = "TestScenariosDefaultChecklist6"; // that means Default Checklist Version 6, if you change affected tests scenarios that use it, change it here

            //We try to Get the Checklist Version by name, null is returned if there is not such
            Checklist existingChecklist = GetChecklistVersionByName(defaultChecklistName);

            // The default checklist is shared across tests by its fixed name, so an existing one
            // is reused rather than recreated; its items are whatever the first creator gave it.
            if (existingChecklist != null)
            {
                return existingChecklist;
            }

            //If it does not exist, do the default way of Checklist Version creation           
            ChecklistScenario checklistScenario = new ChecklistScenario
            {
                ChecklistItemCol = new ChecklistItemCollection
                {
                    CreateChecklistItemManualTask(isOptional: false, isFloating: true),
                    CreateChecklistItemManualAction(isOptional: false, isFloating: true),
                    CreateChecklistItemAutomaticAction(),
                },
                ReUseChecklistOption = ChecklistVersionReUseObjectsScenario.AvailableChecklistsVersion.CreateNew,
                MakeEffective = true,
                ChecklistName = "TestScenariosDefaultChecklist6" //That means Default Checklist Version 6, if you change affected tests scenarios that use it, change it here
            };
            //Call setup so the logic will be the same has the construction of a ChecklistScenario being called for each Test
            checklistScenario.Setup();

            //Return the Checklist
            return checklistScenario.Checklist;
        }

        /// <summary>
        /// Get Checklist version by name, will try to return a Checklist Version if it exist, if not, you will not receive a Checklist Version.
        /// </summary>
        /// <param name="checklistName">The Checklist name that you want to get the latest version</param>
        /// <returns>A Checklist Version in case it exists, null otherwise</returns>
        private static Checklist GetChecklistVersionByName(string checklistName)
        {
            // Any failure of the lookup, including a missing name, is treated as absent so the
            // caller falls back to creating the checklist.
            try
            {
                //Try to retrieve the Checklist version to use it
                return GenericServicesScenario.GenericGetsScenario.GetObjectByName<Checklist>(checklistName);
            }
            catch
            {
                //If exception occurred, no Checklist is returned
                return null;
            }
        }

        /// <summary>
        /// Helper function for creation of rules
        /// </summary>
        /// <returns>rule created</returns>
        private static Rule CreateRule()
        {          
            // Each action item gets its own freshly created rule in the General scope, so every
            // call makes a server-side rule that is not removed here.
            RuleScenario.RuleBOScenario ruleBOScenario = new RuleScenario.RuleBOScenario()
            {
                Scope = "General"
            };
            ruleBOScenario.Setup();
            return ruleBOScenario.Rule;
        }

        /// <summary>
        /// Setup method to run before every test
        /// </summary>
        public void Setup()
        {
            //Verify what is specified for que Checklist 
            switch (ReUseChecklistVersion)
            {
                // None, or any value not listed, leaves Checklist untouched, so a checklist
                // assigned before Setup is kept.
                case AvailableChecklistsVersion.Default:
                    //Get the Predefined Version so it can be used
                    //In case it does not exist, it will be created using the Create New Way
                    Checklist = GetDefaultChecklist();
                    break;
                case AvailableChecklistsVersion.CreateNew:
                    //call logic to create a new Checklist
                    Checklist = CreateNewCheckList();
                    break;
            }
        }

        /// <summary>
        /// Tear down method to run after every test
        /// </summary>
        public void TearDown()
        {
            // The shared default checklist is kept for the next tests, and an already terminated
            // checklist is skipped; IgnoreLastServiceId lets the terminate go through even if the
            // object changed since it was loaded.
            if (ReUseChecklistVersion != AvailableChecklistsVersion.Default && Checklist != null && Checklist.UniversalState != UniversalState.Terminated)
            {
                new Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.InputObjects.TerminateObjectInput { Object = Checklist, IgnoreLastServiceId = true }.TerminateObjectSync();
            }
        }

        /// <summary>
        /// Creates a Checklist Item of Task
        /// </summary>
        /// <returns>The Checklist Item with a Task Activity</returns>       
        public static ChecklistItem CreateChecklistItemManualTask()
        {
            // Defaults to a mandatory, non-floating item, which therefore gets Order 1.
            return CreateChecklistItemManualTask(false, false);
        }

        /// <summary>
        /// Creates a Checklist Item of Task
        /// </summary>
        /// <param name="isOptional">If the checklist item is optional</param>
        /// <returns>The Checklist Item with a Task Activity</returns>       
        public static ChecklistItem CreateChecklistItemManualTask(bool isOptional)
        {
            return CreateChecklistItemManualTask(isOptional, false);
        }

        /// <summary>
        /// Creates a Checklist Item of Task
        /// </summary>
        /// <param name="isOptional">If the checklist item is optional</param>
        /// <param name="isFloating">If the checklist item is floating</param>
        /// <param name="ItemType">ItemType assigned to ChecklistItem to be created</param>
        /// <returns>The Checklist Item with a Task Activity</returns>       
        public static ChecklistItem CreateChecklistItemManualTask(bool isOptional, bool isFloating, String ItemType = null)
        {
            ChecklistItem checklistItem = new ChecklistItem
            {
                Name = $"Z_Automatic_Created_Test_CklItem_{Utilities.GetUniqueKey()}",
                IsFloating = isFloating,
                IsOptional = isOptional,
                ActivityType = ActivityType.Task,
                TrackingType = TrackingType.Local,
                ChecklistItemParameters = new ChecklistItemParameterCollection()
                {
                    new ChecklistItemParameter
                    {
                        // A second unique key keeps the parameter name distinct from the item name
                        // even when both are built in the same call.
                        Name = $"Z_Automatic_Created_Test_ChecklistParameter_{Utilities.GetUniqueKey()}",
                        Type = ChecklistItemParameterType.Material,
                        DisplayOrder = 1
                    }
                }
            };
            // Blank or whitespace item types are ignored so the server default type applies.
            if (!String.IsNullOrWhiteSpace(ItemType))
            {
                checklistItem.Type = ItemType;
            }
            // Only non-floating items carry an order; floating items must leave Order unset.
            if(!isFloating)
                checklistItem.Order = 1;
            return checklistItem;
        }

        /// <summary>
        /// Creates a Checklist Item of Action
        /// </summary>
        /// <returns>The Checklist Item with an + Activity</returns>      
        public static ChecklistItem CreateChecklistItemManualAction()
        {
            // Defaults to a mandatory, non-floating action item; unlike manual tasks, no Order is
            // set either way.
            return CreateChecklistItemManualAction(false, false);
        }

        /// <summary>
        /// Creates a Checklist Item of Action
        /// </summary>
        /// <param name="isOptional">If the checklist item is optional</param>
        /// <returns>The Checklist Item with an + Activity</returns>      
        public static ChecklistItem CreateChecklistItemManualAction(bool isOptional)
        {
            return CreateChecklistItemManualAction(isOptional, false);
        }

        /// <summary>
        /// Creates a Checklist Item of Action
        /// </summary>
        /// <param name="isOptional">If the checklist item is optional</param>
        /// <param name="isFloating">If the checklist item is floating</param>
        /// <param name="ItemType">ItemType assigned to ChecklistItem to be created</param>
        /// <returns>The Checklist Item with an + Activity</returns>      
        public static ChecklistItem CreateChecklistItemManualAction(bool isOptional, bool isFloating, String ItemType = null)
        {
            ChecklistItem checklistItem = new ChecklistItem
            {
                Name = $"ChecklistItem_{Utilities.NewGuid()}",
                IsFloating = isFloating,
                IsOptional = isOptional,
                ActivityType = ActivityType.Action,
                TrackingType = TrackingType.Global,
                Rule = CreateRule()
            };
            if (!String.IsNullOrWhiteSpace(ItemType)) {
                checklistItem.Type = ItemType; 
            }
            return checklistItem;
        }

        /// <summary>
        /// Creates a Checklist Item of Action and Automatic
        /// </summary>
        /// <returns>The Checklist Item with an - Activity</returns>      
        public static ChecklistItem CreateChecklistItemAutomaticAction(String ItemType = null)
        {

            ChecklistItem checklistItem = new ChecklistItem
            {
                Name = $"ChecklistItem_{Utilities.NewGuid()}",
                IsFloating = false,
                IsOptional = false,
                ActivityType = ActivityType.Automatic,
                TrackingType = TrackingType.Global,
                Order = null
            };
            if (!String.IsNullOrWhiteSpace(ItemType))
            {
                checklistItem.Type = ItemType;
            }
            // The rule is created after the item's fields so each automatic item gets its own
            // rule; this is a server call.
            checklistItem.Rule = CreateRule();
            return checklistItem;
        }
    }
}
