/*
 * Exercises the name generator scenario, which builds a generator for an entity name from the
 * tokens added to it. AddToken has a four-argument form and a six-argument form, the latter also
 * carrying a calendar path that ends up in the token's CalendarPath. Setup reuses a generator
 * already stored for the same entity and reactivates it if it is terminated. With the
 * constructor's second argument true, Setup replaces the stored tokens with the ones added.
 */
using System;
using System.Linq;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TestScenarios.GenericServicesScenario;
using TestScenarios.NameGenerator;

namespace TestScenarios.Tests
{
    using Torvonix.Foundation.BusinessObjects;
    using Torvonix.Foundation.Common.Base;

    [TestClass]
    public class NameGeneratorScenarioTests
    {
        [TestMethod]
        public void AddTokenInBothFormsRefusesEmptyAndRepeatedNamesAndSetupCreatesTheTokens()
        {
            // A unique key per run keeps generators apart, since Setup reuses any generator
            // already stored for the same entity name.
            NameGeneratorScenario scenario = new NameGeneratorScenario("Tokens" + Utilities.GetUniqueKey());
            scenario.AddToken(CalculationMethod.EntityName, "Entity", "First", null);
            scenario.AddToken(CalculationMethod.DateTime, "Date", "Second", "yyyy", @"\Calendars\Plant", null);

            // ThrowsException matches the exact type, so these calls must throw a plain Exception;
            // empty and null names fail, and so does a name taken by a token of either form.
            Assert.ThrowsException<Exception>(() => scenario.AddToken(CalculationMethod.EntityName, "", "Empty", null));
            Assert.ThrowsException<Exception>(() => scenario.AddToken(CalculationMethod.DateTime, null, "Empty", null, null, null));
            Assert.ThrowsException<Exception>(() => scenario.AddToken(CalculationMethod.EntityName, "Date", "Repeated", null));
            Assert.ThrowsException<Exception>(() => scenario.AddToken(CalculationMethod.DateTime, "Entity", "Repeated", null, null, null));

            scenario.Setup();

            GeneratorTokenCollection tokens = scenario.NameGenerator.Tokens;
            CollectionAssert.AreEqual(new[] { "Entity", "Date" }, tokens.Select(t => t.Name).ToArray());
            // Orders follow the calls that succeeded, starting at 1, so the refused calls took no
            // slot.
            CollectionAssert.AreEqual(new[] { 1, 2 }, tokens.Select(t => t.Order).ToArray());
            Assert.AreEqual(@"\Calendars\Plant", tokens[1].CalendarPath);
            scenario.TearDown();
        }

        [TestMethod]
        public void SetupCreatesTheDefaultTokensOnceAndBringsBackATerminatedGenerator()
        {
            string entity = "Default" + Utilities.GetUniqueKey();
            NameGeneratorScenario first = new NameGeneratorScenario(entity);
            first.Setup();

            // With no tokens added, Setup supplies three default tokens, and the first token's
            // value is the entity name itself.
            Assert.AreEqual(entity + "NameGenerator", first.NameGenerator.Name);
            CollectionAssert.AreEqual(
                new[] { CalculationMethod.EntityName, CalculationMethod.DateTime, CalculationMethod.RollOverCounter },
                first.NameGenerator.Tokens.Select(t => t.CalculationMethod).ToArray());
            Assert.AreEqual(entity, first.NameGenerator.Tokens[0].Value);

            // A second scenario for the same entity must find the first generator rather than make
            // another.
            NameGeneratorScenario second = new NameGeneratorScenario(entity);
            second.Setup();
            Assert.AreEqual(first.NameGenerator.Id, second.NameGenerator.Id);

            // TearDown terminates rather than deletes, which is why the third Setup gets the same
            // Id back and must make it Active again.
            first.TearDown();
            Assert.AreEqual(UniversalState.Terminated, GenericGetsScenario.GetObjectById<NameGenerator>(first.NameGenerator.Id).UniversalState);

            NameGeneratorScenario third = new NameGeneratorScenario(entity);
            third.Setup();
            Assert.AreEqual(first.NameGenerator.Id, third.NameGenerator.Id);
            Assert.AreEqual(UniversalState.Active, third.NameGenerator.UniversalState);
            third.TearDown();
        }

        [TestMethod]
        public void SetupWithChangedTokensReplacesThoseOfTheExistingGenerator()
        {
            string entity = "Changed" + Utilities.GetUniqueKey();
            NameGeneratorScenario first = new NameGeneratorScenario(entity);
            first.Setup();

            // The true argument makes Setup overwrite the stored tokens, so afterwards only the
            // Counter token remains, not the three defaults.
            NameGeneratorScenario changed = new NameGeneratorScenario(entity, true);
            changed.AddToken(CalculationMethod.RollOverCounter, "Counter", "Only", "000");
            changed.Setup();

            NameGenerator stored = GenericGetsScenario.GetObjectById<NameGenerator>(first.NameGenerator.Id);
            Assert.AreEqual(first.NameGenerator.Id, changed.NameGenerator.Id);
            Assert.AreEqual("Counter", stored.Tokens.Single().Name);
            changed.TearDown();
        }

        [TestMethod]
        public void SetupRefusesAnEmptyEntityName()
        {
            // The lambda covers both construction and Setup, and one of them must throw a plain
            // Exception for an empty entity name.
            Assert.ThrowsException<Exception>(() => new NameGeneratorScenario("").Setup());
        }
    }
}
