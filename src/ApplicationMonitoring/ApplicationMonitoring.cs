using Torvonix.Foundation.BusinessObjects;

namespace TestScenarios.ApplicationMonitoring
{
    /// <summary>
    /// AppMonitor scenario class.
    /// </summary>
    public class ApplicationMonitoring
    {
        #region Public
        /// <summary>
        /// Set up for the test scenario.
        /// </summary>
        public void Setup()
        {
        }

        /// <summary>
        /// Tear down for the test scenario.
        /// </summary>
        public void TearDown()
        {
        }
        #endregion
    }
}
