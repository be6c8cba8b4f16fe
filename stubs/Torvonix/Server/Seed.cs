// Stand-in for the platform's server: the data that an installed server holds before the library creates anything.
namespace Torvonix.Foundation.Server
{
    using System;
    using System.Linq;
    using System.Reflection;
    using Torvonix.Foundation.BusinessObjects;
    using Torvonix.Foundation.BusinessObjects.SmartTables;
    using Torvonix.Foundation.Security;

    /// <summary>
    /// Fills the store with the data of an installed server.
    /// </summary>
    internal static class Seed
    {
        /// <summary>
        /// The scalar types: name and .NET type.
        /// </summary>
        private static readonly Tuple<string, Type>[] ScalarTypes =
        {
            Tuple.Create("VarChar", typeof(string)),
            Tuple.Create("Int", typeof(int)),
            Tuple.Create("BigInt", typeof(long)),
            Tuple.Create("SmallInt", typeof(short)),
            Tuple.Create("Bit", typeof(bool)),
            Tuple.Create("DateTime", typeof(DateTime)),
            Tuple.Create("Decimal", typeof(decimal)),
            Tuple.Create("Float", typeof(double)),
            Tuple.Create("VarBinary", typeof(byte[])),
            Tuple.Create("Time", typeof(TimeSpan))
        };

        /// <summary>
        /// The business-object classes whose entity types the library looks up by name.
        /// </summary>
        private static readonly Type[] EntityTypes = { typeof(Site), typeof(Rule), typeof(ChangeSet), typeof(Checklist), typeof(Folder), typeof(Multimedia), typeof(Document) };

        /// <summary>
        /// The lookup tables that the scenarios fill.
        /// </summary>
        private static readonly string[] LookupTables = { "ChangeSetType", "ChecklistType", "DocumentGroup", "AutomationProtocolType" };

        /// <summary>
        /// Fills the store.
        /// </summary>
        internal static void Fill()
        {
            Store.Insert(new Folder { Name = "\\", Description = "Root folder" });
            Store.Insert(new BusinessObjects.Cultures.Culture { Name = "en-US", Description = "English (United States)" });
            foreach (Tuple<string, Type> scalarType in ScalarTypes)
            {
                Store.Insert(new ScalarType { Name = scalarType.Item1, NativeType = scalarType.Item2.FullName });
            }

            Role administrators = Store.Insert(new Role { Name = "Administrators", Description = "Administrators" });
            Store.Insert(new User { UserAccount = Store.CurrentUser, UserName = Store.CurrentUser, Roles = new RoleCollection { administrators } });
            foreach (string lookupTable in LookupTables)
            {
                Store.Insert(new LookupTable { Name = lookupTable, Description = lookupTable, LockType = LookupTableLock.UnLocked, Values = new LookupTableValueCollection() });
            }

            foreach (Type type in EntityTypes)
            {
                EntityTypeServer.Create(EntityTypeOf(type));
            }

            IntegrationHandlerResolution();
        }

        /// <summary>
        /// The smart table IntegrationHandlerResolution, with its schema and no rows: the routes of integration entries, one for each
        /// source system, target system and message type (none for every type), each with its handler, its actions and whether it is enabled.
        /// </summary>
        private static void IntegrationHandlerResolution()
        {
            string[] names = { "FromSystem", "ToSystem", "HandlerType", "ActionName", "ErrorHandlingActionName", "MessageType", "IsEnabled" };
            string[] keys = { "FromSystem", "ToSystem", "MessageType" };
            SmartTablePropertiesCollection properties = new SmartTablePropertiesCollection();
            for (int i = 0; i < names.Length; i++)
            {
                ScalarType scalarType = (ScalarType)Store.GetByName(typeof(ScalarType), names[i] == "IsEnabled" ? "Bit" : "VarChar");
                properties.Add(new SmartTableProperty { Name = names[i], Description = names[i], Position = i + 1, IsKey = keys.Contains(names[i]), ScalarType = scalarType, Size = 255 });
            }

            TableServer.GenerateSchema(TableServer.Create(new SmartTable { Name = "IntegrationHandlerResolution", Description = "IntegrationHandlerResolution", SmartTableProperties = properties }));
        }

        /// <summary>
        /// The entity type of a business-object class: its public properties of a scalar type, and those that refer to another business object.
        /// </summary>
        private static EntityType EntityTypeOf(Type type)
        {
            EntityTypePropertyCollection properties = new EntityTypePropertyCollection();
            foreach (PropertyInfo property in type.GetProperties())
            {
                Type propertyType = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                bool reference = typeof(Entity).IsAssignableFrom(propertyType);
                Type nativeType = reference ? typeof(long) : propertyType.IsEnum ? typeof(int) : propertyType;
                Tuple<string, Type> scalarType = ScalarTypes.FirstOrDefault(s => s.Item2 == nativeType);
                if (scalarType != null)
                {
                    properties.Add(new EntityTypeProperty
                    {
                        Name = property.Name,
                        Description = property.Name,
                        ScalarType = (ScalarType)Store.GetByName(typeof(ScalarType), scalarType.Item1),
                        IsEnabled = true,
                        IsSystem = true,
                        ReferenceType = reference ? ReferenceType.EntityType : ReferenceType.None
                    });
                }
            }

            return new EntityType
            {
                Name = type.Name,
                Description = type.Name,
                AllowAttributes = true,
                IsVisible = true,
                Properties = properties
            };
        }
    }
}
