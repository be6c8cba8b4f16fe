/*
 * Tests the site scenario, which keeps one site in Entity and wraps the server calls for it and
 * for its attributes, relations and state models. NewSite gives each test a site that is already
 * set up, and Relation links two such sites under a fixed name. Refresh finds the site by Id, or
 * by Name when no Id is set, and loads attributes and relations only when asked. The Generate
 * methods prepare EntityAttributes and EntityStateModels, the Update, Add and Remove methods apply
 * them to the site, and the Load methods read the stored values back into Entity.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TestScenarios.Site;
using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.Common.Base;

namespace TestScenarios.Tests
{
    [TestClass]
    public class SiteBOScenarioTests
    {
        [TestMethod]
        public void SetupCreatesASiteAndTearDownTerminatesIt()
        {
            SiteBOScenario scenario = new SiteBOScenario();
            scenario.Setup();
            Assert.IsTrue(scenario.Entity.Id > 0);
            Assert.AreEqual(UniversalState.Active, scenario.Entity.UniversalState);
            StringAssert.StartsWith(scenario.Entity.Name, "Z_Automatic_Created_Test_Site_");

            scenario.TearDown();

            Assert.AreEqual(UniversalState.Terminated, scenario.Entity.UniversalState);
        }

        [TestMethod]
        public void SetupNamesAnEntityWithoutNameAndTearDownAfterAFailedSetupDoesNothing()
        {
            // A site without a name gets the automatic name prefix at Setup.
            SiteBOScenario unnamed = new SiteBOScenario { Entity = new Torvonix.Foundation.BusinessObjects.Site() };
            unnamed.Setup();
            StringAssert.StartsWith(unnamed.Entity.Name, "Z_Automatic_Created_Test_Site_");

            SiteBOScenario clash = new SiteBOScenario { Entity = new Torvonix.Foundation.BusinessObjects.Site { Name = unnamed.Entity.Name } };
            // A second site with the same name faults; TearDown after that failed Setup must do
            // nothing, and the first site must stay Active.
            Assert.ThrowsException<FaultException>(() => clash.Setup());
            clash.TearDown();

            unnamed.Refresh();
            Assert.AreEqual(UniversalState.Active, unnamed.Entity.UniversalState);
            unnamed.TearDown();
        }

        [TestMethod]
        public void RefreshFindsTheSiteByIdOrByNameWithItsAttributesAndRelations()
        {
            SiteBOScenario scenario = NewSite();
            SiteBOScenario other = NewSite();
            scenario.GenerateAttributes(2);
            scenario.UpdateAttributes(scenario.EntityAttributes);
            scenario.AddRelations(new EntityRelationCollection { Relation(scenario, other) });
            long id = scenario.Entity.Id;

            // Swapping in a site that only has a name makes Refresh look it up by name, and the
            // two true arguments make it load attributes and relations too.
            scenario.Entity = new Torvonix.Foundation.BusinessObjects.Site { Name = scenario.Entity.Name };
            scenario.Refresh(0, true, true);

            Assert.AreEqual(id, scenario.Entity.Id);
            Assert.AreEqual(2, scenario.Entity.Attributes.Count);
            Assert.AreEqual(other.Entity.Id, scenario.Entity.Relations.Single().TargetEntity.Id);

            // A plain Refresh reloads by the Id now known and leaves Attributes null.
            scenario.Refresh();
            Assert.AreEqual(id, scenario.Entity.Id);
            Assert.IsNull(scenario.Entity.Attributes);

            scenario.Entity = new Torvonix.Foundation.BusinessObjects.Site();
            // With neither an Id nor a Name to go by, Refresh throws ArgumentNullException.
            Assert.ThrowsException<ArgumentNullException>(() => scenario.Refresh());
        }

        [TestMethod]
        public void UpdateAndFullUpdateChangeTheSite()
        {
            SiteBOScenario scenario = NewSite();
            SiteBOScenario other = NewSite();
            scenario.Entity.Description = "changed";
            scenario.Update();
            scenario.Refresh();
            Assert.AreEqual("changed", scenario.Entity.Description);

            scenario.GenerateAttributes(2);
            scenario.UpdateAttributes(scenario.EntityAttributes);
            // The name of the first stored attribute, for FullUpdate to remove.
            string removed = scenario.EntityAttributes.Keys.First();
            scenario.GenerateStateModels(1);
            scenario.Entity.Description = "fully changed";
            // In one call FullUpdate adds no attributes, removes the named one, adds a relation
            // and sets the current states of the generated model.
            scenario.FullUpdate(new AttributeCollection(), new Collection<string> { removed }, new EntityRelationCollection { Relation(scenario, other) }, null, null,
                scenario.EntityCurrentStates, null, null);

            Assert.AreEqual("fully changed", scenario.Entity.Description);
            scenario.Refresh(0, true, true);
            CollectionAssert.DoesNotContain(scenario.Entity.Attributes.Keys.ToList(), removed);
            // Two attributes were stored and one removed, which leaves one.
            Assert.AreEqual(1, scenario.Entity.Attributes.Count);
            Assert.AreEqual(1, scenario.Entity.Relations.Count);
            scenario.LoadStateModels();
            // The state set through FullUpdate must be the default state of the generated model.
            Assert.AreEqual(scenario.EntityStateModels[0].DefaultState.Id, scenario.Entity.CurrentStates.Single().CurrentState.Id);
        }

        [TestMethod]
        public void AttributesAreSetLoadedByNameAndRemoved()
        {
            SiteBOScenario scenario = NewSite();
            scenario.GenerateAttributes();
            Assert.AreEqual(3, scenario.EntityAttributes.Count);
            scenario.UpdateAttributes(scenario.EntityAttributes);
            string[] names = scenario.EntityAttributes.Keys.ToArray();

            // Loading by name brings back only that attribute, whose value is its name plus "
            // value" as generated.
            scenario.LoadAttributes(new Collection<string> { names[0] });
            Assert.AreEqual(names[0] + " value", scenario.Entity.Attributes.Single().Value);

            scenario.RemoveAttributes(new Collection<string> { names[1] });
            scenario.LoadAttributes();
            CollectionAssert.AreEquivalent(new[] { names[0], names[2] }, scenario.Entity.Attributes.Keys.ToArray());
        }

        [TestMethod]
        public void RelationsAreAddedUpdatedLoadedByNameAndRemoved()
        {
            SiteBOScenario scenario = NewSite();
            SiteBOScenario other = NewSite();
            EntityRelation first = Relation(scenario, other);
            // Both relations join the same two sites and differ only in name, so loading by
            // "SiteRelation" must return just the first.
            EntityRelation second = Relation(scenario, other);
            second.Name = "OtherRelation";
            scenario.AddRelations(new EntityRelationCollection { first, second });

            scenario.LoadRelations(new Collection<string> { "SiteRelation" });
            EntityRelation loaded = scenario.Entity.Relations.Single();
            loaded.Description = "updated";
            // Only the relation with the loaded Id is changed, and the other one keeps its values.
            scenario.UpdateRelations(new EntityRelationCollection { loaded });
            scenario.LoadRelations();
            Assert.AreEqual(2, scenario.Entity.Relations.Count);
            Assert.AreEqual("updated", scenario.Entity.Relations.Single(r => r.Id == loaded.Id).Description);

            scenario.RemoveRelations(new EntityRelationCollection { loaded });
            scenario.LoadRelations();
            Assert.AreEqual("OtherRelation", scenario.Entity.Relations.Single().Name);
            // Removing a relation that is already removed faults.
            Assert.ThrowsException<FaultException>(() => scenario.RemoveRelations(new EntityRelationCollection { loaded }));
        }

        [TestMethod]
        public void StateModelsAreGeneratedOnceAndMoveAlongTheirTransitions()
        {
            SiteBOScenario scenario = NewSite();
            scenario.GenerateStateModels(2, true);
            long[] ids = scenario.EntityStateModels.Select(m => m.Id).ToArray();
            // Repeating the call with the same arguments gives the same model Ids, so the models
            // are created once.
            scenario.GenerateStateModels(2, true);
            CollectionAssert.AreEqual(ids, scenario.EntityStateModels.Select(m => m.Id).ToArray());
            Assert.IsTrue(scenario.EntityStateModels[0].States.Last().IsFinal);

            StateModel model = scenario.EntityStateModels[0];
            scenario.AddStateModels(scenario.EntityStateModels);
            scenario.LoadStateModels(new StateModelCollection { model });
            // Once the models are added, the site sits in the model's default state.
            Assert.AreEqual(model.DefaultState.Id, scenario.Entity.CurrentStates.Single().CurrentState.Id);

            StateModelTransition first = model.StateTransitions[0];
            // Logging a transition moves the site to the transition's target state, and logging
            // the same transition again is expected to fault.
            scenario.LogEvent(model, first);
            scenario.LoadStateModels(new StateModelCollection { model });
            Assert.AreEqual(first.ToState.Id, scenario.Entity.CurrentStates.Single().CurrentState.Id);
            Assert.ThrowsException<FaultException>(() => scenario.LogEvent(model, first));

            // AdjustState sets the fourth state directly, without going through a transition.
            scenario.AdjustState(model, model.States[3]);
            scenario.LoadStateModels(new StateModelCollection { model });
            Assert.AreEqual(model.States[3].Id, scenario.Entity.CurrentStates.Single().CurrentState.Id);

            scenario.RemoveStateModels(new StateModelCollection { model });
            scenario.LoadStateModels();
            // After the first model is removed, only the second one remains among the site's
            // current states.
            Assert.AreEqual(scenario.EntityStateModels[1].Id, scenario.Entity.CurrentStates.Single().StateModel.Id);
        }

        [TestMethod]
        public void TerminateTerminatesTheSiteAndTearDownLeavesItSo()
        {
            SiteBOScenario scenario = NewSite();
            scenario.Terminate();
            Assert.AreEqual(UniversalState.Terminated, scenario.Entity.UniversalState);
            // A second Terminate must not throw, and TearDown keeps the site terminated.
            scenario.Terminate();
            scenario.TearDown();
            Assert.AreEqual(UniversalState.Terminated, scenario.Entity.UniversalState);
        }

        /// <summary>
        /// Creates a site that is already set up; it is internal, so other test classes in the
        /// assembly can use it too.
        /// </summary>
        internal static SiteBOScenario NewSite()
        {
            SiteBOScenario scenario = new SiteBOScenario();
            scenario.Setup();
            return scenario;
        }

        /// <summary>
        /// Every relation made here is named SiteRelation, which the relation test filters on when
        /// loading by name.
        /// </summary>
        private static EntityRelation Relation(SiteBOScenario source, SiteBOScenario target)
        {
            return new EntityRelation { Name = "SiteRelation", SourceEntity = source.Entity, TargetEntity = target.Entity };
        }
    }
}
