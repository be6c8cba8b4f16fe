// Stand-in for the platform's server: versions of objects, and the change sets that they are made and approved in.
namespace Torvonix.Foundation.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Torvonix.Foundation.BusinessObjects;
    using Torvonix.Foundation.Common.Base;
    using Torvonix.Foundation.Security;

    /// <summary>
    /// The version and change set services. The versions of an object are stored objects of its type under one name.
    /// </summary>
    internal static class ChangeSetServer
    {
        /// <summary>
        /// Creates a change set, open; its items collection is never null.
        /// </summary>
        internal static ChangeSet Create(ChangeSet changeSet)
        {
            changeSet = Store.Copy(changeSet);
            changeSet.SystemState = ChangeSetSystemState.Open;
            changeSet.ChangeSetItemsCollection = changeSet.ChangeSetItemsCollection ?? new ChangeSetItemCollection();
            return GenericServer.Create(changeSet);
        }

        /// <summary>
        /// Creates a version, <see cref="UniversalState.Created"/>: a new definition, refused under a name that a live version holds,
        /// or else the next version of the name; refused with an approval role that does not exist. A version made in a change set becomes one of its items.
        /// </summary>
        internal static T CreateVersion<T>(T value, bool newDefinition, string approvalRole) where T : EntityVersion
        {
            lock (Store.Gate)
            {
                T version = Store.Copy(value);
                List<EntityVersion> versions = Versions(version.GetType(), version.Name);
                if (newDefinition && versions.Any(v => v.UniversalState != UniversalState.Terminated))
                {
                    throw Store.Fault("10001", string.Format("{0} with name {1} already exists", version.GetType().Name, version.Name));
                }

                Role role = string.IsNullOrEmpty(approvalRole) ? null : SecurityServer.GetRole(approvalRole);
                version.Version = versions.Select(v => v.Version).DefaultIfEmpty().Max() + 1;
                version = Store.Insert(version, UniversalState.Created, false);
                if (version.ChangeSet != null)
                {
                    GenericServer.Change(version.ChangeSet, stored =>
                    {
                        stored.ApprovalRole = role ?? stored.ApprovalRole;
                        AddItems(stored, new[] { new ChangeSetItem { ObjectId = version.Id, Name = version.Name, ObjectType = version.GetType().Name, ObjectVersion = version.Version } });
                    });
                }

                return GenericServer.Plain(version);
            }
        }

        /// <summary>
        /// The version of that number of the object of the type of <paramref name="type"/> under that name.
        /// </summary>
        internal static object GetVersion(object type, string name, int version)
        {
            EntityVersion found = Versions(type.GetType(), name).FirstOrDefault(v => v.Version == version);
            if (found == null)
            {
                throw Store.NotFound(type.GetType().Name, string.Format("{0} version {1}", name, version));
            }

            return GenericServer.Plain(found);
        }

        /// <summary>
        /// Terminates every version of the object under its name.
        /// </summary>
        internal static EntityVersion TerminateAllVersions(EntityVersion value)
        {
            lock (Store.Gate)
            {
                foreach (EntityVersion version in StoredVersionsOf(value))
                {
                    GenericServer.SetState(version, UniversalState.Terminated);
                }

                return GenericServer.Plain((EntityVersion)Store.Get(value.GetType(), value.Id));
            }
        }

        /// <summary>
        /// Makes a version Effective; the version of its name that was effective before becomes Active.
        /// </summary>
        internal static T MakeEffective<T>(T value) where T : EntityVersion
        {
            lock (Store.Gate)
            {
                foreach (EntityVersion effective in StoredVersionsOf(value).Where(v => v.UniversalState == UniversalState.Effective && v.Id != value.Id))
                {
                    GenericServer.SetState(effective, UniversalState.Active);
                }

                return GenericServer.SetState(value, UniversalState.Effective);
            }
        }

        /// <summary>
        /// Adds items to the stored change set, each under a new Id and not yet approved.
        /// </summary>
        internal static void AddItems(ChangeSet stored, IEnumerable<ChangeSetItem> items)
        {
            foreach (ChangeSetItem item in items ?? new ChangeSetItem[0])
            {
                ChangeSetItem added = Store.Copy(item);
                added.Id = Store.NextId();
                added.UniversalState = UniversalState.Created;
                stored.ChangeSetItemsCollection.Add(added);
            }
        }

        /// <summary>
        /// Requests approval: approves at once when the current user may approve, else the change set waits.
        /// </summary>
        internal static void RequestApproval(ChangeSet stored)
        {
            if (MayApprove(stored))
            {
                Approve(stored);
            }
            else
            {
                stored.SystemState = ChangeSetSystemState.WaitingApproval;
            }
        }

        /// <summary>
        /// Approves the change set once: its items are approved and their versions become Active, or Effective when it makes them so.
        /// </summary>
        internal static void Approve(ChangeSet stored)
        {
            CheckApprover(stored);
            if (stored.SystemState == ChangeSetSystemState.Approved)
            {
                return;
            }

            stored.SystemState = ChangeSetSystemState.Approved;
            foreach (ChangeSetItem item in stored.ChangeSetItemsCollection)
            {
                item.UniversalState = UniversalState.Active;
                Type type = typeof(EntityVersion).Assembly.GetTypes().First(t => t.Name == item.ObjectType && typeof(EntityVersion).IsAssignableFrom(t));
                EntityVersion version = (EntityVersion)Store.Get(type, item.ObjectId);
                if (version.UniversalState == UniversalState.Created)
                {
                    if (stored.MakeEffectiveOnApproval)
                    {
                        MakeEffective(version);
                    }
                    else
                    {
                        GenericServer.SetState(version, UniversalState.Active);
                    }
                }
            }
        }

        /// <summary>
        /// Approves one item of whichever change set holds it.
        /// </summary>
        internal static ChangeSet ApproveItem(ChangeSetItem item)
        {
            ChangeSet changeSet = Store.All<ChangeSet>().FirstOrDefault(c => c.ChangeSetItemsCollection.Any(i => i.Id == item.Id));
            if (changeSet == null)
            {
                throw Store.NotFound("ChangeSetItem", item.Id);
            }

            return GenericServer.Change(changeSet, stored =>
            {
                CheckApprover(stored);
                stored.ChangeSetItemsCollection.First(i => i.Id == item.Id).UniversalState = UniversalState.Active;
            });
        }

        /// <summary>
        /// Rejects the change set.
        /// </summary>
        internal static void Reject(ChangeSet stored)
        {
            CheckApprover(stored);
            stored.SystemState = ChangeSetSystemState.Rejected;
        }

        /// <summary>
        /// Whether the current user holds the change set's approval role, or it has none.
        /// </summary>
        private static bool MayApprove(ChangeSet changeSet)
        {
            return changeSet.ApprovalRole == null || SecurityServer.GetUser(Store.CurrentUser).Roles.Any(r => r.Id == changeSet.ApprovalRole.Id);
        }

        /// <summary>
        /// Refuses a current user who may not approve the change set.
        /// </summary>
        private static void CheckApprover(ChangeSet changeSet)
        {
            if (!MayApprove(changeSet))
            {
                throw Store.Fault("10003", string.Format("User {0} does not hold the approval role {1} of change set {2}", Store.CurrentUser, changeSet.ApprovalRole.Name, changeSet.Name));
            }
        }

        /// <summary>
        /// The stored versions under the stored name of a version.
        /// </summary>
        private static List<EntityVersion> StoredVersionsOf(EntityVersion value)
        {
            return Versions(value.GetType(), ((EntityVersion)Store.Get(value.GetType(), value.Id)).Name);
        }

        /// <summary>
        /// The stored versions of a type under a name.
        /// </summary>
        private static List<EntityVersion> Versions(Type type, string name)
        {
            return Store.All(type).OfType<EntityVersion>().Where(v => v.Name == name).ToList();
        }
    }
}
