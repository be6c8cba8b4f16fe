// Stand-in for the platform's server: the generic services on any business object.
namespace Torvonix.Foundation.Server
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using Torvonix.Foundation.BusinessObjects;
    using Torvonix.Foundation.BusinessObjects.QueryObject;
    using Torvonix.Foundation.BusinessOrchestration;
    using Torvonix.Foundation.Common;
    using Torvonix.Foundation.Common.Base;

    /// <summary>
    /// The generic services. Attributes, relations and current states are kept with the object and handed back only by the services that load them.
    /// </summary>
    internal static class GenericServer
    {
        /// <summary>
        /// Creates an object; a versioned one as the next version of its name.
        /// </summary>
        internal static T Create<T>(T value) where T : CoreBase
        {
            EntityVersion version = value as EntityVersion;
            if (version != null)
            {
                return (T)(object)ChangeSetServer.CreateVersion(version, false, null);
            }

            T copy = Store.Copy(value);
            FabLiveServer.InsertLayers(copy as FabLive3D);
            return Plain(Store.Insert(copy));
        }

        /// <summary>
        /// A copy of the stored object of the type of <paramref name="type"/> and that Id.
        /// </summary>
        internal static object GetById(object type, long id)
        {
            return Plain(Store.Get(type.GetType(), id));
        }

        /// <summary>
        /// A copy of the stored object of the type of <paramref name="type"/> under that name.
        /// </summary>
        internal static object GetByName(object type, string name)
        {
            return Plain(Store.GetByName(type.GetType(), name));
        }

        /// <summary>
        /// Copies of the stored objects of the type of <paramref name="type"/> that pass all the filters.
        /// </summary>
        internal static Collection<object> GetByFilter(object type, FilterCollection filters)
        {
            return new Collection<object>(Store.All(type.GetType()).Where(o => Matches(o, filters)).Select(Plain).ToList());
        }

        /// <summary>
        /// The objects that pass the filters, as a data set with a column for each plain property and the Id of each referred object.
        /// </summary>
        internal static NgpDataSet GetByFilterAsDataSet(object type, FilterCollection filters)
        {
            DataTable table = new DataTable(type.GetType().Name);
            PropertyInfo[] properties = type.GetType().GetProperties().Where(p => ColumnType(p.PropertyType) != null).ToArray();
            foreach (PropertyInfo property in properties)
            {
                table.Columns.Add(ColumnName(property), ColumnType(property.PropertyType));
            }

            foreach (object value in GetByFilter(type, filters))
            {
                table.Rows.Add(properties.Select(p => ColumnValue(p.GetValue(value)) ?? DBNull.Value).ToArray());
            }

            DataSet dataSet = new DataSet("NewDataSet");
            dataSet.Tables.Add(table);
            return ToNgpDataSet(dataSet);
        }

        /// <summary>
        /// A data set as it crosses the wire.
        /// </summary>
        internal static NgpDataSet ToNgpDataSet(DataSet dataSet)
        {
            StringWriter schema = new StringWriter();
            StringWriter data = new StringWriter();
            dataSet.WriteXmlSchema(schema);
            dataSet.WriteXml(data);
            return new NgpDataSet { XMLSchema = schema.ToString(), DataXML = data.ToString() };
        }

        /// <summary>
        /// Replaces the stored object's own properties; its state, attributes, relations and current states stay.
        /// </summary>
        internal static T Update<T>(T value) where T : CoreBase
        {
            lock (Store.Gate)
            {
                T updated = Store.Copy(value);
                Entity stored = Store.Get(value.GetType(), value.Id) as Entity;
                Entity entity = updated as Entity;
                if (entity != null)
                {
                    entity.UniversalState = stored.UniversalState;
                    entity.CreatedBy = stored.CreatedBy;
                    entity.CreatedOn = stored.CreatedOn;
                    entity.ModifiedBy = Store.CurrentUser;
                    entity.ModifiedOn = DateTime.Now;
                    entity.Attributes = stored.Attributes;
                    entity.Relations = stored.Relations;
                    entity.CurrentStates = stored.CurrentStates;
                }

                return Plain(Store.Save(updated));
            }
        }

        /// <summary>
        /// Updates an object and applies the attribute, relation and state model changes of <paramref name="parameters"/>.
        /// </summary>
        internal static T FullUpdate<T>(T value, FullUpdateParameters parameters) where T : Entity
        {
            lock (Store.Gate)
            {
                T entity = Update(value);
                if (parameters == null)
                {
                    return entity;
                }

                Change(entity, stored =>
                {
                    RemoveAttributes(stored, parameters.AttributesNamesToRemove);
                    UpdateAttributes(stored, parameters.AttributesToAddOrUpdate);
                    AddRelations(stored, parameters.RelationsToAdd);
                    RemoveRelations(stored, parameters.RelationsToRemove);
                    UpdateRelations(stored, parameters.RelationsToUpdate);
                    AddStateModels(stored, parameters.StateModelsToAdd == null ? null : parameters.StateModelsToAdd.Select(s => s.StateModel));
                    foreach (CurrentEntityState state in parameters.StateModelsToAdjust ?? new CurrentEntityStateCollection())
                    {
                        AdjustState(stored, state.StateModel, state.CurrentState.Name);
                    }

                    RemoveStateModels(stored, parameters.StateModelsToRemove);
                });
                return Plain((T)Store.Get(entity.GetType(), entity.Id));
            }
        }

        /// <summary>
        /// Sets the state of an object.
        /// </summary>
        internal static T SetState<T>(T value, UniversalState state) where T : Entity
        {
            return Plain(Change(value, stored => stored.UniversalState = state));
        }

        /// <summary>
        /// Runs a change on the stored object, stores it again and hands it back as the plain gets do.
        /// </summary>
        internal static Entity Apply(object value, Action<Entity> change)
        {
            return Plain(Change((Entity)value, change));
        }

        /// <summary>
        /// Runs a change on the stored object and stores it again.
        /// </summary>
        internal static T Change<T>(T value, Action<T> change) where T : Entity
        {
            lock (Store.Gate)
            {
                T stored = (T)Store.Get(value.GetType(), value.Id);
                change(stored);
                stored.ModifiedBy = Store.CurrentUser;
                stored.ModifiedOn = DateTime.Now;
                return Store.Save(stored);
            }
        }

        /// <summary>
        /// Where an object stands: the path of the folders down to it.
        /// </summary>
        internal static Location GetLocation(Entity value)
        {
            Entity entity = (Entity)Store.Get(value.GetType(), value.Id);
            string path = entity.Name;
            Folder folder = entity is Folder own ? own.ParentFolder : FolderOf(entity);
            while (folder != null)
            {
                folder = Store.Get<Folder>(folder.Id);
                path = folder.Name.TrimEnd('\\') + "\\" + path;
                folder = folder.ParentFolder;
            }

            return new Location { Path = path };
        }

        /// <summary>
        /// The object given, with the stored attributes of those names, or all when none are named.
        /// </summary>
        internal static T LoadAttributes<T>(T value, ICollection<string> names) where T : Entity
        {
            T stored = (T)Store.Get(value.GetType(), value.Id);
            AttributeCollection attributes = new AttributeCollection();
            foreach (KeyValuePair<string, object> attribute in stored.Attributes ?? new AttributeCollection())
            {
                if (names == null || names.Contains(attribute.Key))
                {
                    attributes.Add(attribute.Key, attribute.Value);
                }
            }

            T entity = Store.Copy(value);
            entity.Attributes = attributes;
            return entity;
        }

        /// <summary>
        /// Sets attribute values on the stored object.
        /// </summary>
        internal static void UpdateAttributes(Entity stored, AttributeCollection attributes)
        {
            foreach (KeyValuePair<string, object> attribute in attributes ?? new AttributeCollection())
            {
                stored.Attributes = stored.Attributes ?? new AttributeCollection();
                stored.Attributes[attribute.Key] = attribute.Value;
            }
        }

        /// <summary>
        /// Takes attributes off the stored object.
        /// </summary>
        internal static void RemoveAttributes(Entity stored, IEnumerable<string> names)
        {
            foreach (string name in names ?? new string[0])
            {
                if (stored.Attributes != null)
                {
                    stored.Attributes.Remove(name);
                }
            }
        }

        /// <summary>
        /// The object given, with its stored relations of those names, or all when none are named.
        /// </summary>
        internal static T LoadRelations<T>(T value, ICollection<string> names) where T : Entity
        {
            T stored = (T)Store.Get(value.GetType(), value.Id);
            EntityRelationCollection relations = new EntityRelationCollection();
            foreach (EntityRelation relation in (stored.Relations ?? relations).Where(r => names == null || names.Contains(r.Name)).ToList())
            {
                relations.Add(relation);
            }

            T entity = Store.Copy(value);
            entity.Relations = relations;
            return entity;
        }

        /// <summary>
        /// Adds relations from the stored object, each under a new Id.
        /// </summary>
        internal static void AddRelations(Entity stored, EntityRelationCollection relations)
        {
            foreach (EntityRelation relation in relations ?? new EntityRelationCollection())
            {
                EntityRelation added = Store.Copy(relation);
                added.Id = Store.NextId();
                added.UniversalState = UniversalState.Active;
                added.CreatedBy = added.ModifiedBy = Store.CurrentUser;
                added.CreatedOn = added.ModifiedOn = DateTime.Now;
                stored.Relations = stored.Relations ?? new EntityRelationCollection();
                stored.Relations.Add(added);
            }
        }

        /// <summary>
        /// Replaces relations of the stored object, found by Id.
        /// </summary>
        internal static void UpdateRelations(Entity stored, EntityRelationCollection relations)
        {
            foreach (EntityRelation relation in relations ?? new EntityRelationCollection())
            {
                int index = stored.Relations.IndexOf(FindRelation(stored, relation));
                EntityRelation updated = Store.Copy(relation);
                updated.ModifiedBy = Store.CurrentUser;
                updated.ModifiedOn = DateTime.Now;
                stored.Relations[index] = updated;
            }
        }

        /// <summary>
        /// Takes relations off the stored object, found by Id.
        /// </summary>
        internal static void RemoveRelations(Entity stored, EntityRelationCollection relations)
        {
            foreach (EntityRelation relation in relations ?? new EntityRelationCollection())
            {
                stored.Relations.Remove(FindRelation(stored, relation));
            }
        }

        /// <summary>
        /// The object given, with its stored current states in those state models, or in all when none are given.
        /// </summary>
        internal static T LoadStateModels<T>(T value, IEnumerable<StateModel> stateModels) where T : Entity
        {
            T stored = (T)Store.Get(value.GetType(), value.Id);
            CurrentEntityStateCollection states = new CurrentEntityStateCollection();
            foreach (CurrentEntityState state in stored.CurrentStates ?? states)
            {
                if (stateModels == null || stateModels.Any(m => m.Id == state.StateModel.Id))
                {
                    states.Add(state);
                }
            }

            T entity = Store.Copy(value);
            entity.CurrentStates = states;
            return entity;
        }

        /// <summary>
        /// Puts the stored object in state models, each in its default state.
        /// </summary>
        internal static void AddStateModels(Entity stored, IEnumerable<StateModel> stateModels)
        {
            foreach (StateModel stateModel in stateModels ?? new StateModel[0])
            {
                StateModel model = Store.Get<StateModel>(stateModel.Id);
                stored.CurrentStates = stored.CurrentStates ?? new CurrentEntityStateCollection();
                if (stored.CurrentStates.All(s => s.StateModel.Id != model.Id))
                {
                    stored.CurrentStates.Add(new CurrentEntityState { StateModel = model, CurrentState = model.DefaultState });
                }
            }
        }

        /// <summary>
        /// Takes the stored object out of state models.
        /// </summary>
        internal static void RemoveStateModels(Entity stored, IEnumerable<StateModel> stateModels)
        {
            foreach (StateModel stateModel in stateModels ?? new StateModel[0])
            {
                stored.CurrentStates.Remove(CurrentState(stored, stateModel));
            }
        }

        /// <summary>
        /// Puts the stored object in the state of that name.
        /// </summary>
        internal static void AdjustState(Entity stored, StateModel stateModel, string stateName)
        {
            CurrentEntityState current = CurrentState(stored, stateModel);
            StateModelState state = current.StateModel.States.FirstOrDefault(s => s.Name == stateName);
            if (state == null)
            {
                throw Store.NotFound("StateModelState", stateName);
            }

            current.CurrentState = state;
        }

        /// <summary>
        /// Moves the stored object along the transition of that name, which must leave its current state.
        /// </summary>
        internal static void LogEvent(Entity stored, StateModel stateModel, string transitionName)
        {
            CurrentEntityState current = CurrentState(stored, stateModel);
            StateModelTransition transition = current.StateModel.StateTransitions.FirstOrDefault(t => t.Name == transitionName);
            if (transition == null)
            {
                throw Store.NotFound("StateModelTransition", transitionName);
            }

            if (transition.FromState.Id != current.CurrentState.Id)
            {
                throw Store.Fault("10002", string.Format("Transition {0} does not leave state {1}", transitionName, current.CurrentState.Name));
            }

            current.CurrentState = current.StateModel.States.First(s => s.Id == transition.ToState.Id);
        }

        /// <summary>
        /// The object as the plain gets hand it back: without attributes, relations and current states.
        /// </summary>
        internal static T Plain<T>(T value)
        {
            Entity entity = value as Entity;
            if (entity != null)
            {
                entity.Attributes = null;
                entity.Relations = null;
                entity.CurrentStates = null;
            }

            return value;
        }

        /// <summary>
        /// Whether an object passes all the filters.
        /// </summary>
        internal static bool Matches(object value, FilterCollection filters)
        {
            foreach (Filter filter in filters ?? new FilterCollection())
            {
                object field = FieldValue(value, filter.Name);
                bool match = filter.Operator == FieldOperator.IsNull ? field == null : SameValue(field, filter.Value);
                if (!match)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The value of a field: a property, the object's own Id as <c>&lt;Type&gt;Id</c>, or the Id of a referred object as <c>&lt;Property&gt;Id</c>;
        /// of a table row, the value of its column.
        /// </summary>
        internal static object FieldValue(object value, string name)
        {
            DataRow row = value as DataRow;
            if (row != null)
            {
                return row.Table.Columns.Contains(name) && row[name] != DBNull.Value ? row[name] : null;
            }

            PropertyInfo property = value.GetType().GetProperty(name);
            if (property != null)
            {
                return ColumnValue(property.GetValue(value));
            }

            if (name == value.GetType().Name + "Id")
            {
                return ((CoreBase)value).Id;
            }

            property = name.EndsWith("Id") ? value.GetType().GetProperty(name.Substring(0, name.Length - 2)) : null;
            return property == null ? null : ColumnValue(property.GetValue(value));
        }

        /// <summary>
        /// Whether two field values are the same: numbers by value, other values by their text.
        /// </summary>
        private static bool SameValue(object left, object right)
        {
            if (left == null || right == null)
            {
                return left == null && right == null;
            }

            decimal leftNumber, rightNumber;
            if (decimal.TryParse(Convert.ToString(left, System.Globalization.CultureInfo.InvariantCulture), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out leftNumber)
                && decimal.TryParse(Convert.ToString(right, System.Globalization.CultureInfo.InvariantCulture), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out rightNumber))
            {
                return leftNumber == rightNumber;
            }

            return string.Equals(left.ToString(), right.ToString(), StringComparison.Ordinal);
        }

        /// <summary>
        /// The column type of a property's values, or null when it has no column.
        /// </summary>
        private static Type ColumnType(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (typeof(CoreBase).IsAssignableFrom(type))
            {
                return typeof(long);
            }

            if (type.IsEnum)
            {
                return typeof(string);
            }

            return type.IsPrimitive || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime) ? type : null;
        }

        /// <summary>
        /// The column name of a property: a referred object's column holds its Id.
        /// </summary>
        private static string ColumnName(PropertyInfo property)
        {
            return typeof(CoreBase).IsAssignableFrom(property.PropertyType) ? property.Name + "Id" : property.Name;
        }

        /// <summary>
        /// A property value as a column holds it.
        /// </summary>
        private static object ColumnValue(object value)
        {
            CoreBase reference = value as CoreBase;
            if (reference != null)
            {
                return reference.Id;
            }

            return value is Enum ? value.ToString() : value;
        }

        /// <summary>
        /// The folder that holds an object, when it has one.
        /// </summary>
        private static Folder FolderOf(Entity entity)
        {
            PropertyInfo property = entity.GetType().GetProperties().FirstOrDefault(p => p.PropertyType == typeof(Folder));
            return property == null ? null : (Folder)property.GetValue(entity);
        }

        /// <summary>
        /// A relation of the stored object, by Id; a fault when it has none.
        /// </summary>
        private static EntityRelation FindRelation(Entity stored, EntityRelation relation)
        {
            EntityRelation found = (stored.Relations ?? new EntityRelationCollection()).FirstOrDefault(r => r.Id == relation.Id);
            if (found == null)
            {
                throw Store.NotFound("EntityRelation", relation.Id);
            }

            return found;
        }

        /// <summary>
        /// The current state of the stored object in a state model; a fault when it is not in it.
        /// </summary>
        private static CurrentEntityState CurrentState(Entity stored, StateModel stateModel)
        {
            CurrentEntityState current = (stored.CurrentStates ?? new CurrentEntityStateCollection()).FirstOrDefault(s => s.StateModel.Id == stateModel.Id);
            if (current == null)
            {
                throw Store.NotFound("CurrentEntityState", stateModel.Name);
            }

            return current;
        }
    }
}
