/*
 * Checks the generic get helpers against sites and folders made through their scenarios. It covers
 * lookups by id, name or filter, the DataSet form of a filter query, attribute and relation
 * loading, and folder paths. A filter that matches nothing yields an empty collection, while a
 * lookup by an unknown id faults.
 */
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.ServiceModel;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TestScenarios.Folder;
using TestScenarios.GenericServicesScenario;
using TestScenarios.Site;
using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.BusinessObjects.QueryObject;
using Torvonix.Foundation.Common;

namespace TestScenarios.Tests
{
    [TestClass]
    public class GenericGetsScenarioCoreTests
    {
        [TestMethod]
        public void GetsFindTheObjectByIdByNameAndByFilter()
        {
            SiteBOScenario site = SiteBOScenarioTests.NewSite();

            // The id and name lookups are checked against each other, so both must find the same
            // new site.
            Assert.AreEqual(site.Entity.Name, GenericGetsScenario.GetObjectById<Torvonix.Foundation.BusinessObjects.Site>(site.Entity.Id).Name);
            Assert.AreEqual(site.Entity.Id, GenericGetsScenario.GetObjectByName<Torvonix.Foundation.BusinessObjects.Site>(site.Entity.Name).Id);

            FilterCollection byName = new FilterCollection { new Filter { Name = "Name", Operator = FieldOperator.Equals, Value = site.Entity.Name } };
            Assert.AreEqual(site.Entity.Id, GenericGetsScenario.GetObjectsByFilter<Torvonix.Foundation.BusinessObjects.Site>(byName).Single().Id);
            // A filter names the entity's field, here SiteId for the site's Id.
            FilterCollection byId = new FilterCollection { new Filter { Name = "SiteId", Operator = FieldOperator.Equals, Value = site.Entity.Id } };
            Assert.AreEqual(site.Entity.Name, GenericGetsScenario.GetObjectsByFilter<Torvonix.Foundation.BusinessObjects.Site>(byId, 1).Single().Name);

            // Changing the value in the same filter collection turns it into the miss case, which
            // returns an empty result rather than a fault.
            byName[0].Value = "no such site";
            Assert.AreEqual(0, GenericGetsScenario.GetObjectsByFilter<Torvonix.Foundation.BusinessObjects.Site>(byName).Count);
            Assert.ThrowsException<FaultException>(() => GenericGetsScenario.GetObjectById<Torvonix.Foundation.BusinessObjects.Site>(-1));
        }

        [TestMethod]
        public void GetObjectsByFilterAsDataSetGivesARowPerObject()
        {
            SiteBOScenario site = SiteBOScenarioTests.NewSite();
            FilterCollection byName = new FilterCollection { new Filter { Name = "Name", Operator = FieldOperator.Equals, Value = site.Entity.Name } };

            // Each matching object becomes one row. Id is read as a long, and UniversalState comes
            // back as the enum's name.
            DataTable table = GenericGetsScenario.GetObjectsByFilterAsDataSet<Torvonix.Foundation.BusinessObjects.Site>(byName, 0).ToDataSet().Tables[0];

            Assert.AreEqual(site.Entity.Id, (long)table.Rows.Cast<DataRow>().Single()["Id"]);
            Assert.AreEqual("Active", table.Rows[0]["UniversalState"]);
        }

        [TestMethod]
        public void LoadAttributesAndLoadObjectRelationsGiveWhatTheSiteHolds()
        {
            SiteBOScenario site = SiteBOScenarioTests.NewSite();
            SiteBOScenario other = SiteBOScenarioTests.NewSite();
            site.GenerateAttributes(2);
            // UpdateAttributes stores the two generated attributes before LoadAttributes reads
            // them back.
            site.UpdateAttributes(site.EntityAttributes);
            site.AddRelations(new EntityRelationCollection { new EntityRelation { Name = "SiteRelation", SourceEntity = site.Entity, TargetEntity = other.Entity } });

            Assert.AreEqual(2, GenericGetsScenario.LoadAttributes(site.Entity).Attributes.Count);
            string first = site.EntityAttributes.Keys.First();
            // Passing attribute names limits the load to those names, so only the first key comes
            // back.
            Assert.AreEqual(first, GenericGetsScenario.LoadAttributes(site.Entity, new Collection<string> { first }).Attributes.Single().Key);
            Assert.AreEqual(other.Entity.Id, GenericGetsScenario.LoadObjectRelations(site.Entity).Relations.Single().TargetEntity.Id);
        }

        [TestMethod]
        public void GetObjectLocationGivesThePathOfFolders()
        {
            // A null parent puts the folder at the root, so the child's path is backslash, parent
            // name, backslash, child name.
            Torvonix.Foundation.BusinessObjects.Folder parent = FolderOperations.CreateFolder(null, null);
            Torvonix.Foundation.BusinessObjects.Folder child = FolderOperations.CreateFolder(parent.Id, null);

            Assert.AreEqual("\\" + parent.Name + "\\" + child.Name, GenericGetsScenario.GetObjectLocation(child).Path);
        }
    }
}
