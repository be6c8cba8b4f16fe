// Stand-in for the platform's server: the one in-memory store of the process, kept by type and Id.
namespace Torvonix.Foundation.Server
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.ServiceModel;
    using System.Security.Principal;
    using Newtonsoft.Json;
    using Torvonix.Foundation.BusinessObjects;
    using Torvonix.Foundation.Common.Base;

    /// <summary>
    /// The store of the stand-in server. What it keeps and what it hands back are deep copies, as if across a wire.
    /// </summary>
    internal static class Store
    {
        /// <summary>
        /// Serializer settings that keep the runtime types (of a value in an <c>object</c> member too) and the shared references of an object graph.
        /// </summary>
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.All,
            PreserveReferencesHandling = PreserveReferencesHandling.Objects,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Serialize,
            Converters = { new TypedValueConverter() }
        };

        /// <summary>
        /// The stored objects, serialized, by type and Id.
        /// </summary>
        private static readonly Dictionary<Type, SortedDictionary<long, string>> Tables = new Dictionary<Type, SortedDictionary<long, string>>();

        /// <summary>
        /// Guards the store.
        /// </summary>
        internal static readonly object Gate = new object();

        /// <summary>
        /// The last Id handed out.
        /// </summary>
        private static long lastId;

        static Store()
        {
            Seed.Fill();
        }

        /// <summary>
        /// Gets the account that the calls run as.
        /// </summary>
        internal static string CurrentUser
        {
            get { return WindowsIdentity.GetCurrent().Name; }
        }

        /// <summary>
        /// A deep copy of an object graph.
        /// </summary>
        internal static T Copy<T>(T value)
        {
            if (value == null)
            {
                return value;
            }

            return (T)JsonConvert.DeserializeObject(JsonConvert.SerializeObject(value, Settings), Settings);
        }

        /// <summary>
        /// A new Id.
        /// </summary>
        internal static long NextId()
        {
            lock (Gate)
            {
                return ++lastId;
            }
        }

        /// <summary>
        /// Stores a new object under a new Id, as Active unless another state is given, and returns a copy of what is stored.
        /// A second live object of the type under a name that is taken is refused, unless the name need not be unique (a version).
        /// </summary>
        internal static T Insert<T>(T value, UniversalState state = UniversalState.Active, bool uniqueName = true) where T : CoreBase
        {
            lock (Gate)
            {
                Entity entity = value as Entity;
                if (entity != null)
                {
                    Entity taken = !uniqueName || string.IsNullOrEmpty(entity.Name) ? null : FindByName(value.GetType(), entity.Name);
                    if (taken != null && taken.UniversalState != UniversalState.Terminated)
                    {
                        throw Fault("10001", string.Format("{0} with name {1} already exists", value.GetType().Name, entity.Name));
                    }

                    entity.UniversalState = state;
                    entity.CreatedBy = entity.ModifiedBy = CurrentUser;
                    entity.CreatedOn = entity.ModifiedOn = DateTime.Now;
                }

                value.Id = NextId();
                return Save(value);
            }
        }

        /// <summary>
        /// Replaces the stored object of that type and Id and returns a copy of what is stored.
        /// </summary>
        internal static T Save<T>(T value) where T : CoreBase
        {
            lock (Gate)
            {
                SortedDictionary<long, string> table;
                if (!Tables.TryGetValue(value.GetType(), out table))
                {
                    Tables[value.GetType()] = table = new SortedDictionary<long, string>();
                }

                string json = JsonConvert.SerializeObject(value, Settings);
                table[value.Id] = json;
                return (T)JsonConvert.DeserializeObject(json, Settings);
            }
        }

        /// <summary>
        /// Takes the object of that type and Id out of the store.
        /// </summary>
        internal static void Remove(Type type, long id)
        {
            lock (Gate)
            {
                Get(type, id);
                Tables[type].Remove(id);
            }
        }

        /// <summary>
        /// Copies of all stored objects of a type, in the order of their Ids.
        /// </summary>
        internal static List<object> All(Type type)
        {
            lock (Gate)
            {
                SortedDictionary<long, string> table;
                if (!Tables.TryGetValue(type, out table))
                {
                    return new List<object>();
                }

                return table.Values.Select(json => JsonConvert.DeserializeObject(json, Settings)).ToList();
            }
        }

        /// <summary>
        /// Copies of all stored objects of a type, in the order of their Ids.
        /// </summary>
        internal static List<T> All<T>()
        {
            return All(typeof(T)).Cast<T>().ToList();
        }

        /// <summary>
        /// A copy of the stored object of that type and Id; a fault when there is none.
        /// </summary>
        internal static object Get(Type type, long id)
        {
            lock (Gate)
            {
                SortedDictionary<long, string> table;
                string json;
                if (!Tables.TryGetValue(type, out table) || !table.TryGetValue(id, out json))
                {
                    throw NotFound(type.Name, id);
                }

                return JsonConvert.DeserializeObject(json, Settings);
            }
        }

        /// <summary>
        /// A copy of the stored object of that type and Id; a fault when there is none.
        /// </summary>
        internal static T Get<T>(long id)
        {
            return (T)Get(typeof(T), id);
        }

        /// <summary>
        /// The last effective object of a type under a name (the current version), else the last live one, else the last one under it, or null.
        /// </summary>
        internal static Entity FindByName(Type type, string name)
        {
            List<Entity> named = All(type).Cast<Entity>().Where(e => e.Name == name).ToList();
            return named.LastOrDefault(e => e.UniversalState == UniversalState.Effective) ?? named.LastOrDefault(e => e.UniversalState != UniversalState.Terminated) ?? named.LastOrDefault();
        }

        /// <summary>
        /// The object of a type under a name, as <see cref="FindByName"/> finds it; a fault when there is none.
        /// </summary>
        internal static Entity GetByName(Type type, string name)
        {
            Entity entity = FindByName(type, name);
            if (entity == null)
            {
                throw NotFound(type.Name, name);
            }

            return entity;
        }

        /// <summary>
        /// The fault of a look-up that finds nothing.
        /// </summary>
        internal static FaultException NotFound(string what, object key)
        {
            return Fault("20001", string.Format("No Data Found for {0} {1}", what, key));
        }

        /// <summary>
        /// A fault of the server with a code and a message.
        /// </summary>
        internal static FaultException Fault(string code, string message)
        {
            return new FaultException(new FaultReason(message), new FaultCode("Sender", new FaultCode(code)));
        }

        /// <summary>
        /// Writes a value whose JSON form would read back as another type (an Int32 as an Int64, a Decimal as a Double, a Guid as a String)
        /// with its type name, as <c>{"$type": ..., "$value": ...}</c>, which the serializer reads back as that type (a Decimal's value as a string,
        /// which keeps all its digits).
        /// </summary>
        private class TypedValueConverter : JsonConverter
        {
            /// <inheritdoc/>
            public override bool CanRead
            {
                get { return false; }
            }

            /// <inheritdoc/>
            public override bool CanConvert(Type objectType)
            {
                return (objectType.IsPrimitive || objectType.IsEnum || objectType == typeof(decimal) || objectType == typeof(TimeSpan) || objectType == typeof(Guid))
                    && objectType != typeof(bool) && objectType != typeof(long) && objectType != typeof(double);
            }

            /// <inheritdoc/>
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteStartObject();
                writer.WritePropertyName("$type");
                writer.WriteValue(value.GetType().FullName + ", " + value.GetType().Assembly.GetName().Name);
                writer.WritePropertyName("$value");
                writer.WriteValue(value is decimal ? Convert.ToString(value, CultureInfo.InvariantCulture) : value);
                writer.WriteEndObject();
            }

            /// <inheritdoc/>
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }
        }
    }
}
