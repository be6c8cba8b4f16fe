namespace TestScenarios.UIPageScenario
{
    using Torvonix.Foundation.BusinessObjects;
    using Torvonix.Foundation.Common.Base;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using TestScenarios.QueryObject;
    using TestScenarios.FabLive;

    /// <summary>
    /// Scenario of UIPage.
    /// </summary>
    public class UIPageScenario
    {
        #region Properties

        /// <summary>
        /// Gets or sets the data used to setup the scenario.
        /// </summary>
        public UIPage Entity { get; set; }

        /// <summary>
        /// Gets or sets the data used to setup the scenario.
        /// </summary>
        public string Settings { get; set; }

        /// <summary>
        /// Gets or sets the QueryObject scenario.
        /// </summary>
        public QueryObjectScenario queryObjectScenario = null;

        /// <summary>
        /// Gets or sets the FabLive 3D scenario.
        /// </summary>
        public FabLive3DScenario fablive3DScenario = null;

        /// <summary>
        /// Gets or sets the UIPage scenario.
        /// </summary>
        public UIPageScenario uiPageScenario = null;

        /// <summary>
        /// Gets or sets wether the entity shall be created with a Settings of a QueryObject widget.
        /// </summary>
        public bool IsToCreateQueryObjectSettings { get; set; }

        /// <summary>
        /// Gets or sets wether the entity shall be created with a Settings of a FabLive 3D widget.
        /// </summary>
        public bool IsToCreateFabLive3DSettings { get; set; }

        /// <summary>
        /// Gets or sets wether the entity shall be created with a Settings of UIPage widget. Needed for the 
        /// UIPage2 scenario.
        /// </summary>
        public bool IsToCreateUIPageSettings { get; set; }

        /// <summary>
        /// Gets or sets wether the entity shall be created with a Settings of UIPage2 widget.
        /// </summary>
        public bool IsToCreateUIPage2Settings { get; set; }

        /// <summary>
        /// Gets or sets UIPage2 scenarios list.
        /// </summary>
        public List<UIPageScenario> uiPageScenarioList = null;

        /// <summary>
        /// Gets or sets wether the entity shall be created with a LocalizedMessage of UIPage widget.
        /// </summary>
        public bool IsToCreateUILocalizedMessageSettings { get; set; }

        /// <summary>
        /// Gets or sets LocalizedMessage property of the entity.
        /// </summary>
        public string LocalizedMessage { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Setup of scenario without XML result validation.
        /// </summary>
        public void Setup()
        {            
            // Exactly one builder runs per Setup, picked in the order QueryObject, localized
            // message, FabLive 3D, UIPage, then plain Settings. When several flags are set, only
            // the first match counts. IsToCreateUIPage2Settings is never checked here; callers
            // pass its settings through Settings, built by ObjectWithUIPage2WidgetSettings.
            UIPage entity = null;
            if (this.Entity == null)
            {
                if (this.IsToCreateQueryObjectSettings)
                {
                    entity = GetDefaultObjectWithQueryObjectSettings();
                }
                else if (this.IsToCreateUILocalizedMessageSettings && !string.IsNullOrEmpty(this.LocalizedMessage))
                {
                    entity = GetDefaultObjectWithUILocalizedMessageSettings(this.LocalizedMessage);
                }
                else if (this.IsToCreateFabLive3DSettings)
                {
                    entity = GetDefaultObjectWithFabLive3DSettings();
                }
                else if (this.IsToCreateUIPageSettings)
                {
                    entity = GetDefaultObjectWithUIPageSettings();
                }
                else
                {
                    entity = GetDefaultObject(this.Settings);
                }
            }
            else
            {
                // A caller-supplied Entity is sent to CreateObject as it is, so its Name must not
                // clash with an existing page.
                entity = this.Entity;
            }
  
            // Entity is replaced by what CreateObject returns, so later Refresh and Terminate
            // calls work on the persisted object and its Id.
            this.Entity = GenericServicesScenario.GenericGetsScenario.CreateObject<UIPage>(entity);            
        }

        /// <summary>
        /// Tear down  of scenario without XML result validation.
        /// </summary>
        public void TearDown()
        {
            // A scenario whose Setup never ran has nothing to tear down. Returning here also skips
            // the embedded scenarios.
            if (this.Entity == null)
            {
                return;
            }

            // The page is terminated before the scenarios it embeds are torn down, so the
            // referenced query, FabLive or page still exists while the referencing page is
            // terminated. The refresh reloads its state so an already terminated page is not
            // terminated again.
            Terminate(true);

            if (this.queryObjectScenario != null)
            {
                // Only the QueryObject teardown receives an argument; the others are called
                // without one.
                this.queryObjectScenario.TearDown(true);
            }

            if (this.fablive3DScenario != null)
            {
                this.fablive3DScenario.TearDown();
            }

            if (this.uiPageScenario != null)
            {
                this.uiPageScenario.TearDown();
            }
        }

        /// <summary>
        /// Refresh the entity UIPage from database.
        /// </summary>
        public void Refresh()
        {
            // Reloads by Id, so any local changes to Entity that were not saved are dropped.
            if (this.Entity == null)
            {
                return;
            }

            this.Entity = GenericServicesScenario.GenericGetsScenario.GetObjectById<UIPage>(this.Entity.Id);
        }

        /// <summary>
        /// Terminate the entity UIPage.
        /// </summary>
        /// <param name="isToRefresh">Bool to determine wether the Terminate() call shall refresh the entity UIPage from database.</param>
        public void Terminate(bool isToRefresh = false)
        {
            if (this.Entity == null)
            {
                return;
            }

            if (isToRefresh)
            {
                this.Refresh();
            }

            // Calling terminate on an already terminated page is avoided. This check relies on
            // UniversalState being current, which is why Terminate(true) refreshes first.
            if (this.Entity.UniversalState != UniversalState.Terminated)
            {
                this.Entity = GenericServicesScenario.GenericGetsScenario.TerminateObject(this.Entity);
            }

            // Embedded scenarios are only refreshed, not terminated, so their local copies pick up
            // any change the page termination made on the server.
            if (this.queryObjectScenario != null)
            {
                this.queryObjectScenario.Refresh();
            }

            if (this.fablive3DScenario != null)
            {
                this.fablive3DScenario.Refresh();
            }

            if (this.uiPageScenario != null)
            {
                this.uiPageScenario.Refresh();
            }
        }

        /// <summary>
        /// Unterminate the entity UIPage.
        /// </summary>
        /// <param name="isToRefresh">Bool to determine wether the Unterminate() call shall refresh the entity UIPage from database.</param>
        public void Unterminate(bool isToRefresh = false)
        {
            if (this.Entity == null)
            {
                return;
            }

            if (isToRefresh)
            {
                this.Refresh();
            }

            // There is no state check here, unlike Terminate. Calling this on a page that is not
            // terminated goes straight to the service.
            this.Entity = GenericServicesScenario.GenericGetsScenario.UnterminateObject(this.Entity);

            if (this.queryObjectScenario != null)
            {
                this.queryObjectScenario.Refresh();
            }

            if (this.fablive3DScenario != null)
            {
                this.fablive3DScenario.Refresh();
            }

            if (this.uiPageScenario != null)
            {
                this.uiPageScenario.Refresh();
            }
        }

        /// <summary>
        /// Get the default entity UIPage that will be created.
        /// </summary>
        /// <param name="settings">The provided settings.</param>
        /// <returns>UIPage default entity.</returns>
        private UIPage GetDefaultObject(string settings)
        {
            var entity = new UIPage();

            // The GUID suffix keeps names unique across runs. The "Z_Automatic_" prefix marks the
            // page as test data.
            entity.Name = "Z_Automatic_UIPage_" + Utilities.NewGuid();
            entity.Description = entity.Name + " Description";
            entity.UIType = UIType.Standard;
            entity.IsSystem = false;
            entity.IsTemplate = false;
            entity.Settings = settings;

            return entity;
        }

        /// <summary>
        /// Get the default entity UIPage that will be created with a settings of the QueryObject widget.
        /// </summary>
        /// <returns>UIPage default entity.</returns>
        private UIPage GetDefaultObjectWithQueryObjectSettings()
        {
            // The query must exist before the JSON is filled in, because its persisted Id and Name
            // replace the placeholders.
            this.queryObjectScenario = new QueryObjectScenario();
            this.queryObjectScenario.Setup();

            Assembly assembly = Assembly.GetExecutingAssembly();
            string fileContent = string.Empty;
            // The resource name must match the embedded file's namespace path. A missing resource
            // gives a null stream, and the reader fails.
            using (System.IO.Stream stream = assembly.GetManifestResourceStream("TestScenarios.UIPage.UIPageWithQueryObjectWidget.json"))
            {
                System.IO.StreamReader reader = new System.IO.StreamReader(stream);
                fileContent = reader.ReadToEnd();
            }

            // This is plain text replacement with no JSON escaping, so a name containing quotes or
            // backslashes would produce invalid settings.
            var settings = fileContent.Replace("%QUERY_ID%", this.queryObjectScenario.Entity.Id.ToString());
            settings = settings.Replace("%QUERY_NAME%", this.queryObjectScenario.Entity.Name);

            return GetDefaultObject(settings);
        }

        /// <summary>
        /// Get the default entity UIPage that will be created with a LocalizedMessage of the UIPage widget.
        /// </summary>
        /// <returns>UIPage default entity.</returns>
        private UIPage GetDefaultObjectWithUILocalizedMessageSettings(string locMessage = null)
        {
            string fileContent = string.Empty;
            using (System.IO.Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("TestScenarios.UIPage.UIPageWithLocalizedMessage.json"))
            {
                System.IO.StreamReader reader = new System.IO.StreamReader(stream);
                fileContent = reader.ReadToEnd();
            }

            // Setup reaches this only with a non-empty message. A direct call with null makes
            // Replace remove the placeholder.
            var settings = fileContent.Replace("%DESCRIPTION%", locMessage);

            return GetDefaultObject(settings);
        }

        /// <summary>
        /// Get the default entity UIPage that will be created with a settings of the FabLive 3D widget.
        /// </summary>
        /// <returns>UIPage default entity.</returns>
        private UIPage GetDefaultObjectWithFabLive3DSettings()
        {
            this.fablive3DScenario = new FabLive3DScenario();
            // Ten layers are created, each with one to five filterable properties, appearance
            // behaviors and object representations. The ranges are inclusive as passed to
            // FabLive3DScenario.
            this.fablive3DScenario.NumberOfLayers = 10;
            this.fablive3DScenario.IsToCreateLayerFilterableProperties = true;
            this.fablive3DScenario.MinNumberOfLayerFilterableProperties = 1;
            this.fablive3DScenario.MaxNumberOfLayerFilterableProperties = 5;
            this.fablive3DScenario.IsToCreateLayerAppearancePropertyBehaviors = true;
            this.fablive3DScenario.MinNumberOfLayerAppearancePropertyBehaviors = 1;
            this.fablive3DScenario.MaxNumberOfLayerAppearancePropertyBehaviors = 5;
            this.fablive3DScenario.IsToCreateLayerObjectRepresentations = true;
            this.fablive3DScenario.MinNumberOfLayerObjectRepresentations = 1;
            this.fablive3DScenario.MaxNumberOfLayerObjectRepresentations = 5;
            this.fablive3DScenario.Setup();

            string fileContent = string.Empty;
            using (System.IO.Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("TestScenarios.UIPage.UIPageWithFabLive3DWidget.json"))
            {
                System.IO.StreamReader reader = new System.IO.StreamReader(stream);
                fileContent = reader.ReadToEnd();
            }

            var settings = fileContent.Replace("%FABLIVE_ID%", this.fablive3DScenario.Entity.Id.ToString());
            settings = settings.Replace("%FABLIVE_NAME%", this.fablive3DScenario.Entity.Name);

            return GetDefaultObject(settings);
        }

        /// <summary>
        /// Get the default entity UIPage that will be created with a settings of the UIPage widget.
        /// </summary>
        /// <returns>UIPage default entity.</returns>
        private UIPage GetDefaultObjectWithUIPageSettings()
        {
            // The inner scenario has every flag off, so it takes the plain GetDefaultObject path
            // with null Settings. This keeps the nesting to one level.
            this.uiPageScenario = new UIPageScenario();
            this.uiPageScenario.IsToCreateFabLive3DSettings = false;
            this.uiPageScenario.IsToCreateQueryObjectSettings = false;
            this.uiPageScenario.IsToCreateQueryObjectSettings = false;
            this.uiPageScenario.Setup();

            string fileContent = string.Empty;
            using (System.IO.Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("TestScenarios.UIPage.UIPageWithUIPageWidget.json"))
            {
                System.IO.StreamReader reader = new System.IO.StreamReader(stream);
                fileContent = reader.ReadToEnd();
            }

            var settings = fileContent.Replace("%UIPAGE_ID%", this.uiPageScenario.Entity.Id.ToString());
            settings = settings.Replace("%UIPAGE_NAME%", this.uiPageScenario.Entity.Name);

            return GetDefaultObject(settings);
        }

        /// <summary>
        /// Get the settings of the default entity UIPage that will be created.
        /// </summary>
        /// <returns>string default entity.</returns>
        public string ObjectWithUIPage2WidgetSettings()
        {
            // Each call replaces uiPageScenarioList. TearDown never tears down the pages in this
            // list, so the caller owns their cleanup.
            uiPageScenarioList = new List<UIPageScenario>();

            // Two independent plain pages are created so the UIPage2 widget can reference two
            // distinct Ids and Names.
            UIPageScenario uiPage1Scenario = new UIPageScenario();
            uiPage1Scenario.IsToCreateFabLive3DSettings = false;
            uiPage1Scenario.IsToCreateQueryObjectSettings = false;
            uiPage1Scenario.IsToCreateQueryObjectSettings = false;
            uiPage1Scenario.Setup();
            this.uiPageScenarioList.Add(uiPage1Scenario);

            UIPageScenario uiPage2Scenario = new UIPageScenario();
            uiPage2Scenario.IsToCreateFabLive3DSettings = false;
            uiPage2Scenario.IsToCreateQueryObjectSettings = false;
            uiPage2Scenario.IsToCreateQueryObjectSettings = false;
            uiPage2Scenario.Setup();
            this.uiPageScenarioList.Add(uiPage2Scenario);

            string fileContent = string.Empty;
            using (System.IO.Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("TestScenarios.UIPage.UIPageWithUIPage2Widget.json"))
            {
                System.IO.StreamReader reader = new System.IO.StreamReader(stream);
                fileContent = reader.ReadToEnd();
            }

            // Placeholders are replaced by exact text. If "%UIPAGE_ID1%" were swapped for a
            // shorter pattern such as "%UIPAGE_ID%", it would match inside the numbered ones.
            var settings = fileContent.Replace("%UIPAGE_ID1%", uiPage1Scenario.Entity.Id.ToString());
            settings = settings.Replace("%UIPAGE_NAME1%", uiPage1Scenario.Entity.Name);

            settings = settings.Replace("%UIPAGE_ID2%", uiPage2Scenario.Entity.Id.ToString());
            settings = settings.Replace("%UIPAGE_NAME2%", uiPage2Scenario.Entity.Name);

            // Only the settings string is returned. No page is created here; the caller puts it in
            // Settings before Setup.
            return settings;
        }

        #endregion
    }
}
