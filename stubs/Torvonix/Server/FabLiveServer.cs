// Stand-in for the platform's server: the layers of 3D FabLives, and the export and import of objects as XML.
namespace Torvonix.Foundation.Server
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml;
    using Torvonix.Foundation.BusinessObjects;
    using Torvonix.Foundation.Common.Base;

    /// <summary>
    /// The FabLive services. A 3D FabLive keeps its layers, and each layer is stored on its own as well.
    /// </summary>
    internal static class FabLiveServer
    {
        /// <summary>
        /// Stores each layer of a 3D FabLive on its own, under a new Id.
        /// </summary>
        internal static void InsertLayers(FabLive3D fabLive3D)
        {
            foreach (FabLive3DLayer layer in (fabLive3D == null ? null : fabLive3D.FabLive3DLayers) ?? new FabLive3DLayerCollection())
            {
                Store.Insert(layer);
            }
        }

        /// <summary>
        /// The stored 3D FabLive with its layers as they are stored now.
        /// </summary>
        internal static FabLive3D Get3D(FabLive3D value)
        {
            FabLive3D fabLive3D = (FabLive3D)GenericServer.GetById(value, value.Id);
            for (int i = 0; fabLive3D.FabLive3DLayers != null && i < fabLive3D.FabLive3DLayers.Count; i++)
            {
                fabLive3D.FabLive3DLayers[i] = Store.Get<FabLive3DLayer>(fabLive3D.FabLive3DLayers[i].Id);
            }

            return fabLive3D;
        }

        /// <summary>
        /// The stored objects as XML.
        /// </summary>
        internal static string Export(IEnumerable<CoreBase> objects)
        {
            StringWriter xml = new StringWriter();
            using (XmlWriter writer = XmlWriter.Create(xml))
            {
                Serializer().WriteObject(writer, objects.Select(o => GenericServer.Plain(Store.Get(o.GetType(), o.Id))).ToList());
            }

            return xml.ToString();
        }

        /// <summary>
        /// Creates the objects that the XML holds; one under a live object's name replaces it when <paramref name="overrideIfExists"/> is set, and is refused otherwise.
        /// </summary>
        internal static List<CoreBase> Import(string xml, bool overrideIfExists)
        {
            List<CoreBase> imported = new List<CoreBase>();
            foreach (CoreBase value in (List<object>)Serializer().ReadObject(XmlReader.Create(new StringReader(xml))))
            {
                Entity entity = value as Entity;
                Entity existing = entity == null ? null : Store.FindByName(value.GetType(), entity.Name);
                if (overrideIfExists && existing != null && existing.UniversalState != UniversalState.Terminated)
                {
                    value.Id = existing.Id;
                    imported.Add(GenericServer.Update(value));
                }
                else
                {
                    imported.Add(GenericServer.Create(value));
                }
            }

            return imported;
        }

        /// <summary>
        /// The serializer of a list of objects of the platform.
        /// </summary>
        private static DataContractSerializer Serializer()
        {
            return new DataContractSerializer(typeof(List<object>), typeof(CoreBase).Assembly.GetTypes().Where(t => typeof(CoreBase).IsAssignableFrom(t) && t.IsPublic && !t.IsAbstract));
        }
    }
}
