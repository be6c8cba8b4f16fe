/*
 * Tests the rule scenario, which creates a rule bound to a dynamic execution engine action. For
 * each AvailableDeeRules option, Setup makes the action named after the option from the matching
 * .cs file under DEERules, reuses it on later runs and always creates a new rule. The other tests
 * cover template rules with a scope, Compare, generated rule attributes that TearDown terminates
 * along with the rule, and the ready-made NameGeneratorNoInputRule action.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TestScenarios.GenericServicesScenario;
using TestScenarios.Others;
using TestScenarios.RuleScenario;
using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.BusinessOrchestration.DynamicExecutionEngineManagement.InputObjects;
using Torvonix.Foundation.Common.Base;
using Action = Torvonix.Foundation.Common.DynamicExecutionEngine.Action;

namespace TestScenarios.Tests
{
    [TestClass]
    public class RuleBOScenarioTests
    {
        /// <summary>
        /// Reads the action from the server by name, so each call reflects what is stored.
        /// </summary>
        private static Action GetAction(string name)
        {
            return new GetActionByNameInput { Name = name }.GetActionByNameSync().Action;
        }

        [TestMethod]
        public void SetupMakesEachDeeRulesActionFromItsFileOnceAndARuleThatRunsIt()
        {
            foreach (RuleBOScenario.AvailableDeeRules option in Enum.GetValues(typeof(RuleBOScenario.AvailableDeeRules)))
            {
                RuleBOScenario first = new RuleBOScenario { DeeRuleOption = option };
                first.Setup();
                // The action is read after the first Setup and again after the second, so the
                // second Setup must not create another action with the same Id.
                Action action = GetAction(option.ToString());
                RuleBOScenario second = new RuleBOScenario { DeeRuleOption = option };
                second.Setup();

                Assert.AreEqual(option.ToString(), first.Rule.DEERule);
                Assert.AreEqual(UniversalState.Active, first.Rule.UniversalState);
                Assert.AreEqual(UniversalState.Effective, action.UniversalState);
                // The path is relative to the working directory, two levels up, and the stored
                // action code must equal the file's text exactly.
                Assert.AreEqual(File.ReadAllText(Path.Combine("..", "..", "DEERules", option + ".cs")), action.ActionCode);
                Assert.AreEqual(action.Id, GetAction(option.ToString()).Id);
                Assert.AreNotEqual(first.Rule.Id, second.Rule.Id);
            }
        }

        [TestMethod]
        public void SetupAsTemplateWithAScopeCreatesTheRule()
        {
            RuleBOScenario scenario = new RuleBOScenario { IsTemplate = true, Scope = "General" };
            scenario.Setup();

            Rule stored = GenericGetsScenario.GetObjectById<Rule>(scenario.Rule.Id);
            Assert.AreEqual("General", stored.Scope);
            // Compare raises an assertion failure on a mismatch, as the next test shows, so this
            // passes only if the local rule matches the stored one.
            scenario.Compare(scenario.Rule, stored);
        }

        [TestMethod]
        public void CompareFailsOnADifferentRule()
        {
            RuleBOScenario scenario = new RuleBOScenario();
            scenario.Setup();

            Assert.ThrowsException<AssertFailedException>(() => scenario.Compare(scenario.Rule, new RuleBOScenario().Rule));
        }

        [TestMethod]
        public void GenerateAttributesInBothFormsAndTearDownRemovesThem()
        {
            RuleBOScenario scenario = new RuleBOScenario();
            scenario.Setup();
            // With no argument three attributes are made, and a count gives that many; the second
            // call replaces the dictionary rather than adding to it.
            scenario.GenerateAttributes();
            Assert.AreEqual(3, scenario.RuleAttributes.Count);
            scenario.GenerateAttributes(2);
            Assert.AreEqual(2, scenario.RuleAttributes.Count);

            scenario.TearDown();

            Assert.AreEqual(UniversalState.Terminated, scenario.Rule.UniversalState);
            // Only the Rule properties named in RuleAttributes are checked, and each of them must
            // be terminated.
            Assert.IsTrue(EntityTypeScenario.LoadEntityTypeProperties("Rule").Where(p => scenario.RuleAttributes.ContainsKey(p.Name)).All(p => p.UniversalState == UniversalState.Terminated));
        }

        [TestMethod]
        public void TerminateTerminatesTheRule()
        {
            RuleBOScenario scenario = new RuleBOScenario();
            scenario.Setup();
            scenario.Terminate();

            Assert.AreEqual(UniversalState.Terminated, GenericGetsScenario.GetObjectById<Rule>(scenario.Rule.Id).UniversalState);
        }

        [TestMethod]
        public void SimpleDeeRuleCreateGivesTheNameGeneratorAction()
        {
            Action action = RuleBOScenario.DEE_SimpleDeeRule_Create();

            Assert.AreEqual("NameGeneratorNoInputRule", action.Name);
            // A second call returns the same Id, so the action is created once and then reused.
            Assert.AreEqual(action.Id, RuleBOScenario.DEE_SimpleDeeRule_Create().Id);
        }

        [TestMethod]
        public void SetupFailsWhenTheRuleFileIsMissing()
        {
            // An integer cast into the enum; Setup is expected to fail through an assertion, not a
            // service fault.
            RuleBOScenario scenario = new RuleBOScenario { DeeRuleOption = (RuleBOScenario.AvailableDeeRules)99 };

            Assert.ThrowsException<AssertFailedException>(() => scenario.Setup());
        }
    }
}
