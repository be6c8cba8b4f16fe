using System;
using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.BusinessOrchestration.DynamicExecutionEngineManagement.InputObjects;
using Torvonix.Foundation.BusinessOrchestration.DynamicExecutionEngineManagement.OutputObjects;
using Torvonix.Foundation.BusinessOrchestration.RuleManagement.InputObjects;
using Torvonix.Foundation.BusinessOrchestration.RuleManagement.OutputObjects;
using Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.InputObjects;
using Torvonix.Foundation.Common.Base;
using Torvonix.Foundation.Common.DynamicExecutionEngine;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Action = Torvonix.Foundation.Common.DynamicExecutionEngine.Action;

namespace TestScenarios.RuleScenario
{
    /// <summary>
    /// RuleBOScenario is used to test Rule BO services
    /// </summary>
    public class RuleBOScenario
    {
        /// <summary>
        /// This value is stored but is not read by any member here.
        /// </summary>
        private bool hasOnlyMandatoryProperties = false;
        private AttributeCollection ruleAttributes = null;

        /// <summary>
        /// Gets or sets the Rule instance
        /// </summary>
        public Rule Rule { get; set; }
        /// <summary>
        /// Gets the list with the rule attributes to use
        /// </summary>
        public AttributeCollection RuleAttributes
        {
            get { return ruleAttributes; }
        }
        /// <summary>
        /// Gets or sets the number of relations to be added.
        /// </summary>
        public int NumberOfRelations { get; set; }

        /// <summary>
        /// Gets or sets the flag indicating if it is to create a Rule Template.
        /// </summary>
        public bool IsTemplate { get; set; }

        /// <summary>
        /// Gets or sets the scope to use.
        /// </summary>
        public string Scope { get; set; }

        /// <summary>
        /// Gets or sets the flag the Available Dee Rule.
        /// </summary>
        public AvailableDeeRules DeeRuleOption { get; set; }


        /// <summary>
        /// RuleScenario constructor
        /// </summary>
        public RuleBOScenario()
            : this(true) { }

        /// <summary>
        /// RuleScenario constructor
        /// </summary>
        /// <param name="hasOnlyMandatoryProperties">True if only mandatory properties are to be used</param>
        public RuleBOScenario(bool hasOnlyMandatoryProperties)
        {
            this.hasOnlyMandatoryProperties = hasOnlyMandatoryProperties;

            NumberOfRelations = 0;
            // The default action name must match the Rule's DEERule below and the name of the
            // source file under DEERules.
            this.DeeRuleOption = AvailableDeeRules.NameGeneratorNoInputRule;

            Rule = new Rule
            {
                Name = "Rule" + Utilities.NewGuid(),
                Description = "NameGeneratorNoInputRule Description",
                Type = RuleType.DynamicExecutionEngine,
                DEERule = "NameGeneratorNoInputRule"
            };
        }

        /// <summary>
        /// Create the DEE rule for the scenario
        /// </summary>
        /// <returns>DEE Rule created</returns>
        public static Action DEE_SimpleDeeRule_Create()
        {
            Action deeAction = new Action();
            CreateActionInput createActionInput = new CreateActionInput();
            CreateActionOutput createActionOutput = new CreateActionOutput();
            deeAction.Name = "NameGeneratorNoInputRule";
            deeAction.Description = "NameGeneratorNoInputRule";
            deeAction.IsEnabled = true;

            GetActionByNameInput getActionInput = new GetActionByNameInput();
            getActionInput.Name = deeAction.Name;

            try
            {
                // A FaultException from the lookup is taken to mean the action does not exist yet,
                // and only then is it created from source.
                return getActionInput.GetActionByNameSync().Action;
            }
            catch (System.ServiceModel.FaultException)
            {
                try
                {
                    // The path is relative to the test's working directory, two levels up from it.
                    deeAction.ActionCode = Utilities.GetDeeRuleCode(@"..\..\DEERules\NameGeneratorNoInputRule.cs");

                    createActionInput.Action = deeAction;
                    createActionOutput = createActionInput.CreateActionSync();
                }
                catch (Exception ex)
                {
                    // Assert.Fail throws, so the return below is reached only after a successful
                    // create.
                    Assert.Fail(ex.Message);
                }

                return createActionOutput.Action;
            }
        }

        /// <summary>
        /// The result only reports whether an action named after DeeRuleOption exists; the fetched
        /// action is discarded.
        /// </summary>
        private bool GetDeeRule()
        {
            try
            {
                new GetActionByNameInput
                {
                    Name = this.DeeRuleOption.ToString()
                }.GetActionByNameSync();

                return true;
            }
            catch (System.ServiceModel.FaultException)
            {
                return false;
            }
        }

