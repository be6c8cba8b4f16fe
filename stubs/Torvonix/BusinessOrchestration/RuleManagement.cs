// Stand-in for the platform's SDK: the rule and dynamic execution engine service calls, handed to the in-process server.
namespace Torvonix.Foundation.BusinessOrchestration.RuleManagement.OutputObjects
{
    using Torvonix.Foundation.BusinessObjects;

    /// <summary>The answer of a service that hands back a rule.</summary>
    public abstract class RuleOutput
    {
        /// <summary>Gets or sets the rule.</summary>
        public Rule Rule { get; set; }
    }

    /// <summary>The answer of CreateRule.</summary>
    public class CreateRuleOutput : RuleOutput { }

    /// <summary>The answer of CreateRuleTemplate.</summary>
    public class CreateRuleTemplateOutput : RuleOutput { }

    /// <summary>The answer of TerminateRule.</summary>
    public class TerminateRuleOutput : RuleOutput { }
}

namespace Torvonix.Foundation.BusinessOrchestration.RuleManagement.InputObjects
{
    using Torvonix.Foundation.BusinessObjects;
    using Torvonix.Foundation.BusinessOrchestration.RuleManagement.OutputObjects;
    using Torvonix.Foundation.Common.Base;
    using Torvonix.Foundation.Server;

    /// <summary>Creates a rule.</summary>
    public class CreateRuleInput
    {
        /// <summary>Gets or sets the rule.</summary>
        public Rule Rule { get; set; }

        /// <summary>Sends the call.</summary>
        public CreateRuleOutput CreateRuleSync()
        {
            return new CreateRuleOutput { Rule = GenericServer.Create(this.Rule) };
        }
    }

    /// <summary>Creates a rule as a template.</summary>
    public class CreateRuleTemplateInput
    {
        /// <summary>Gets or sets the rule.</summary>
        public Rule Rule { get; set; }

        /// <summary>Sends the call.</summary>
        public CreateRuleTemplateOutput CreateRuleTemplateSync()
        {
            return new CreateRuleTemplateOutput { Rule = GenericServer.Create(this.Rule) };
        }
    }

    /// <summary>Terminates a rule.</summary>
    public class TerminateRuleInput
    {
        /// <summary>Gets or sets the rule.</summary>
        public Rule Rule { get; set; }

        /// <summary>Gets or sets whether the check of the last service is skipped.</summary>
        public bool IgnoreLastServiceId { get; set; }

        /// <summary>Sends the call.</summary>
        public TerminateRuleOutput TerminateRuleSync()
        {
            return new TerminateRuleOutput { Rule = GenericServer.SetState(this.Rule, UniversalState.Terminated) };
        }
    }
}

namespace Torvonix.Foundation.BusinessOrchestration.DynamicExecutionEngineManagement.OutputObjects
{
    using Torvonix.Foundation.Common.DynamicExecutionEngine;

    /// <summary>The answer of a service that hands back an action.</summary>
    public abstract class ActionOutput
    {
        /// <summary>Gets or sets the action.</summary>
        public Action Action { get; set; }
    }

    /// <summary>The answer of CreateAction.</summary>
    public class CreateActionOutput : ActionOutput { }

    /// <summary>The answer of GetActionByName.</summary>
    public class GetActionByNameOutput : ActionOutput { }

    /// <summary>The answer of MakeActionVersionEffective.</summary>
    public class MakeActionVersionEffectiveOutput : ActionOutput { }
}

namespace Torvonix.Foundation.BusinessOrchestration.DynamicExecutionEngineManagement.InputObjects
{
    using Torvonix.Foundation.BusinessOrchestration.DynamicExecutionEngineManagement.OutputObjects;
    using Torvonix.Foundation.Common.Base;
    using Torvonix.Foundation.Common.DynamicExecutionEngine;
    using Torvonix.Foundation.Server;

    /// <summary>Creates an action: the first version of a new name, or the next version of the name.</summary>
    public class CreateActionInput
    {
        /// <summary>Gets or sets the action.</summary>
        public Action Action { get; set; }

        /// <summary>Sends the call.</summary>
        public CreateActionOutput CreateActionSync()
        {
            return new CreateActionOutput { Action = GenericServer.Create(this.Action) };
        }
    }

    /// <summary>Gets the current version of an action by its name.</summary>
    public class GetActionByNameInput
    {
        /// <summary>Gets or sets the name.</summary>
        public string Name { get; set; }

        /// <summary>Sends the call.</summary>
        public GetActionByNameOutput GetActionByNameSync()
        {
            return new GetActionByNameOutput { Action = (Action)GenericServer.GetByName(new Action(), this.Name) };
        }
    }

    /// <summary>Makes a version of an action the effective one.</summary>
    public class MakeActionVersionEffectiveInput
    {
        /// <summary>Gets or sets the action.</summary>
        public Action Action { get; set; }

        /// <summary>Sends the call.</summary>
        public MakeActionVersionEffectiveOutput MakeActionVersionEffectiveSync()
        {
            return new MakeActionVersionEffectiveOutput { Action = ChangeSetServer.MakeEffective(this.Action) };
        }
    }
}
