/*
 * Tests the static EntityTypeScenario helpers that create entity types and relation types, add,
 * terminate and remove their properties and attributes, and attach operations and state models
 * through the metadata services. Most tests build their own type with a distinct name prefix and
 * do not clean it up afterwards. Service errors arrive as FaultException, and removing a property
 * only terminates it, while RemoveEntityType deletes the type outright. One test runs a shell
 * script through the schema generator and needs chmod and sh on the host.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TestScenarios.Others;
using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.Common.Base;

namespace TestScenarios.Tests
{
    [TestClass]
    public class EntityTypeScenarioTests
    {
        [TestMethod]
        public void EntityTypesAndRelationTypesAreCreatedInTheirForms()
        {
            // With no arguments, the generated name starts with "Name".
            StringAssert.StartsWith(EntityTypeScenario.CreateEntityType().Name, "Name");
            EntityType source = EntityTypeScenario.CreateEntityType("Source");
            // A blank name falls back to a generated "ZAutomaticCreatedTestET" name; the two flags
            // produce a versioned type that allows attributes.
            EntityType target = EntityTypeScenario.CreateEntityType(" ", true, true);
            StringAssert.StartsWith(target.Name, "ZAutomaticCreatedTestET");
            Assert.IsTrue(target.IsVersioned && target.AllowAttributes && target.Id > 0);
            // Creating a second type with a name that is already taken faults.
            Assert.ThrowsException<FaultException>(() => EntityTypeScenario.CreateEntityType(target.Name, false));

            // The relation helper takes either two ids or two types plus a name; both forms store
            // the source and target type ids on the relation.
            EntityType byIds = EntityTypeScenario.CreateEntityTypeRelation(source.Id, target.Id);
            EntityType byTypes = EntityTypeScenario.CreateEntityTypeRelation(source, target, "Rel" + Utilities.GetUniqueKey());
            Assert.IsTrue(byIds.IsRelation && byTypes.IsRelation);
            Assert.AreEqual(target.Id, byIds.TargetRelationEntityTypeId);
            Assert.AreEqual(source.Id, byTypes.SourceRelationEntityTypeId);
            Assert.AreEqual(byTypes.Id, EntityTypeScenario.GetEntityTypeByName(byTypes.Name).Id);
        }

        [TestMethod]
        public void AnEntityTypeIsCreatedWithAttributesStateModelsAndOperations()
        {
            // The generic overload builds a fully saved type: 3 properties, 2 state models and 4
            // operations, each operation with an id.
            EntityType entityType = EntityTypeScenario.CreateEntityTypeWithAttributesStateModelAndOperations<Operation>("Full");

            Assert.AreEqual(3, entityType.Properties.Count);
            Assert.AreEqual(2, entityType.StateModels.Count);
            Assert.AreEqual(4, entityType.Operations.Count);
            Assert.IsTrue(entityType.Operations.All(o => o.Id > 0));
        }

        [TestMethod]
        public void TerminateAndRemoveEntityType()
        {
            EntityType entityType = EntityTypeScenario.CreateEntityType("Gone");
            // Terminating keeps the type findable by name in the Terminated state; only
            // RemoveEntityType makes the lookup fault.
            EntityTypeScenario.TerminateEntityType(entityType);
            Assert.AreEqual(UniversalState.Terminated, EntityTypeScenario.GetEntityTypeByName(entityType.Name).UniversalState);

            EntityTypeScenario.RemoveEntityType(entityType);
            FaultException fault = Assert.ThrowsException<FaultException>(() => EntityTypeScenario.GetEntityTypeByName(entityType.Name));
            StringAssert.StartsWith(fault.Message, "No Data Found for");
            // A missing type is reported with the "No Data Found for" message and fault subcode
            // 20001.
            Assert.AreEqual("20001", fault.Code.SubCode.Name);
        }

        [TestMethod]
        public void GenerateEntityTypeSchemaRunsTheGeneratorScriptWhenAsked()
        {
            EntityType entityType = EntityTypeScenario.CreateEntityType("Schema");
            // Without the flag, schema generation just returns the same entity type.
            Assert.AreEqual(entityType.Id, EntityTypeScenario.GenerateEntityTypeSchema(entityType).Id);

            string marker = Path.Combine(Path.GetTempPath(), Utilities.NewGuid());
            // The generated script only touches a marker file, so the marker showing up proves the
            // generator ran the script at the given path.
            string script = Path.Combine(Environment.CurrentDirectory, "lbo" + Utilities.NewGuid() + ".sh");
            File.WriteAllText(script, "#!/bin/sh\ntouch " + marker + "\n");
            // The script has to be made executable before the generator can run it.
            Process.Start("chmod", "+x " + script).WaitForExit();

            EntityTypeScenario.GenerateEntityTypeSchema(entityType, true, script);

            // The script may finish after GenerateEntityTypeSchema returns, so the test polls up
            // to 50 times at 100 ms, five seconds in all.
            for (int i = 0; i < 50 && !File.Exists(marker); i++)
            {
                Thread.Sleep(100);
            }

            Assert.IsTrue(File.Exists(marker));
            File.Delete(script);
            File.Delete(marker);
        }

        [TestMethod]
        public void PropertiesAndAttributesAreAddedLoadedTerminatedAndRemoved()
        {
            EntityType entityType = EntityTypeScenario.CreateEntityType("Props");
            EntityTypePropertyCollection added = EntityTypeScenario.AddEntityTypeProperties(entityType.Name, 2);
            CollectionAssert.IsSubsetOf(added.Select(p => p.Name).ToList(), EntityTypeScenario.LoadEntityTypeProperties(entityType.Name).Select(p => p.Name).ToList());

            AttributeCollection attributes = EntityTypeScenario.AddEntityTypeAttributes(entityType.Name, 2);
            // Each generated attribute's value is its key followed by " value".
            Assert.IsTrue(attributes.All(a => (string)a.Value == a.Key + " value"));
            EntityTypeScenario.RemoveEntityTypeAttributes(entityType.Name, attributes);
            EntityTypeScenario.RemoveEntityTypeProperties(entityType.Name, added);
            EntityTypePropertyCollection loaded = EntityTypeScenario.LoadEntityTypeProperties(entityType.Name);
            // Removing properties and attributes terminates them instead of deleting them: they
            // still load, in the Terminated state.
            Assert.IsTrue(loaded.Where(p => attributes.ContainsKey(p.Name) || added.Any(a => a.Name == p.Name)).All(p => p.UniversalState == UniversalState.Terminated));

            EntityTypePropertyCollection collection = EntityTypeScenario.AddEntityTypePropertiesCollection(entityType.Name, 2);
            Assert.IsTrue(collection.Count == 2 && collection.All(p => p.Id > 0));
            EntityTypeScenario.TerminateEntityTypeAttributes(entityType.Name, collection);
            EntityTypeProperty single = EntityTypeScenario.AddEntityTypeProperty("Single" + Utilities.NewGuid(), entityType.Name, EntityTypePropertyType.StaticAttribute, EntityTypeSource.FoundationMetadata);
            Assert.IsTrue(single.Id > 0);
            Assert.AreEqual(2, EntityTypeScenario.CreateEntityTypeProperties(2).Count);
            Assert.IsTrue(EntityTypeScenario.LoadEntityTypeProperties(entityType.Name).Where(p => collection.Any(c => c.Id == p.Id)).All(p => p.UniversalState == UniversalState.Terminated));
        }

        [TestMethod]
        public void SystemPropertiesAreNotRemovedAndTakenNamesAreRefused()
        {
            // Name on Site is a system property: asking to remove it leaves it Active, and adding
            // it again faults because the name is taken.
            EntityTypeScenario.RemoveEntityTypeAttributes("Site", new AttributeCollection { { "Name", null } });
            Assert.AreEqual(UniversalState.Active, EntityTypeScenario.LoadEntityTypeProperties("Site").Single(p => p.Name == "Name").UniversalState);
            Assert.ThrowsException<FaultException>(() => EntityTypeScenario.AddEntityTypeProperty("Name", "Site", EntityTypePropertyType.StaticAttribute, EntityTypeSource.FoundationMetadata));
        }

        [TestMethod]
        public void OperationsAreBuiltAndTerminated()
        {
            // CreateOperation adds an underscore and a suffix after the given prefix.
            StringAssert.StartsWith(EntityTypeScenario.CreateOperation("Op").Name, "Op_");
            Assert.AreEqual(3, EntityTypeScenario.CreateOperations(3).Count);
            // Empty property and state model collections are passed so that the type carries just
            // the one operation.
            EntityType entityType = EntityTypeScenario.CreateEntityTypeWithAttributesStateModelAndOperations("Ops", new EntityTypePropertyCollection(), new StateModelCollection(), EntityTypeScenario.CreateOperations(1));

            EntityTypeScenario.TerminateOperation(entityType.Operations[0]);

            // Reloading the type shows that the operation's termination was saved.
            Assert.AreEqual(UniversalState.Terminated, EntityTypeScenario.GetEntityTypeByName(entityType.Name).Operations[0].UniversalState);
        }

        [TestMethod]
        public void StateModelsAreAddedToAnEntityTypeAndFoundByName()
        {
            EntityType entityType = EntityTypeScenario.CreateEntityType("States");
            CurrentEntityState created = EntityTypeScenario.AddNewStateModelToEntityType(entityType.Name, true);
            // A new state model starts in its first state and ends in a final state.
            Assert.AreEqual(created.StateModel.States[0].Id, created.CurrentState.Id);
            Assert.IsTrue(created.StateModel.States.Last().IsFinal);
            Assert.AreEqual(created.StateModel.Id, EntityTypeScenario.GetStateModel(entityType.Name, created.StateModel.Name).Id);

            StateModel given = StateModelScenario.StateModelScenario.CreateStateModel();
            CurrentEntityState added = EntityTypeScenario.AddNewStateModelToEntityType(entityType.Name, given);
            // When an existing model is attached, its DefaultState becomes the current state; the
            // type now has both models.
            Assert.AreEqual(given.DefaultState.Id, added.CurrentState.Id);
            Assert.AreEqual(2, EntityTypeScenario.GetEntityTypeByName(entityType.Name).StateModels.Count);
            // An unknown model name returns null instead of faulting, unlike GetEntityTypeByName.
            Assert.IsNull(EntityTypeScenario.GetStateModel(entityType.Name, "no such model"));
        }
    }
}
