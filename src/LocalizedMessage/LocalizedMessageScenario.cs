using Torvonix.Foundation.BusinessObjects.Cultures;
using Torvonix.Foundation.BusinessOrchestration.LocalizationManagement.InputObjects;
using System;
using System.Linq;
using TestScenarios.GenericServicesScenario;

namespace TestScenarios.LocalizedMessage
{
    /// <summary>
    /// LocalizedMessage test scenario
    /// </summary>
    public class LocalizedMessageScenario
    {
        /// <summary>
        /// The LocalizedMessage
        /// </summary>
        public LocalizedMessageCollection LocalizedMessages { get; set; }

        /// <summary>
        /// The LocalizedMessage
        /// </summary>
        public Torvonix.Foundation.BusinessObjects.Cultures.LocalizedMessage LocalizedMessage
        {
            get
            {
                // The single-message view is just the first item of the collection, and it returns
                // null when the collection is empty.
                return LocalizedMessages.FirstOrDefault();
            }
            set
            {
                // Assigning this property adds to the collection instead of replacing anything, so
                // each assignment adds one more message.
                LocalizedMessages.Add(value);
            }
        }

        /// <summary>
        /// The Culture
        /// </summary>
        public Torvonix.Foundation.BusinessObjects.Cultures.Culture Culture { get; set; }

        private bool _isCreated = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="LocalizedMessageScenario"/> class.
        /// </summary>
        /// <param name="usageType">Type of LocalizedMessages to test</param>
        /// <param name="numElements">number of LocalizedMessages to create</param>
        public LocalizedMessageScenario(LocalizedMessageUsageType usageType = LocalizedMessageUsageType.FrameworkMessages, Int32 numElements = 1)
        {
            LocalizedMessages = new LocalizedMessageCollection();
            // A count of zero or less still produces one message, so the collection is never empty
            // after construction.
            if(numElements <= 0)
            {
                LocalizedMessages.Add(GetDefaultObject(usageType));
            } else
            {
                for (Int32 i = 0; i < numElements; i++)
                {
                    LocalizedMessages.Add(GetDefaultObject(usageType));
                }
            }
        }

        /// <summary>
        /// Gets the default object.
        /// </summary>
        /// <param name="messageType">Type of the message.</param>
        /// <param name="usageType">Type of the usage.</param>
        /// <returns>Default Object to be used in this test scenario.</returns>
        public Torvonix.Foundation.BusinessObjects.Cultures.LocalizedMessage GetDefaultObject(LocalizedMessageType messageType, LocalizedMessageUsageType usageType)
        {
            if(Culture == null)
            {
                // The culture is looked up once, the first time it is needed, and cached; every
                // message built afterwards shares the same en-US instance.
                Culture = GenericGetsScenario.GetObjectByName<Torvonix.Foundation.BusinessObjects.Cultures.Culture>("en-US");
            }
            return new Torvonix.Foundation.BusinessObjects.Cultures.LocalizedMessage()
            {
                Name = String.Format("LocalizedMessage_{0}", Utilities.LorumIpsumSentenceGenerator(4, GrammarType.LoremIpsum).Replace(".", "")),
                MessageType = messageType,
                MessageText = Utilities.LorumIpsumSentenceGenerator(1, GrammarType.Cyliric).Replace(".",""),
                UsageType = usageType,
                Description = Utilities.LorumIpsumSentenceGenerator(2, GrammarType.ZombieLoremIpsum).Replace(".", ""),
                Culture = Culture
            };
        }

        /// <summary>
        /// Gets the default object.
        /// </summary>
        public Torvonix.Foundation.BusinessObjects.Cultures.LocalizedMessage GetDefaultObject()
        {
            return GetDefaultObject(LocalizedMessageType.Text, LocalizedMessageUsageType.FrameworkMessages);
        }

        /// <summary>
        /// Gets the default object.
        /// </summary>
        /// <param name="usageType">Type of the usage.</param>
        public Torvonix.Foundation.BusinessObjects.Cultures.LocalizedMessage GetDefaultObject(LocalizedMessageUsageType usageType)
        {
            return GetDefaultObject(LocalizedMessageType.Text, usageType);
        }

        /// <summary>
        /// Setups test actions
        /// </summary>
        public void Setup()
        {
            // en-US is loaded only when some message has no culture and no scenario culture has
            // been set yet.
            if (LocalizedMessages.Any(a => a.Culture == null) && Culture == null)
            {
                Culture = GenericGetsScenario.GetObjectByName<Torvonix.Foundation.BusinessObjects.Cultures.Culture>("en-US");
            }
            // Each message that has no culture is given the scenario culture; a culture set on
            // purpose is kept.
            if(LocalizedMessages.Any(a => a.Culture == null))
            {
                for (int i = 0; i < LocalizedMessages.Count; i++)
                {
                    LocalizedMessages[i].Culture = LocalizedMessages[i].Culture ?? Culture;
                }
            }
            FullUpdateLocalizedMessageInput inputMessages = new FullUpdateLocalizedMessageInput()
            {
                LocalizedMessagesToCreate = LocalizedMessages
            };

            // The collection is replaced with the server's returned copies, so the Ids are
            // available to Refresh and TearDown.
            LocalizedMessages = inputMessages.FullUpdateLocalizedMessageSync().LocalizedMessagesToCreate;

            _isCreated = true;
            Refresh();
        }

        /// <summary>
        /// Tears the test actions 
        /// </summary>
        public void TearDown()
        {
            // Messages that were never created are not sent to be removed.
            if (!_isCreated)
            {
                return;
            }

            // Refreshing first gives the remove call the server's current copies of the messages.
            Refresh();
            try
            {
                new FullUpdateLocalizedMessageInput()
                {
                    LocalizedMessagesToRemove = LocalizedMessages
                }.FullUpdateLocalizedMessageSync();
            }
            catch (Exception)
            {
                //must be in use.
            }
            // After teardown the collection is null, so calling Refresh, Setup or the
            // LocalizedMessage property again throws NullReferenceException.
            LocalizedMessages = null;
        }

        /// <summary>
        /// Test code refresh in case the code is being worked on
        /// </summary>
        public void Refresh()
        {
            for (int i = 0; i < LocalizedMessages.Count; i++)
            {
                // Each entry is reloaded by Id, so this is only meaningful after Setup has given
                // the messages their server Ids.
                LocalizedMessages[i] = GenericGetsScenario.GetObjectById<Torvonix.Foundation.BusinessObjects.Cultures.LocalizedMessage>(LocalizedMessages[i].Id);
            }
        }
    }
}
