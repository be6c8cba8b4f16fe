/*
 * Tests for LocalizedMessageScenario. The constructor builds a list of messages in memory for a
 * usage type and a count, and GetDefaultObject builds a single message. Setup saves the messages
 * with their cultures, Refresh reloads them, and TearDown deletes them and clears the list.
 * Nothing reaches the server before Setup, which is why TearDown at that point leaves the list as
 * it was.
 */
using System.Linq;
using System.ServiceModel;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TestScenarios.GenericServicesScenario;
using TestScenarios.LocalizedMessage;

namespace TestScenarios.Tests
{
    using Torvonix.Foundation.BusinessObjects.Cultures;

    [TestClass]
    public class LocalizedMessageScenarioTests
    {
        [TestMethod]
        public void ConstructionGivesOneMessageForZeroAndTheCountAskedForOtherwise()
        {
            // A count of 0 still yields one message, and LocalizedMessage is the first element of
            // the list.
            LocalizedMessageScenario none = new LocalizedMessageScenario(LocalizedMessageUsageType.FrameworkMessages, 0);
            LocalizedMessageScenario several = new LocalizedMessageScenario(LocalizedMessageUsageType.Client, 3);

            Assert.AreEqual(1, none.LocalizedMessages.Count);
            Assert.AreSame(none.LocalizedMessages[0], none.LocalizedMessage);
            Assert.AreEqual(3, several.LocalizedMessages.Count);
            // Every generated name is distinct, and the culture defaults to en-US.
            Assert.AreEqual(3, several.LocalizedMessages.Select(m => m.Name).Distinct().Count());
            Assert.IsTrue(several.LocalizedMessages.All(m => m.UsageType == LocalizedMessageUsageType.Client && m.Culture.Name == "en-US"));
        }

        [TestMethod]
        public void GetDefaultObjectFillsTheTypesGivenAndTextByDefault()
        {
            LocalizedMessageScenario scenario = new LocalizedMessageScenario();

            // With no arguments, the message type is Text and the usage type is FrameworkMessages.
            // Each argument given overrides only its own default.
            LocalizedMessage plain = scenario.GetDefaultObject();
            LocalizedMessage client = scenario.GetDefaultObject(LocalizedMessageUsageType.Client);
            LocalizedMessage message = scenario.GetDefaultObject(LocalizedMessageType.Message, LocalizedMessageUsageType.Client);

            Assert.AreEqual(LocalizedMessageType.Text, plain.MessageType);
            Assert.AreEqual(LocalizedMessageUsageType.FrameworkMessages, plain.UsageType);
            Assert.AreEqual(LocalizedMessageType.Text, client.MessageType);
            Assert.AreEqual(LocalizedMessageUsageType.Client, client.UsageType);
            Assert.AreEqual(LocalizedMessageType.Message, message.MessageType);
            StringAssert.StartsWith(message.Name, "LocalizedMessage_");
            // Generated names start with "LocalizedMessage_", and the name, text and description
            // contain no dot.
            Assert.IsFalse(message.Name.Contains(".") || message.MessageText.Contains(".") || message.Description.Contains("."));
            // The message shares the scenario's Culture instance rather than holding a copy.
            Assert.AreSame(scenario.Culture, message.Culture);
        }

        [TestMethod]
        public void SetupGivesEnglishToAMessageWithoutACultureKeepsAChosenOneAndTearDownRemovesThem()
        {
            // The culture's unique name keeps it apart from cultures created by other runs.
            Culture other = GenericGetsScenario.CreateObject(new Culture { Name = "zz-" + Utilities.GetUniqueKey() });
            LocalizedMessageScenario scenario = new LocalizedMessageScenario(LocalizedMessageUsageType.Client, 2);
            // The scenario culture and the second message's culture are cleared, and Setup is
            // expected to fall back to en-US for both. The first message keeps the culture chosen
            // for it.
            scenario.Culture = null;
            scenario.LocalizedMessages[0].Culture = other;
            scenario.LocalizedMessages[1].Culture = null;

            scenario.Setup();

            LocalizedMessageCollection messages = scenario.LocalizedMessages;
            Assert.AreEqual("en-US", scenario.Culture.Name);
            Assert.IsTrue(messages.All(m => m.Id > 0));
            CollectionAssert.AreEqual(new[] { other.Name, "en-US" }, messages.Select(m => m.Culture.Name).ToArray());

            messages[0].MessageText = "Changed here only";
            // Refresh replaces the local edit with the stored text.
            scenario.Refresh();
            Assert.AreNotEqual("Changed here only", scenario.LocalizedMessage.MessageText);

            // TearDown deletes the stored messages and sets the list to null. Fetching a deleted
            // message by id then throws a FaultException.
            scenario.TearDown();

            Assert.IsNull(scenario.LocalizedMessages);
            Assert.ThrowsException<FaultException>(() => GenericGetsScenario.GetObjectById<LocalizedMessage>(messages[0].Id));
        }

        [TestMethod]
        public void TearDownBeforeSetupKeepsTheMessages()
        {
            LocalizedMessageScenario scenario = new LocalizedMessageScenario();

            // Before Setup there is nothing stored, so TearDown leaves the in-memory list alone.
            scenario.TearDown();

            Assert.AreEqual(1, scenario.LocalizedMessages.Count);
        }
    }
}
