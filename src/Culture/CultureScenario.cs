/*
 * Creates a culture for tests, optionally with one localized message, and deletes both afterwards.
 * Setup fills in a default culture when none is given and creates it. AddLocalizedMessages uses
 * that created Culture, so it belongs after Setup. TearDown removes the message first, reloads the
 * culture and deletes it, and does nothing if Setup never completed.
 */
using Torvonix.Foundation.BusinessObjects.Cultures;
using Torvonix.Foundation.BusinessOrchestration.LocalizationManagement.InputObjects;
using System;
using TestScenarios.GenericServicesScenario;
using TestScenarios.LocalizedMessage;

namespace TestScenarios.Culture
{
    public class CultureScenario
    {
        /// <summary>
        /// Gates TearDown; it is set only after creation in Setup returns.
        /// </summary>
        private bool wasCreated = false; 
        public Torvonix.Foundation.BusinessObjects.Cultures.Culture Culture
        {
            get; set;
        }

        public LocalizedMessageScenario LocalizedMessageScenario
        {
            get; set;
        }
              
        public void AddLocalizedMessages()
        {
            // The scenario and its message both point at this Culture, so it must already exist on
            // the server.
            LocalizedMessageScenario = new LocalizedMessage.LocalizedMessageScenario(LocalizedMessageUsageType.Client, 1)
            {
                Culture = this.Culture,
                LocalizedMessage = new Torvonix.Foundation.BusinessObjects.Cultures.LocalizedMessage()
                {                    
                    Culture = this.Culture,
                    Name = string.Format("LocalizedMessage_{0}", TestScenarios.Utilities.LorumIpsumSentenceGenerator(1, TestScenarios.GrammarType.LoremIpsum).Replace(".", "")),
                    MessageType = LocalizedMessageType.Message,
                    MessageText = TestScenarios.Utilities.LorumIpsumSentenceGenerator(1, TestScenarios.GrammarType.BaconLoremIpsum).Replace(".", ""),
                    Description = TestScenarios.Utilities.LorumIpsumSentenceGenerator(2, TestScenarios.GrammarType.ZombieLoremIpsum).Replace(".", "")                    
                }
            };

            LocalizedMessageScenario.Setup();            
        }
              
        public Torvonix.Foundation.BusinessObjects.Cultures.Culture GetDefaultObject()
        {
            // Name and description come from random sentences with their periods removed; the flag
            // image path is fixed.
            return new Torvonix.Foundation.BusinessObjects.Cultures.Culture(){ 
                Name = Utilities.LorumIpsumSentenceGenerator(1, TestScenarios.GrammarType.LoremIpsum).Replace(".",""),
                Description = Utilities.LorumIpsumSentenceGenerator(2, TestScenarios.GrammarType.ZombieLoremIpsum).Replace(".", ""),
                FlagImageFile = @"C:\flag.png"
        } ;
        }

        public void Setup()
        {
            if (this.Culture == null)
            {
                this.Culture = this.GetDefaultObject();
            }
                               
            // A Culture given by the caller is also sent for creation, not looked up.
            this.Culture  = GenericGetsScenario.CreateObject<Torvonix.Foundation.BusinessObjects.Cultures.Culture>(this.Culture);
            wasCreated = true;
        }

        public void TearDown()
        {
            if (!wasCreated)
                return;

            // The message goes before the culture it belongs to is deleted.
            if(LocalizedMessageScenario != null)
            LocalizedMessageScenario.TearDown();

            // Deletes the server's current version rather than the possibly stale local copy.
            Refresh();
            DeleteCultureInput deleteCultureInput = new DeleteCultureInput()
            {
                Culture = this.Culture
            };
            deleteCultureInput.DeleteCultureSync();
            this.Culture = null;
        }
        /// <summary>
        /// Needs a non-null Culture with an Id, so it can't be used after TearDown has cleared
        /// Culture.
        /// </summary>
        public void Refresh()
        {
            this.Culture = TestScenarios.GenericServicesScenario.GenericGetsScenario.GetObjectById<Torvonix.Foundation.BusinessObjects.Cultures.Culture>(this.Culture.Id);
        }

    }
}
