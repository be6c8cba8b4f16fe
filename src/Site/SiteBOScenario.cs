using Torvonix.Foundation.BusinessObjects;
namespace TestScenarios.Site
{
    /// <summary>
    /// Scenario for COllection of Test Entities
    /// </summary>
    public sealed class SiteBOScenario : BaseScenario<Torvonix.Foundation.BusinessObjects.Site>
    {
        /// <summary>
        /// Gets an instance of the default object
        /// </summary>
        /// <returns>Returns an instance of the default object</returns>
        public override Torvonix.Foundation.BusinessObjects.Site GetDefaultObject()
        {
            // The unique suffix keeps site names from clashing between runs; the "Z_" prefix
            // places the test sites together.
            return new Torvonix.Foundation.BusinessObjects.Site
                       {
                           Name = string.Format("Z_Automatic_Created_Test_Site_{0}", Utilities.GetUniqueKey()),
                           Description = Utilities.LorumIpsumGenerator(1, true, GrammarType.LoremIpsum)
                       };
        }
    }
}
