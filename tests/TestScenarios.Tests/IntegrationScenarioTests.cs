/*
 * Tests for custom IDoc classes and the integration scenario. The IDoc tests cover how data
 * objects are set over schema templates, how field lookups and edits walk the segment tree, and
 * how the XML body reads back. The integration tests cover routing rows written to the
 * IntegrationHandlerResolution smart table and integration entries that are created and
 * dispatched. Setup writes the route and prepares an unsaved entry. CreateIntegrationEntry saves
 * the entry and can process it, and the entry then settles as Processed, Failed or Rejected
 * depending on the route's action and whether the route is enabled. Routes and StateOf read
 * server-side state, so each assertion sees what was actually stored.
 */
using System;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using ERPConnect.Idocs;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using TestScenarios.GenericServicesScenario;
using TestScenarios.Integration;
using TestScenarios.Integration.CustomIDoc;
using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.BusinessObjects.SmartTables;
using Torvonix.Foundation.BusinessOrchestration.DynamicExecutionEngineManagement.InputObjects;
using Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.InputObjects;
using Torvonix.Foundation.BusinessOrchestration.TableManagement.InputObjects;
using Torvonix.Foundation.Common.Integration;
using Torvonix.Foundation.Erp;

namespace TestScenarios.Tests
{
    [TestClass]
    public class IntegrationScenarioTests
    {
        /// <summary>
        /// This IDoc type has no custom IDoc class, so GetCustomIdoc is expected to throw for it
        /// (450).
        /// </summary>
        private class MATMAS03Data : ICustomIDocData
        {
            public IDocType IdocType => IDocType.MATMAS03;

            public DateTime? CreatedOn { get; set; }

            public string DocNumber { get; set; }
        }

        /// <summary>
        /// The smart table is fetched by name and its data loaded on every call, so "before" and
        /// "after" snapshots each reflect the server at that moment.
        /// </summary>
        private static DataRow[] Routes()
        {
            SmartTable table = (SmartTable)new GetObjectByNameInput { Name = "IntegrationHandlerResolution", Type = new SmartTable() }.GetObjectByNameSync().Instance;
            return new LoadSmartTableDataInput { SmartTable = table }.LoadSmartTableDataSync().SmartTable.Data.ToDataSet().Tables[0].Rows.Cast<DataRow>().ToArray();
        }

