/*
 * Tests the ConfigScenario helpers that create, read, update and delete configuration entries.
 * Each test works under its own unique parent path so that runs do not collide. Paths read back
 * through GetConfigByPath end in a slash, and CreateConfig accepts a parent with or without a
 * trailing slash.
 */
using System.ServiceModel;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TestScenarios.Config;

namespace TestScenarios.Tests
{
    using Torvonix.Foundation.Configuration;

    [TestClass]
    public class ConfigScenarioTests
    {
        [TestMethod]
        public void CreateConfigTakesTheValueTypeFromTheValueTheGivenTypeOrNone()
        {
            string parent = "/TestScenarios/" + Utilities.GetUniqueKey();

            Config fromValue = ConfigScenario.CreateConfig(parent, "FromValue", 5);
            // An explicit type makes the string "5" store with ValueType System.Int32, and it
            // reads back as "5". The parent has a trailing slash here.
            Config fromType = ConfigScenario.CreateConfig(parent + "/", "FromType", "5", typeof(int));
            // A null value with no type leaves ValueType null.
            Config none = ConfigScenario.CreateConfig(parent, "None", null);

            Assert.AreEqual("System.Int32", fromValue.ValueType);
            Assert.AreEqual("System.Int32", fromType.ValueType);
            Assert.IsNull(none.ValueType);
            Assert.AreEqual(fromValue.Id, ConfigScenario.GetConfigByPath(parent + "/FromValue/").Id);
            Assert.AreEqual("5", ConfigScenario.GetConfigByPath(parent + "/FromType/").Value);
        }

        [TestMethod]
        public void CreateConfigOfAnExistingEntryReturnsItUnchanged()
        {
            string parent = "/TestScenarios/" + Utilities.GetUniqueKey() + "/";
            Config created = ConfigScenario.CreateConfig(parent, "Entry", "first");

            // Creating an entry that already exists returns the first entry with its value "first"
            // unchanged.
            Config again = ConfigScenario.CreateConfig(parent, "Entry", "second");

            Assert.AreEqual(created.Id, again.Id);
            Assert.AreEqual("first", again.Value);
        }

        [TestMethod]
        public void UpdateConfigChangesTheValueAndDeleteConfigRemovesTheEntry()
        {
            string path = "/TestScenarios/" + Utilities.GetUniqueKey() + "/Entry/";
            // The parent is the path with its last "Entry/" segment removed, so the entry lands
            // exactly at the path.
            Config created = ConfigScenario.CreateConfig(path.Substring(0, path.Length - "Entry/".Length), "Entry", 1);

            Config updated = ConfigScenario.UpdateConfig(path, 9);

            Assert.AreEqual(created.Id, updated.Id);
            Assert.AreEqual(9, ConfigScenario.GetConfigByPath(path).Value);

            ConfigScenario.DeleteConfig(updated);

            // After deletion, reading the path faults.
            Assert.ThrowsException<FaultException>(() => ConfigScenario.GetConfigByPath(path));
        }
    }
}
