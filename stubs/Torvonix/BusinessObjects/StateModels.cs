// Stand-in for the platform's SDK: state models, their states and transitions.
namespace Torvonix.Foundation.BusinessObjects
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Torvonix.Foundation.Common.Base;

    /// <summary>
    /// A state model: states and the transitions between them; the first state is the default.
    /// </summary>
    public class StateModel : Entity
    {
        /// <summary>Gets or sets the states.</summary>
        public StateModelStateCollection States { get; set; }

        /// <summary>Gets or sets the transitions.</summary>
        public StateModelTransitionCollection StateTransitions { get; set; }

        /// <summary>Gets or sets the default state.</summary>
        public StateModelState DefaultState { get; set; }

        /// <summary>Gets or sets the entity type that the model is made for.</summary>
        public string EntityTypeName { get; set; }

        /// <summary>Gets or sets the layout.</summary>
        public string Layout { get; set; }

        /// <summary>Gets or sets the data group.</summary>
        public long? DataGroupId { get; set; }
    }

    /// <summary>
    /// A collection of state models.
    /// </summary>
    public class StateModelCollection : List<StateModel>
    {
    }

    /// <summary>
    /// A state of a state model.
    /// </summary>
    public class StateModelState : CoreBase
    {
        /// <summary>Gets or sets the name.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets the description.</summary>
        public string Description { get; set; }

        /// <summary>Gets or sets the attributes.</summary>
        public StateModelStateAttributeCollection Attributes { get; set; }

        /// <summary>Gets or sets whether it is a final state.</summary>
        public bool IsFinal { get; set; }
    }

    /// <summary>
    /// A collection of states.
    /// </summary>
    public class StateModelStateCollection : Collection<StateModelState>
    {
    }

    /// <summary>
    /// An attribute of a state.
    /// </summary>
    public class StateModelStateAttribute
    {
        /// <summary>Gets or sets the name.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets the value.</summary>
        public object Value { get; set; }

        /// <summary>Gets or sets the scalar type.</summary>
        public ScalarType ScalarType { get; set; }
    }

    /// <summary>
    /// A collection of state attributes.
    /// </summary>
    public class StateModelStateAttributeCollection : Collection<StateModelStateAttribute>
    {
    }

    /// <summary>
    /// A transition between two states.
    /// </summary>
    public class StateModelTransition : CoreBase
    {
        /// <summary>Gets or sets the name.</summary>
        public string Name { get; set; }

        /// <summary>Gets or sets the description.</summary>
        public string Description { get; set; }

        /// <summary>Gets or sets the state it leaves.</summary>
        public StateModelState FromState { get; set; }

        /// <summary>Gets or sets the state it enters.</summary>
        public StateModelState ToState { get; set; }
    }

    /// <summary>
    /// A collection of transitions.
    /// </summary>
    public class StateModelTransitionCollection : Collection<StateModelTransition>
    {
    }
}
