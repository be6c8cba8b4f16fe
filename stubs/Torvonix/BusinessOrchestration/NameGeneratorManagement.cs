// Stand-in for the platform's SDK: the name generator service calls, handed to the in-process server.
namespace Torvonix.Foundation.BusinessOrchestration.NameGeneratorManagement.OutputObjects
{
    using Torvonix.Foundation.BusinessObjects;

    /// <summary>The answer of a service that hands back a name generator.</summary>
    public abstract class NameGeneratorOutput
    {
        /// <summary>Gets or sets the name generator.</summary>
        public NameGenerator NameGenerator { get; set; }
    }

    /// <summary>The answer of CreateNameGenerator.</summary>
    public class CreateNameGeneratorOutput : NameGeneratorOutput { }

    /// <summary>The answer of UpdateNameGenerator.</summary>
    public class UpdateNameGeneratorOutput : NameGeneratorOutput { }

    /// <summary>The answer of TerminateNameGenerator.</summary>
    public class TerminateNameGeneratorOutput : NameGeneratorOutput { }

    /// <summary>The answer of UnterminateNameGenerator.</summary>
    public class UnterminateNameGeneratorOutput : NameGeneratorOutput { }
}

namespace Torvonix.Foundation.BusinessOrchestration.NameGeneratorManagement.InputObjects
{
    using Torvonix.Foundation.BusinessObjects;
    using Torvonix.Foundation.BusinessOrchestration.NameGeneratorManagement.OutputObjects;
    using Torvonix.Foundation.Common.Base;
    using Torvonix.Foundation.Server;

    /// <summary>Creates a name generator.</summary>
    public class CreateNameGeneratorInput
    {
        /// <summary>Gets or sets the name generator.</summary>
        public NameGenerator NameGenerator { get; set; }

        /// <summary>Sends the call.</summary>
        public CreateNameGeneratorOutput CreateNameGeneratorSync()
        {
            return new CreateNameGeneratorOutput { NameGenerator = GenericServer.Create(this.NameGenerator) };
        }
    }

    /// <summary>Updates a name generator; its tokens are replaced.</summary>
    public class UpdateNameGeneratorInput
    {
        /// <summary>Gets or sets the name generator.</summary>
        public NameGenerator NameGenerator { get; set; }

        /// <summary>Sends the call.</summary>
        public UpdateNameGeneratorOutput UpdateNameGeneratorSync()
        {
            return new UpdateNameGeneratorOutput { NameGenerator = GenericServer.Update(this.NameGenerator) };
        }
    }

    /// <summary>Terminates a name generator.</summary>
    public class TerminateNameGeneratorInput
    {
        /// <summary>Gets or sets the name generator.</summary>
        public NameGenerator NameGenerator { get; set; }

        /// <summary>Gets or sets whether the check of the last service is skipped.</summary>
        public bool IgnoreLastServiceId { get; set; }

        /// <summary>Sends the call.</summary>
        public TerminateNameGeneratorOutput TerminateNameGeneratorSync()
        {
            return new TerminateNameGeneratorOutput { NameGenerator = GenericServer.SetState(this.NameGenerator, UniversalState.Terminated) };
        }
    }

    /// <summary>Makes a terminated name generator active again.</summary>
    public class UnterminateNameGeneratorInput
    {
        /// <summary>Gets or sets the name generator.</summary>
        public NameGenerator NameGenerator { get; set; }

        /// <summary>Sends the call.</summary>
        public UnterminateNameGeneratorOutput UnterminateNameGeneratorSync()
        {
            return new UnterminateNameGeneratorOutput { NameGenerator = GenericServer.SetState(this.NameGenerator, UniversalState.Active) };
        }
    }
}
