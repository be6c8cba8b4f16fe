using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.BusinessOrchestration.FabLiveManagement.InputObjects;
using Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.InputObjects;
using Torvonix.Foundation.BusinessOrchestration.ImportExportManagement.InputObjects;
using Torvonix.Foundation.Common;
using Torvonix.Foundation.Common.Base;
using Torvonix.Foundation.Configuration;
using System;
using TestScenarios.Others;


namespace TestScenarios.FabLive
{
    /// <summary>
    /// Scenario for FabLive
    /// </summary>
    public class FabLiveScenario
    {
        /// <summary>
        /// Gets or sets FabLive
        /// </summary>
        public Torvonix.Foundation.BusinessObjects.FabLive FabLive { get; set; }
        /// <summary>
        /// Not used by any member of this class.
        /// </summary>
        public int NumberOfLayers { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FabLiveScenario" /> class.
        /// </summary>
        public FabLiveScenario()
        {
            // Built unsaved so tests can alter it before Setup persists it.
            FabLive = GetDefaultObject();
        }

        /// <summary>
        /// Gets default object
        /// </summary>
        /// <returns>default FabLive Object</returns>
        public Torvonix.Foundation.BusinessObjects.FabLive GetDefaultObject()
        {
            // Names and description carry a new GUID so repeated runs do not collide; both corners
            // sit at the origin.
            return new Torvonix.Foundation.BusinessObjects.FabLive
            {
                Description = "AreaDesc " + Utilities.NewGuid(),
                Name = "fabLive " + Utilities.NewGuid(),
                BottomRightLocation = new Location()
                {
                    ZCoordinate = 0,
                    XCoordinate = 0,
                    YCoordinate = 0
                },
                UpperLeftLocation = new Location()
                {
                    ZCoordinate = 0,
                    XCoordinate = 0,
                    YCoordinate = 0
                }
            };
        }

        /// <summary>
        /// Setup for FabLive Scenario
        /// </summary>
        public void Setup()
        {
            // Replaces FabLive with the server's copy, which TearDown and Export then use.
            FabLive = new CreateObjectInput { Object = FabLive }.CreateObjectSync().Object as Torvonix.Foundation.BusinessObjects.FabLive;
        }

        /// <summary>
        /// Terminate data
        /// </summary>
        public void TearDown()
        {
            // Removes the record instead of terminating it, unlike the 3D scenario.
            new RemoveFabLiveInput { FabLive = FabLive }.RemoveFabLiveSync();
        }

        /// <summary>
        /// Export the created dataset
        /// </summary>
        /// <returns></returns>
        public string Export()
        {
            // Exports only this one record as XML, suited for Import.
            string xmlExportedFabLive = new ExportObjectsInput
            {
                Objects = new CoreBaseCollection { FabLive}
            }.ExportObjectsSync().Xml;

            return xmlExportedFabLive;
        }

        /// <summary>
        /// Imports the given Xml
        /// </summary>
        /// <param name="xmlToImport">Xml to import</param>
        /// <param name="overrideIfExists">When Xml contains item and this flag is true it overrides</param>
        public void Import(String xmlToImport, bool overrideIfExists = false)
        {
            var importOutput = new ImportFabLiveInput { Xml = xmlToImport, OverrideIfExists = overrideIfExists }.ImportFabLiveSync();

            // Only the first imported record is kept. The import is expected to return at least
            // one, since indexing an empty list throws.
            FabLive = importOutput.FabLives[0];
        }

    }
}
