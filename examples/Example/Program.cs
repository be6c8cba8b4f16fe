/*
 * Drives three scenarios one after another: a site given two generated attributes and one state
 * model, a lookup table with three values, and a folder. For each it prints the object's name, id
 * and universal state. The site's calls feed each other, and each Load call comes before the
 * printing that reads what it loaded.
 */
using System;
using TestScenarios.Folder;
using TestScenarios.Others;
using TestScenarios.Site;
using Torvonix.Foundation.BusinessObjects;

namespace TestScenarios.Example
{
    /// <summary>
    /// Runs a few core scenarios end to end and prints what came back.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Entry point.
        /// </summary>
        public static void Main()
        {
            // A site with attributes and a state model.
            SiteBOScenario site = new SiteBOScenario();
            site.Setup();
            site.GenerateAttributes(2);
            // The attributes generated above go back in through the scenario's EntityAttributes,
            // so GenerateAttributes must run first.
            site.UpdateAttributes(site.EntityAttributes);
            site.GenerateStateModels(1);
            site.AddStateModels(site.EntityStateModels);
            site.LoadAttributes();
            Console.WriteLine("Site {0} (id {1}) is {2} with {3} attributes", site.Entity.Name, site.Entity.Id, site.Entity.UniversalState, site.Entity.Attributes.Count);
            site.LoadStateModels();
            // CurrentStates is read only after LoadStateModels on the line above.
            foreach (CurrentEntityState state in site.Entity.CurrentStates)
            {
                Console.WriteLine("  in state model {0}, state {1}", state.StateModel.Name, state.CurrentState.Name);
            }

            // A lookup table with values.
            LookupTable lookupTable = LookupTableScenario.CreateLookupTableWithValues(3);
            Console.WriteLine("Lookup table {0} (id {1}) is {2} with values:", lookupTable.Name, lookupTable.Id, lookupTable.UniversalState);
            foreach (LookupTableValue value in lookupTable.Values)
            {
                Console.WriteLine("  {0} (id {1})", value.Value, value.Id);
            }

            // A folder under the root folder.
            FolderBOScenario folder = new FolderBOScenario();
            folder.Setup();
            Console.WriteLine("Folder {0} (id {1}) is {2}, under {3}", folder.Folder.Name, folder.Folder.Id, folder.Folder.UniversalState, folder.Folder.ParentFolder.Name);

            // Teardown runs in reverse order of setup: folder, then lookup table, then site.
            folder.TearDown();
            LookupTableScenario.TerminateLookupTable(lookupTable);
            site.TearDown();
            // Entity is read after TearDown, so this prints whatever state TearDown left on it.
            Console.WriteLine("After tear down the site is {0}", site.Entity.UniversalState);
        }
    }
}
