/*
 * Tests the query object scenario, which holds one query object in Entity and keeps it in step
 * with the server. Setup creates either a default query over Rule entities, with a matching
 * description, or the object assigned to Entity beforehand. Refresh reloads the object, Terminate
 * and Unterminate switch its universal state, and Delete or TearDown remove it and clear Entity.
 * TearDown(false) only terminates it. Each call is expected to do nothing while Entity is null.
 */
using System.ServiceModel;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TestScenarios.GenericServicesScenario;
using TestScenarios.QueryObject;
using Torvonix.Foundation.Common.Base;
using QueryObjectEntity = Torvonix.Foundation.BusinessObjects.QueryObject.QueryObject;

namespace TestScenarios.Tests
{
    [TestClass]
    public class QueryObjectScenarioTests
    {
        [TestMethod]
        public void SetupCreatesTheDefaultQueryOverRulesAndTearDownDeletesIt()
        {
            QueryObjectScenario scenario = new QueryObjectScenario();
            scenario.Setup();
            // The id is saved here because TearDown sets Entity to null.
            long id = scenario.Entity.Id;

            Assert.AreEqual(UniversalState.Active, scenario.Entity.UniversalState);
            Assert.AreEqual("Rule", scenario.Entity.EntityTypeName);
            Assert.AreEqual(scenario.Entity.Name + " Description", scenario.Entity.Description);
            // The default query filters on UniversalState and selects Name as its second property.
            Assert.AreEqual("UniversalState", scenario.Entity.Query.EntityFilter[0].Filter[0].Name);
            Assert.AreEqual("Name", scenario.Entity.Query.EntityFilter[0].Properties[1].Name);

            scenario.TearDown();

            Assert.IsNull(scenario.Entity);
            // Fetching the deleted id must fault, and the check pins the fault's subcode name.
            FaultException fault = Assert.ThrowsException<FaultException>(() => GenericGetsScenario.GetObjectById<QueryObjectEntity>(id));
            Assert.AreEqual("20001", fault.Code.SubCode.Name);
        }

        [TestMethod]
        public void SetupCreatesAGivenQueryObject()
        {
            // A GUID in the name keeps runs from clashing; Setup must store this given object
            // instead of the default one.
            QueryObjectScenario scenario = new QueryObjectScenario { Entity = new QueryObjectEntity { Name = "Z_Given_Query_" + Utilities.NewGuid(), EntityTypeName = "Folder" } };
            string name = scenario.Entity.Name;

            scenario.Setup();

            Assert.IsTrue(scenario.Entity.Id > 0);
            Assert.AreEqual("Folder", GenericGetsScenario.GetObjectByName<QueryObjectEntity>(name).EntityTypeName);
            scenario.TearDown();
        }

        [TestMethod]
        public void RefreshTerminateAndUnterminateFollowTheServer()
        {
            QueryObjectScenario scenario = new QueryObjectScenario();
            scenario.Setup();
            string description = scenario.Entity.Description;

            // The change is local only, so Refresh must bring back the description stored on the
            // server.
            scenario.Entity.Description = "changed here only";
            scenario.Refresh();
            Assert.AreEqual(description, scenario.Entity.Description);

            scenario.Terminate();
            Assert.AreEqual(UniversalState.Terminated, scenario.Entity.UniversalState);
            scenario.Unterminate(true);
            Assert.AreEqual(UniversalState.Active, scenario.Entity.UniversalState);
            scenario.Terminate(true);
            // The stored copy is read here, so the state is checked on the server and not only in
            // Entity.
            Assert.AreEqual(UniversalState.Terminated, GenericGetsScenario.GetObjectById<QueryObjectEntity>(scenario.Entity.Id).UniversalState);
            scenario.Unterminate();
            Assert.AreEqual(UniversalState.Active, scenario.Entity.UniversalState);

            scenario.Delete(true);
            Assert.IsNull(scenario.Entity);
        }

        [TestMethod]
        public void TearDownWithoutDeleteTerminatesAndKeepsTheEntity()
        {
            QueryObjectScenario scenario = new QueryObjectScenario();
            scenario.Setup();

            // TearDown(false) terminates the object both locally and on the server but keeps
            // Entity, so a later TearDown(true) can still delete it.
            scenario.TearDown(false);

            Assert.AreEqual(UniversalState.Terminated, scenario.Entity.UniversalState);
            Assert.AreEqual(UniversalState.Terminated, GenericGetsScenario.GetObjectById<QueryObjectEntity>(scenario.Entity.Id).UniversalState);
            scenario.TearDown(true);
            Assert.IsNull(scenario.Entity);
        }

        [TestMethod]
        public void CallsOnAnEmptyScenarioDoNothing()
        {
            QueryObjectScenario scenario = new QueryObjectScenario();

            // None of these calls may throw or create anything while Entity is null.
            scenario.Refresh();
            scenario.Terminate(true);
            scenario.Unterminate(true);
            scenario.Delete(true);
            scenario.TearDown();
            scenario.TearDown(false);

            Assert.IsNull(scenario.Entity);
        }
    }
}
