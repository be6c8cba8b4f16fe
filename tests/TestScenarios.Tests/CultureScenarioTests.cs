/*
 * Tests CultureScenario, which creates either a default or a given culture and can add localized
 * messages through its LocalizedMessageScenario. TearDown deletes the messages, then the culture,
 * and then sets Culture to null. Refresh reads the stored culture back and drops local edits.
 * TearDown without Setup deletes nothing and keeps the reference.
 */
using System.Linq;
using System.ServiceModel;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TestScenarios.Culture;
using TestScenarios.GenericServicesScenario;

namespace TestScenarios.Tests
{
    using Torvonix.Foundation.BusinessObjects.Cultures;

    [TestClass]
    public class CultureScenarioTests
    {
        [TestMethod]
        public void SetupWithTheDefaultCultureAddsMessagesAndTearDownDeletesThemThenTheCulture()
        {
            CultureScenario scenario = new CultureScenario();
            scenario.Setup();
            Culture culture = scenario.Culture;
            Assert.IsTrue(culture.Id > 0);
            // The default culture's name has no "." and a fixed flag image path.
            Assert.IsFalse(culture.Name.Contains("."));
            Assert.AreEqual(@"C:\flag.png", culture.FlagImageFile);

            // Two messages are added: the first in en-US and the second in the scenario's culture,
            // with type Message.
            scenario.AddLocalizedMessages();
            LocalizedMessageCollection messages = scenario.LocalizedMessageScenario.LocalizedMessages;
            Assert.AreEqual(2, messages.Count);
            Assert.IsTrue(messages.All(m => m.Id > 0));
            Assert.AreEqual("en-US", messages[0].Culture.Name);
            Assert.AreEqual(culture.Id, messages[1].Culture.Id);
            Assert.AreEqual(LocalizedMessageType.Message, messages[1].MessageType);

            scenario.TearDown();

            Assert.IsNull(scenario.Culture);
            // Deleted objects fault when read by id.
            Assert.ThrowsException<FaultException>(() => GenericGetsScenario.GetObjectById<Culture>(culture.Id));
            foreach (LocalizedMessage message in messages)
            {
                Assert.ThrowsException<FaultException>(() => GenericGetsScenario.GetObjectById<LocalizedMessage>(message.Id));
            }
        }

        [TestMethod]
        public void SetupWithAGivenCultureCreatesItAndRefreshReadsItBack()
        {
            string name = "zz-" + Utilities.GetUniqueKey();
            CultureScenario scenario = new CultureScenario { Culture = new Culture { Name = name, Description = "Given" } };
            scenario.Setup();
            Assert.AreEqual(name, GenericGetsScenario.GetObjectById<Culture>(scenario.Culture.Id).Name);

            // The edit is never saved, so Refresh replaces it with the stored "Given".
            scenario.Culture.Description = "Changed here only";
            scenario.Refresh();
            Assert.AreEqual("Given", scenario.Culture.Description);

            scenario.TearDown();
            Assert.ThrowsException<FaultException>(() => GenericGetsScenario.GetObjectByName<Culture>(name));
        }

        [TestMethod]
        public void TearDownWithoutSetupDeletesNothing()
        {
            Culture english = GenericGetsScenario.GetObjectByName<Culture>("en-US");
            // The existing en-US culture is passed in without Setup, and TearDown must neither
            // delete it nor clear the reference.
            CultureScenario scenario = new CultureScenario { Culture = english };

            scenario.TearDown();

            Assert.AreSame(english, scenario.Culture);
            Assert.AreEqual(english.Id, GenericGetsScenario.GetObjectByName<Culture>("en-US").Id);
        }
    }
}