        /// <summary>
        /// The message bytes are opened as a zip archive, and the text of the named entry is
        /// returned.
        /// </summary>
        private static string Unzip(byte[] message, string entry)
        {
            using (ZipArchive archive = new ZipArchive(new MemoryStream(message)))
            using (StreamReader reader = new StreamReader(archive.GetEntry(entry).Open()))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// The entry is reloaded by id because DispatchIntegrationEntries is checked against stored
        /// states rather than the local objects.
        /// </summary>
        private static IntegrationEntrySystemState StateOf(IntegrationEntry entry)
        {
            return GenericGetsScenario.GetObjectById<IntegrationEntry>(entry.Id).SystemState;
        }

        [TestMethod]
        public void IDocClassesSetTheirDataOverTheTemplate()
        {
            // GetCustomIdoc picks the IDoc class from the type of the data object. Each assertion
            // checks that one data property lands in its template field.
            ICustomIDoc batch = IntegrationScenario.GetCustomIdoc(new BATMASDataForIdoc { BatchNumber = "B1", Product = "P1" });
            Assert.AreEqual("B1", batch.GetFieldValue("BATCH"));
            Assert.AreEqual("P1", batch.GetFieldValue("MATERIAL"));

            ICustomIDoc employee = IntegrationScenario.GetCustomIdoc(new HRMD_A09DataForIdoc { EmployeeName = "Ann", CostCenter = "4711" });
            Assert.AreEqual("Ann", employee.GetFieldValue("ENAME"));
            Assert.AreEqual("4711", employee.GetFieldValue("KOSTL"));

            Assert.AreEqual("Prod", IntegrationScenario.GetCustomIdoc(new ZPROD01DataForIdoc { ProductName = "Prod" }).GetFieldValue("ZMATNR"));

            ICustomIDoc master = IntegrationScenario.GetCustomIdoc(new ZPRODMASDataForIdoc { Tolerance = "7.5" });
            // Only Tolerance is given. The other fields are expected to keep their template
            // values, and ZZVOR is expected to be empty.
            CollectionAssert.AreEqual(new[] { "8600", "18000", "PROD", "7.5", "" }, new[] { "WERKS", "ARBPL", "LAR01", "ZZPRZ", "ZZVOR" }.Select(f => master.GetFieldValue(f)).ToArray());

            // LOIWCS03 is expected to set only the header, giving the type and the document
            // number, with no segments at all.
            CustomIDoc components = (CustomIDoc)IntegrationScenario.GetCustomIdoc(new LOIWCS03DataForIdoc { DocNumber = "42" });
            Assert.AreEqual("LOIWCS03", components.IDOCTYP);
            Assert.AreEqual("42", components.DOCNUM);
            Assert.AreEqual(0, components.Segments.Count);
        }

        [TestMethod]
        public void IDocClassesFromNullDataKeepTheTemplate()
        {
            // With null data, the template values stay in place, and for several fields these are
            // the field names themselves. An HRMD_A09 data object with no properties set also
            // leaves KOSTL untouched, so unset properties do not overwrite template values.
            Assert.AreEqual("BATCH", new BATMAS03CustomIdoc(null).GetFieldValue("BATCH"));
            Assert.AreEqual("DEFAULT_NAME", new HRMD_A09CustomIdoc().GetFieldValue("ENAME"));
            Assert.AreEqual("18000", new HRMD_A09CustomIdoc(new HRMD_A09DataForIdoc()).GetFieldValue("KOSTL"));
            Assert.AreEqual("MATERIAL", new ZPROD01IdocCustomIdoc(null).GetFieldValue("ZMATNR"));
            Assert.AreEqual("8600", new ZPRODMASCustomIdoc(null).GetFieldValue("WERKS"));
            Assert.AreEqual("LOIWCS03", new LOIWCS03CustomIdoc(null).IDOCTYP);
        }

        [TestMethod]
        public void BlankNumberIsGeneratedAndWrittenBackAndUnsetCreatedOnGivesTheMinimumStamp()
        {
            // A DocNumber of whitespace counts as missing. A 16-digit number with a leading zero
            // is generated, written back into the data object and used as DOCNUM.
            BATMASDataForIdoc data = new BATMASDataForIdoc { DocNumber = " " };
            CustomIDoc idoc = new BATMAS03CustomIdoc(data);
            Assert.AreEqual(16, data.DocNumber.Length);
            Assert.IsTrue(data.DocNumber.StartsWith("0") && data.DocNumber.All(char.IsDigit));
            Assert.AreEqual(data.DocNumber, idoc.DOCNUM);
            // An unset CreatedOn gives the minimum date. CREDAT is year, month and day digits, and
            // CRETIM is hour, minute and second on a 24-hour clock, so 14:15:16 becomes "141516".
            Assert.AreEqual("00010101", idoc.CREDAT);
            Assert.AreEqual("000000", idoc.CRETIM);

            idoc = new ZPROD01IdocCustomIdoc(new ZPROD01DataForIdoc { DocNumber = "7", CreatedOn = new DateTime(2024, 3, 5, 14, 15, 16) });
            Assert.AreEqual("7", idoc.DOCNUM);
            Assert.AreEqual("20240305", idoc.CREDAT);
            Assert.AreEqual("141516", idoc.CRETIM);
        }

        [TestMethod]
        public void GetFieldValueSearchesASegmentAndItsChildren()
        {
            // The HRMD_A09 template is a chain of three segments: one top segment, one child and
            // one grandchild, here called the assignment.
            CustomIDoc idoc = new HRMD_A09CustomIdoc();
            IdocSegment top = idoc.Segments.Single();
            IdocSegment assignment = top.ChildSegments.Single().ChildSegments.Single();

            // Without a segment, the search covers the whole IDoc.
            Assert.AreEqual("18000", idoc.GetFieldValue("KOSTL"));
            Assert.AreEqual("0001", idoc.GetFieldValue("INFTY", top));
            Assert.AreEqual("DEFAULT_NAME", idoc.GetFieldValue("ENAME", assignment));
            // OTYPE lives on the top segment. A search that starts at the assignment only looks
            // downward from there, so it returns null; an unknown or empty field name also gives
            // null.
            Assert.IsNull(idoc.GetFieldValue("OTYPE", assignment));
            Assert.IsNull(idoc.GetFieldValue("MISSING"));
            Assert.IsNull(idoc.GetFieldValue(string.Empty));
        }

        [TestMethod]
        public void SetSegmentFieldValueEverywhereInOneSegmentAndFromAValue()
        {
            CustomIDoc idoc = new HRMD_A09CustomIdoc();
            IdocSegment top = idoc.Segments.Single();
            IdocSegment infotype = top.ChildSegments.Single();

            // A true result means at least one field was changed.
            Assert.IsTrue(idoc.SetSegmentFieldValue("KOSTL", "1"));
            Assert.AreEqual("1", idoc.GetFieldValue("KOSTL"));

            // OTYPE is not in the infotype subtree, so nothing is set, false is returned and the
            // top segment keeps "P".
            Assert.IsFalse(idoc.SetSegmentFieldValue("OTYPE", "S", infotype));
            Assert.AreEqual("P", idoc.GetFieldValue("OTYPE"));
            idoc.SetSegmentFieldValue("OTYPE", "S", top);
            Assert.AreEqual("S", idoc.GetFieldValue("OTYPE"));

            // With replaceFrom, a field is only replaced when its current value equals that text.
            // Here there is no match, so the call returns false.
            Assert.IsFalse(idoc.SetSegmentFieldValue("ENAME", "Bob", replaceFrom: "OTHER"));
            Assert.AreEqual("DEFAULT_NAME", idoc.GetFieldValue("ENAME"));
            idoc.SetSegmentFieldValue("ENAME", "Bob", replaceFrom: "DEFAULT_NAME");
            Assert.AreEqual("Bob", idoc.GetFieldValue("ENAME"));
        }

        [TestMethod]
        public void GetSegmentWithFieldValueFindsTheNamedSegmentHoldingTheValue()
        {
            CustomIDoc idoc = new HRMD_A09CustomIdoc();

            // A match needs the segment name, the field and the value together. A wrong segment
            // name or a different value gives null even though ENAME exists in the IDoc.
            Assert.AreEqual("E1P0001", idoc.GetSegmentWithFieldValue("E1P0001", "ENAME", "DEFAULT_NAME").SegmentName);
            Assert.IsNull(idoc.GetSegmentWithFieldValue("E1PITYP", "ENAME", "DEFAULT_NAME"));
            Assert.IsNull(idoc.GetSegmentWithFieldValue("E1P0001", "ENAME", "OTHER"));
        }

        [TestMethod]
        public void IdocBodyReadsBackToTheSameIdoc()
        {
            CustomIDoc idoc = new ZPRODMASCustomIdoc(new ZPRODMASDataForIdoc { SAPFacility = "1000", ToleranceSign = "-" });

            // The body is parsed with the ZPRODMAS schema into a plain ERPConnect Idoc. The header
            // and the single segment's fields are then compared as name=value pairs in order.
            Idoc copy = new Idoc();
            copy.LoadIdocSchema(new StringReader(IDocSchemas.ZPRODMAS));
            copy.LoadXMLData(new StringReader(idoc.GetIdocBody()));

            Assert.AreEqual("ZPRODMAS", copy.IDOCTYP);
            CollectionAssert.AreEqual(new[] { idoc.DOCNUM, idoc.CREDAT, idoc.CRETIM }, new[] { copy.DOCNUM, copy.CREDAT, copy.CRETIM });
            CollectionAssert.AreEqual(idoc.Segments.Single().Fields.Select(f => f.FieldName + "=" + f.FieldValue).ToArray(), copy.Segments.Single().Fields.Select(f => f.FieldName + "=" + f.FieldValue).ToArray());
        }

        [TestMethod]
        public void SetupWithDefaultDataWritesAZprod01RouteAndAnEntry()
        {
            // By default, the scenario uses ZPROD01 data routed from ERP to MES.
            IntegrationScenario scenario = new IntegrationScenario();
            scenario.Setup();

            Assert.IsInstanceOfType(scenario.IDoc, typeof(ZPROD01IdocCustomIdoc));
            Assert.AreEqual("ZPROD01", scenario.IntegrationEntry.MessageType);
            Assert.AreEqual(((CustomIDoc)scenario.IDoc).DOCNUM, scenario.IntegrationEntry.MessageName);
            // Setup builds the entry but does not save it, so its Id is still 0.
            Assert.AreEqual(0, scenario.IntegrationEntry.Id);

            // Exactly one route may match. The default route has an empty ActionName, is enabled
            // and has a stored positive identity.
            DataRow route = Routes().Single(r => (string)r["FromSystem"] == "ERP" && (string)r["ToSystem"] == "MES" && r["MessageType"] as string == "ZPROD01");
            Assert.AreEqual("SapIntegrationHandler", route["HandlerType"]);
            Assert.AreEqual(string.Empty, route["ActionName"]);
            Assert.AreEqual(true, route["IsEnabled"]);
            Assert.IsTrue((long)route["IntegrationHandlerResolutionId"] > 0);
        }

        [TestMethod]
        public void SetupWithOtherDataAddsARouteAndKeepsTheOldRows()
        {
            // The default route is written first so that "before" already contains it.
            new IntegrationScenario().Setup();
            DataRow[] before = Routes();

            // A fresh FromSystem makes the new route the only row that can match at 387.
            IntegrationScenario scenario = new IntegrationScenario { IDocData = new BATMASDataForIdoc(), FromSystem = Utilities.NewGuid(), HandlerType = "Handler", ActionName = "Action" };
            scenario.Setup();

            DataRow[] after = Routes();
            // Setup adds exactly one row, and earlier rows are still present, compared by their
            // FromSystem/MessageType pairs.
            Assert.AreEqual(before.Length + 1, after.Length);
            CollectionAssert.IsSubsetOf(before.Select(r => r["FromSystem"] + "/" + r["MessageType"]).ToArray(), after.Select(r => r["FromSystem"] + "/" + r["MessageType"]).ToArray());
            DataRow route = after.Single(r => (string)r["FromSystem"] == scenario.FromSystem);
            // For these non-default settings, the route is expected to be stored without a
            // MessageType.
            CollectionAssert.AreEqual(new object[] { "MES", "Handler", "Action", DBNull.Value }, new[] { route["ToSystem"], route["HandlerType"], route["ActionName"], route["MessageType"] });
            Assert.AreEqual("BATMAS03", scenario.IntegrationEntry.MessageType);
        }

        [TestMethod]
        public void CreateIntegrationEntryWithAndWithoutProcessing()
        {
            IntegrationScenario scenario = new IntegrationScenario();
            scenario.Setup();
            // Passing false saves the entry without processing it, so it stays Waiting. With both
            // arguments 0, IsIntegrationEntryProcessed is expected to report false.
            scenario.CreateIntegrationEntry(false);
            Assert.IsTrue(scenario.IntegrationEntry.Id > 0);
            Assert.IsFalse(scenario.IsIntegrationEntryProcessed(0, 0));
            Assert.AreEqual(IntegrationEntrySystemState.Waiting, scenario.IntegrationEntry.SystemState);

            // Dispatching processes the already saved entry.
            scenario.DispatchIntegrationEntry();
            Assert.AreEqual(IntegrationEntrySystemState.Processed, scenario.IntegrationEntry.SystemState);

            IntegrationScenario processed = new IntegrationScenario();
            processed.Setup();
            // The default argument processes the entry as part of creating it.
            processed.CreateIntegrationEntry();
            Assert.IsTrue(processed.IsIntegrationEntryProcessed());
            Assert.IsFalse(processed.IsIntegrationEntryFailed() || processed.IsIntegrationEntryRejected());

            IntegrationScenario dispatched = new IntegrationScenario();
            dispatched.Setup();
            // Dispatching an entry that was never created is expected to save it first (Id > 0)
            // and then process it.
            dispatched.DispatchIntegrationEntry();
            Assert.IsTrue(dispatched.IntegrationEntry.Id > 0);
            Assert.IsTrue(dispatched.IsIntegrationEntryProcessed());
            dispatched.TearDown();
        }

        [TestMethod]
        public void RouteActionDecidesBetweenFailedAndProcessed()
        {
            // The action name is unique and no action by that name is created, so the route points
            // to a missing action and the entry fails.
            IntegrationScenario failing = new IntegrationScenario { ActionName = "NoAction" + Utilities.NewGuid() };
            failing.Setup();
            failing.CreateIntegrationEntry();
            Assert.IsTrue(failing.IsIntegrationEntryFailed());
            Assert.IsFalse(failing.IsIntegrationEntryProcessed());

            string action = "Action" + Utilities.NewGuid();
            // An enabled action with empty code is created under a unique name. A route to it is
            // expected to process entries successfully.
            new CreateActionInput { Action = new Torvonix.Foundation.Common.DynamicExecutionEngine.Action { Name = action, ActionCode = string.Empty, IsEnabled = true } }.CreateActionSync();
            IntegrationScenario handled = new IntegrationScenario { ActionName = action };
            handled.Setup();
            handled.CreateIntegrationEntry();
            Assert.IsTrue(handled.IsIntegrationEntryProcessed());
        }

        [TestMethod]
        public void EntryOfADisabledRouteIsRejected()
        {
            // IsToCreateDisabledRoutes stores the route with IsEnabled false, and entries on a
            // disabled route are rejected.
            IntegrationScenario scenario = new IntegrationScenario { IsToCreateDisabledRoutes = true };
            scenario.Setup();
            scenario.CreateIntegrationEntry();

            Assert.IsTrue(scenario.IsIntegrationEntryRejected());
            Assert.AreEqual(false, Routes().Single(r => (string)r["FromSystem"] == "ERP" && (string)r["ToSystem"] == "MES" && r["MessageType"] as string == "ZPROD01")["IsEnabled"]);
        }

        [TestMethod]
        public void GetCustomIdocOfATypeWithNoClassThrows()
        {
            // The exception message names the IDoc type that has no class.
            Assert.AreEqual("Idoc Type 'MATMAS03' not found!", Assert.ThrowsException<Exception>(() => IntegrationScenario.GetCustomIdoc(new MATMAS03Data())).Message);
        }

        [TestMethod]
        public void SetIntegrationEntryZipsTheIdocBody()
        {
            // A null IDoc gives an entry with no name and no message.
            IntegrationEntry empty = IntegrationScenario.SetIntegrationEntry(null);
            Assert.IsNull(empty.Name);
            Assert.IsNull(empty.IntegrationMessage);

            CustomIDoc idoc = new ZPROD01IdocCustomIdoc(new ZPROD01DataForIdoc { ProductName = "Prod" });
            IntegrationEntry entry = IntegrationScenario.SetIntegrationEntry(idoc, "Entry");
            Assert.AreEqual("Entry", entry.Name);
            Assert.AreEqual(idoc.DOCNUM, entry.MessageName);
            CollectionAssert.AreEqual(new[] { "ZPROD01", "ERP", "MES", "SapIdocReceived" }, new[] { entry.MessageType, entry.SourceSystem, entry.TargetSystem, entry.EventName });
            // The stored message is a zip archive with two entries: "IDOC" holds the body, and
            // "Context" holds "Type: " followed by the message type.
            Assert.AreEqual(idoc.GetIdocBody(), Unzip(entry.IntegrationMessage.Message, "IDOC"));
            Assert.AreEqual("Type: ZPROD01", Unzip(entry.IntegrationMessage.Message, "Context"));
        }

        [TestMethod]
        public void DispatchIntegrationEntriesSettlesEachEntry()
        {
            IntegrationScenario scenario = new IntegrationScenario();
            scenario.Setup();
            // This entry is never saved by Setup. Its fresh SourceSystem matches no route, so it
            // is expected to end up Rejected.
            IntegrationEntry unrouted = IntegrationScenario.SetIntegrationEntry((CustomIDoc)scenario.IDoc);
            unrouted.SourceSystem = Utilities.NewGuid();
            // The first entry is the scenario's own, the second is a separate entry built from the
            // same IDoc, and the third is the unrouted one. Each is saved by the static
            // CreateIntegrationEntry.
            IntegrationEntryCollection entries = new IntegrationEntryCollection
            {
                IntegrationScenario.CreateIntegrationEntry(scenario.IntegrationEntry),
                IntegrationScenario.CreateIntegrationEntry(IntegrationScenario.SetIntegrationEntry((CustomIDoc)scenario.IDoc)),
                IntegrationScenario.CreateIntegrationEntry(unrouted)
            };

            IntegrationScenario.DispatchIntegrationEntries(entries);

            // States are reloaded per entry and compared in collection order.
            CollectionAssert.AreEqual(new[] { IntegrationEntrySystemState.Processed, IntegrationEntrySystemState.Processed, IntegrationEntrySystemState.Rejected }, entries.Select(StateOf).ToArray());
        }

        [TestMethod]
        public void CreateIntegrationTrigger()
        {
            // The trigger is saved and then read back by id to check both names.
            ErpTrigger trigger = new IntegrationScenario().CreateIntegrationTrigger("Source", "Target");

            ErpTrigger stored = GenericGetsScenario.GetObjectById<ErpTrigger>(trigger.Id);
            Assert.AreEqual("Source", stored.SourceName);
            Assert.AreEqual("Target", stored.TargetName);
        }
    }
}
