/*
 * Exercises the StateModelScenario helpers against stored data. Each test builds its own entity
 * types, state models or site with unique names, then checks ids, states, transitions and
 * ownership. Where the helper's return value is not enough, the test reads the object back through
 * the scenario lookups or generic gets. No state is shared between tests.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TestScenarios.Others;
using TestScenarios.Site;
using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.Common.Base;
using Scenario = TestScenarios.StateModelScenario.StateModelScenario;

namespace TestScenarios.Tests
{
    [TestClass]
    public class StateModelScenarioTests
    {
        [TestMethod]
        public void EachCreateStateModelFormCreatesAModelWithIdsAndADefaultState()
        {
            // The parameterless form is expected to give five states. Every id must be positive,
            // the default state must be the first state, and that state must carry two attributes.
            // The name is generated with a fixed prefix.
            StateModel plain = Scenario.CreateStateModel();
            Assert.AreEqual(5, plain.States.Count);
            Assert.IsTrue(plain.Id > 0 && plain.States.All(s => s.Id > 0) && plain.StateTransitions.All(t => t.Id > 0));
            Assert.AreEqual(plain.States[0].Id, plain.DefaultState.Id);
            Assert.AreEqual(2, plain.States[0].Attributes.Count);
            StringAssert.StartsWith(plain.Name, "Z_Automatic_Created_Test_StateModel_");

            // With these arguments the three states are expected to be non-final except the last
            // one. The layout string is stored as given.
            StateModel laidOut = Scenario.CreateStateModel("Layout" + Utilities.GetUniqueKey(), true, null, 3, "layout");
            Assert.AreEqual("layout", laidOut.Layout);
            CollectionAssert.AreEqual(new[] { false, false, true }, laidOut.States.Select(s => s.IsFinal).ToArray());

            // Casting 7 to long? picks the overload that takes a data group id instead of a layout
            // string. A null name is accepted here.
            StateModel grouped = Scenario.CreateStateModel(null, true, null, 2, (long?)7);
            Assert.AreEqual(7, grouped.DataGroupId);
            CollectionAssert.AreEqual(new[] { false, true }, grouped.States.Select(s => s.IsFinal).ToArray());

            // The all-integer form is only checked for one attribute on the first state and six
            // transitions. The state count itself is not asserted.
            StateModel sized = Scenario.CreateStateModel(3, 1, 5);
            Assert.AreEqual(1, sized.States[0].Attributes.Count);
            Assert.AreEqual(6, sized.StateTransitions.Count);
        }

        [TestMethod]
        public void TransitionsLinkNeighboursBothWays()
        {
            StateModelStateCollection states = Scenario.CreateStateModelStateCollection(4, 0);

            StateModelTransitionCollection transitions = Scenario.CreateStateModelTransitionCollection(1, states);

            // Each transition is turned into the indexes of its two end states, so the order check
            // does not depend on ids. Each state links forward to the next one first and then back
            // to the previous one. State 0 has no back link and state 3 has no forward link, so
            // four states give 2·(4−1) = 6 transitions.
            int[][] pairs = transitions.Select(t => new[] { states.IndexOf(t.FromState), states.IndexOf(t.ToState) }).ToArray();
            CollectionAssert.AreEqual(new[] { "0>1", "1>2", "1>0", "2>3", "2>1", "3>2" }, pairs.Select(p => p[0] + ">" + p[1]).ToArray());
        }

        [TestMethod]
        public void AStateModelMadeForAnEntityTypeBelongsToIt()
        {
            EntityType entityType = EntityTypeScenario.CreateEntityType("Made");

            StateModel stateModel = Scenario.CreateStateModel("Made" + Utilities.GetUniqueKey(), false, entityType.Name, 2);

            // The model passed the entity type's name is expected to be found again through that
            // entity type, with the same id.
            Assert.AreEqual(stateModel.Id, EntityTypeScenario.GetStateModel(entityType.Name, stateModel.Name).Id);
        }

        [TestMethod]
        public void CreateCurrentMainStateAddsAModelThatTerminateDetachesAgain()
        {
            EntityType entityType = EntityTypeScenario.CreateEntityType("Main");
            CurrentEntityState main = Scenario.CreateCurrentMainState(entityType.Name);
            // The new main state starts in the model's first state, and the model becomes the
            // entity type's only state model.
            Assert.AreEqual(main.StateModel.States[0].Id, main.CurrentState.Id);
            Assert.AreEqual(main.StateModel.Id, EntityTypeScenario.GetEntityTypeByName(entityType.Name).StateModels.Single().Id);

            Scenario.Terminate(entityType.Name, main.StateModel);

            // Terminate with an entity type name is expected to leave that type with no state
            // models.
            Assert.AreEqual(0, EntityTypeScenario.GetEntityTypeByName(entityType.Name).StateModels.Count);
            StateModel other = Scenario.CreateStateModel();
            Scenario.Terminate(other);
            // The one-argument Terminate is checked by reading the model back and finding it
            // Terminated.
            Assert.AreEqual(UniversalState.Terminated, GenericServicesScenario.GenericGetsScenario.GetObjectById<StateModel>(other.Id).UniversalState);
        }

        [TestMethod]
        public void AddObjectStateModelsPutsTheObjectInTheDefaultStates()
        {
            SiteBOScenario site = SiteBOScenarioTests.NewSite();
            StateModel stateModel = Scenario.CreateStateModel();

            // The result comes back as object and must be the same Site by id.
            object result = Scenario.AddObjectStateModels(site.Entity, new List<StateModel> { stateModel });

            Assert.AreEqual(site.Entity.Id, ((Torvonix.Foundation.BusinessObjects.Site)result).Id);
            // CurrentStates are read only after LoadStateModels. The single current state must be
            // the model's default state.
            site.LoadStateModels();
            Assert.AreEqual(stateModel.DefaultState.Id, site.Entity.CurrentStates.Single().CurrentState.Id);
        }
    }
}
