using System;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TestScenarios.Site;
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
            Console.WriteLine(System.Security.Principal.WindowsIdentity.GetCurrent().Name);
            Assert.IsTrue(scenario.Entity.Id > 0);
            Assert.AreEqual(UniversalState.Active, scenario.Entity.UniversalState);
            StringAssert.StartsWith(scenario.Entity.Name, "Z_Automatic_Created_Test_Site_");

            scenario.TearDown();

            Assert.AreEqual(UniversalState.Terminated, scenario.Entity.UniversalState);
        }
    }
}