        private Action CreateDeeRule(AvailableDeeRules deeRuleOption = AvailableDeeRules.NameGeneratorNoInputRule)
        {
            Action deeRuleBO = new Action();
            deeRuleBO.Name = deeRuleOption.ToString();
            deeRuleBO.Description = deeRuleBO.Name;
            deeRuleBO.IsEnabled = true;

            try
            {
                return new GetActionByNameInput { Name = deeRuleBO.Name }.GetActionByNameSync().Action;
            }
            catch (System.ServiceModel.FaultException)
            {
                // the action does not exist yet, so it is created below
            }

            try
            {

                // The source file name is derived from the enum name, so each AvailableDeeRules
                // member needs a matching .cs file.
                deeRuleBO.ActionCode = Utilities.GetDeeRuleCode(@"..\..\DEERules\" + deeRuleOption.ToString() + ".cs");

                deeRuleBO = new CreateActionInput { Action = deeRuleBO }.CreateActionSync().Action;
            }
            catch (Exception ex)
            {
                // If creation fails the test stops here, so an action without an Id is never
                // returned.
                Assert.Fail(ex.Message);
            }

            return deeRuleBO;
        }

        /// <summary>
        /// Setup the scenario by creating a new rule
        /// </summary>
        public void Setup()
        {
            //Get or create the DEE action used by the rule
            Action deeAction = CreateDeeRule(DeeRuleOption);

            // The rule must point at the action's actual name, which comes from DeeRuleOption and
            // not from the constructor default.
            Rule.DEERule = deeAction.Name;

            // The rule needs an effective action version; a newly created action is made effective
            // here, while an existing effective one is left unchanged.
            if (deeAction.UniversalState != UniversalState.Effective)
            {
                // Test Method MakeActionVersionEffective
                deeAction = new MakeActionVersionEffectiveInput
                {
                    Action = deeAction
                }.MakeActionVersionEffectiveSync().Action;
            }
            // Scope stays null unless a caller set it before Setup.
            Rule.Scope = this.Scope;

            //Test Method CreateRule or CreateRuleTemplate
            if (this.IsTemplate)
            {
                CreateRuleTemplateOutput ruleTemplateOutput = new CreateRuleTemplateInput
                {
                    Rule = Utilities.SerializeTo(Rule)
                }.CreateRuleTemplateSync();

                Rule = ruleTemplateOutput.Rule;

            }
            else
            {
                CreateRuleOutput output = new CreateRuleInput { Rule = Rule }.CreateRuleSync();
                Rule = output.Rule;
            }
        }

        /// <summary>
        /// Terminate the rule
        /// </summary>
        public void TearDown()
        {
            // The rule is terminated before its attributes are removed from the Rule entity type.
            Terminate();

            if (ruleAttributes != null && ruleAttributes.Count > 0)
            {
                Others.EntityTypeScenario.RemoveEntityTypeAttributes("Rule", ruleAttributes);
            }
        }

        /// <summary>
        /// Compares the fields of two generic types
        /// </summary>
        /// <typeparam name="T">Generic parameter type that will be compared</typeparam>
        /// <param name="actual">Actual generic parameter that will be compared</param>
        /// <param name="expected">Expected generic parameter that will be compared</param>
        public void Compare<T>(T actual, T expected)
        {
            // Both arguments are cast with "as", so a non-Rule argument becomes null and the
            // asserts below throw a NullReferenceException.
            Rule actualInstance = actual as Rule;
            Rule expectedInstance = expected as Rule;
            Assert.AreEqual(expectedInstance.Name, actualInstance.Name);
            Assert.AreEqual(expectedInstance.Description, actualInstance.Description);
            Assert.AreEqual(expectedInstance.UniversalState, actualInstance.UniversalState);
        }
        /// <summary>
        /// Generates Rule attributes
        /// </summary>
        public void GenerateAttributes()
        {
            // Attributes are added to the Rule entity type itself, not to one rule, and TearDown
            // removes them again.
            ruleAttributes = Others.EntityTypeScenario.AddEntityTypeAttributes("Rule", 3);
        }
        /// <summary>
        /// Generates Rule attributes
        /// </summary>
        public void GenerateAttributes(int numberAttributes)
        {
            ruleAttributes = Others.EntityTypeScenario.AddEntityTypeAttributes("Rule", numberAttributes);
        }

        /// <summary>
        /// Terminates the scenario rule
        /// </summary>
        public void Terminate()
        {
            // Only rules that were saved (Id > 0) and are DEE-backed are terminated; other rule
            // types are left in place.
            if (Rule != null && Rule.Id > 0 && Rule.Type == RuleType.DynamicExecutionEngine)
            {
                // The rule is re-read first so the terminated-state check uses the server's
                // current state.
                Rule = new GetObjectByIdInput { Id = Rule.Id, Type = new Rule() }.GetObjectByIdSync().Instance as Rule;
                if (Rule.UniversalState != UniversalState.Terminated)
                {
                    Rule = new TerminateRuleInput { Rule = Rule, IgnoreLastServiceId = true }.TerminateRuleSync().Rule;
                }
            }
        }
        /// <summary>
        /// Available Dee Rules to use in scenario
        /// </summary>
        public enum AvailableDeeRules : int
        {
            /// <summary>
            /// NameGeneratorNoInputRule to use in scenario
            /// </summary>
            NameGeneratorNoInputRule = 0,
            /// <summary>
            /// ExceptionRule to use in scenario
            /// </summary>
            ExceptionRule = 1
        }
    }
}
