using System;
using Action = Torvonix.Foundation.Common.DynamicExecutionEngine.Action;
using Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.InputObjects;
using Torvonix.Foundation.Common.Base;
using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.BusinessObjects.QueryObject;
using Torvonix.Foundation.BusinessOrchestration.QueryManagement.InputObjects;
using Torvonix.Foundation.Common;
using Torvonix.Foundation.BusinessOrchestration;
namespace TestScenarios.QueryObject
{
    /// <summary>
    /// QueryObject Scenario used to test QueryObjects and QueryManagement services
    /// </summary>
    public class QueryObjectScenario
    {
        /// <summary>
        /// Gets or sets an instance of QueryObject
        /// </summary>
        public Torvonix.Foundation.BusinessObjects.QueryObject.QueryObject Entity { get; set; }


        /// <summary>
        /// Prepares the scenario to execute the test
        /// </summary>
        public void Setup()
        {
            Torvonix.Foundation.BusinessObjects.QueryObject.QueryObject queryObject = null;

            if(Entity == null)
            {
                queryObject = GetDefaultObject();
            }
            else
            {
                queryObject = this.Entity;
            }

            // A preset Entity is created as given; otherwise a default query over Rule is used.
            // Either way Entity is replaced by the object the service returns.
            this.Entity = GenericServicesScenario.GenericGetsScenario.CreateObject(queryObject);
        }

        /// <summary>
        /// Clears and destroys any steps needed by the setup. 
        /// </summary>
        public void TearDown(bool isToDelete = true)
        {
            if(Entity == null)
            {
                return;
            }

            // Deleting clears Entity, so after the default TearDown the scenario holds nothing and
            // a second TearDown does nothing.
            if (isToDelete)
            {
                this.Delete(false);
                return;
            }

            // Terminating keeps Entity, so the object stays available for Unterminate or later
            // checks.
            this.Terminate(false);
        }

        /// <summary>
        /// Gets an refreshed version of the object
        /// </summary>
        public void Refresh()
        {
            if(Entity == null)
            {
                return;
            }

            this.Entity = GenericServicesScenario.GenericGetsScenario.GetObjectById<Torvonix.Foundation.BusinessObjects.QueryObject.QueryObject>(this.Entity.Id);
        }

        /// <summary>
        /// Terminates the object
        /// </summary>
        /// <param name="isToRefresh">In case te object should be refreshed before terminate, initial value is: false</param>
        public void Terminate(bool isToRefresh = false)
        {
            if (this.Entity == null)
            {
                return;
            }

            if (isToRefresh)
            {
                this.Refresh();
            }

            // If the result is not a QueryObject, the "as" cast leaves Entity null.
            this.Entity = new TerminateObjectInput { Object = this.Entity }.TerminateObjectSync().Object as Torvonix.Foundation.BusinessObjects.QueryObject.QueryObject;
        }

        /// <summary>
        /// Unterminates the object
        /// </summary>
        /// <param name="isToRefresh">In case te object should be refreshed before unterminate, initial value is: false</param>
        public void Unterminate(bool isToRefresh = false)
        {
            if (this.Entity == null)
            {
                return;
            }

            if (isToRefresh)
            {
                this.Refresh();
            }

            this.Entity = new UnterminateObjectInput { Object = this.Entity }.UnterminateObjectSync().Object as Torvonix.Foundation.BusinessObjects.QueryObject.QueryObject;
        }

        /// <summary>
        /// Deletes the object
        /// </summary>
        /// <param name="isToRefresh">In case te object should be refreshed before delete, initial value is: false</param>
        public void Delete(bool isToRefresh = false)
        {
            if (this.Entity == null)
            {
                return;
            }

            if (isToRefresh)
            {
                this.Refresh();
            }

            // Entity is cleared after the delete, so Terminate, Refresh and Delete then return
            // early.
            new DeleteQueryObjectInput { QueryObject = Entity }.DeleteQueryObjectSync();

            //clear the entity
            this.Entity = null;
        }

        /// <summary>
        /// Gets the default object
        /// </summary>
        /// <returns>Default object</returns>
        private Torvonix.Foundation.BusinessObjects.QueryObject.QueryObject GetDefaultObject()
        {
            var entity = new Torvonix.Foundation.BusinessObjects.QueryObject.QueryObject
            {
                Name = "Z_Automatic_QueryObject_" + Utilities.NewGuid(),
                EntityTypeName = "Rule",
                Query = new Query()
                {
                    Distinct = false,
                    EntityFilter = new EntityFilterCollection()
                    {
                        new EntityFilter()
                        {
                            Alias = "Rule_1",
                            EntityType = "Rule",
                            Filter = new FilterCollection()
                            {
                                new Filter()
                                {
                                    // Filters Rule rows on UniversalState equal to 4, combined
                                    // with any other filters by And.
                                    Name = "UniversalState",
                                    Operator = FieldOperator.Equals,
                                    Value = 4,
                                    LogicalOperator = LogicalOperator.And
                                }
                            },
                            Properties = new FieldCollection()
                            {
                                new Field()
                                {
                                   // The columns returned are Id then Name, ordered by Position 0
                                   // and 1, with no sorting.
                                   Alias = "Id",
                                   IsUserAttribute = false,
                                   Name = "Id",
                                   Position = 0,
                                   Sort = FieldSort.NoSort
                                },
                                new Field()
                                {
                                   Alias = "Name",
                                   IsUserAttribute = false,
                                   Name = "Name",
                                   Position = 1,
                                   Sort = FieldSort.NoSort
                                }
                            }
                        }
                    }
                }
            };
            // The description depends on the final name, so it is set after the initializer.
            entity.Description = entity.Name + " Description";

            return entity;
        }
    }
}
