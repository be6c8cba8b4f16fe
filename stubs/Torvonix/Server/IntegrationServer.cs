// Stand-in for the platform's server: the dispatch of integration entries along the routes of the smart table IntegrationHandlerResolution.
namespace Torvonix.Foundation.Server
{
    using System;
    using System.Data;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Xml;
    using System.Xml.Linq;
    using Torvonix.Foundation.BusinessObjects;
    using Torvonix.Foundation.BusinessObjects.QueryObject;
    using Torvonix.Foundation.BusinessObjects.SmartTables;
    using Torvonix.Foundation.Common;
    using Torvonix.Foundation.Common.Integration;
    using DeeAction = Torvonix.Foundation.Common.DynamicExecutionEngine.Action;

    /// <summary>
    /// The integration services. An entry takes the route of its source system, target system and message type, else the
    /// route of its systems with no message type, which serves every type.
    /// </summary>
    internal static class IntegrationServer
    {
        /// <summary>
        /// Settles each entry: Rejected when no route, or a disabled one, serves it; Failed when the route's action is not a
        /// DEE action or the message does not unzip to an IDoc of the entry's message type; else Processed.
        /// </summary>
        internal static IntegrationEntryCollection Dispatch(IntegrationEntryCollection entries)
        {
            IntegrationEntryCollection settled = new IntegrationEntryCollection();
            foreach (IntegrationEntry entry in entries ?? settled)
            {
                settled.Add(GenericServer.Plain(GenericServer.Change(entry, stored => stored.SystemState = Settle(stored))));
            }

            return settled;
        }

        /// <summary>
        /// The state that the dispatch of an entry gives.
        /// </summary>
        private static IntegrationEntrySystemState Settle(IntegrationEntry entry)
        {
            DataRow route = Route(entry, entry.MessageType) ?? Route(entry, null);
            if (route == null || !true.Equals(route["IsEnabled"]))
            {
                return IntegrationEntrySystemState.Rejected;
            }

            string action = GenericServer.FieldValue(route, "ActionName") as string;
            if (!string.IsNullOrEmpty(action) && Store.FindByName(typeof(DeeAction), action) == null)
            {
                return IntegrationEntrySystemState.Failed;
            }

            return IsIdoc(entry) ? IntegrationEntrySystemState.Processed : IntegrationEntrySystemState.Failed;
        }

        /// <summary>
        /// The route of the entry's systems for a message type, or for none; null when there is none.
        /// </summary>
        private static DataRow Route(IntegrationEntry entry, string messageType)
        {
            SmartTable routes = (SmartTable)Store.GetByName(typeof(SmartTable), "IntegrationHandlerResolution");
            FilterCollection filters = new FilterCollection
            {
                new Filter { Name = "FromSystem", Value = entry.SourceSystem },
                new Filter { Name = "ToSystem", Value = entry.TargetSystem },
                new Filter { Name = "MessageType", Operator = messageType == null ? FieldOperator.IsNull : FieldOperator.Equals, Value = messageType }
            };
            return TableServer.Rows(TableServer.GetByIdWithFilter(routes, routes.Id, filters).Data).Rows.Cast<DataRow>().FirstOrDefault();
        }

        /// <summary>
        /// Whether the entry's message unzips to an IDoc of its message type.
        /// </summary>
        private static bool IsIdoc(IntegrationEntry entry)
        {
            try
            {
                using (ZipArchive archive = new ZipArchive(new MemoryStream(entry.IntegrationMessage == null ? new byte[0] : entry.IntegrationMessage.Message ?? new byte[0])))
                {
                    ZipArchiveEntry body = archive.GetEntry("IDOC");
                    XElement control = body == null ? null : XElement.Load(body.Open()).Elements("IDOC").Elements("EDI_DC40").FirstOrDefault();
                    return control != null && (string)control.Element("IDOCTYP") == entry.MessageType;
                }
            }
            catch (Exception e) when (e is InvalidDataException || e is XmlException)
            {
                return false;
            }
        }
    }
}
