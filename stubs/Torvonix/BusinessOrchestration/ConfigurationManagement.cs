// Stand-in for the platform's SDK: the configuration entry service calls, handed to the in-process server.
namespace Torvonix.Foundation.BusinessOrchestration.ConfigurationManagement.OutputObjects
{
    using Torvonix.Foundation.Configuration;

    /// <summary>The answer of a service that hands back a configuration entry.</summary>
    public class ConfigOutput
    {
        /// <summary>Gets or sets the entry.</summary>
        public Config Config { get; set; }
    }

    /// <summary>The answer of CreateConfig.</summary>
    public class CreateConfigOutput : ConfigOutput { }

    /// <summary>The answer of GetConfigByPath.</summary>
    public class GetConfigByPathOutput : ConfigOutput { }

    /// <summary>The answer of UpdateConfig.</summary>
    public class UpdateConfigOutput : ConfigOutput { }
}

namespace Torvonix.Foundation.BusinessOrchestration.ConfigurationManagement.InputObjects
{
    using System.Linq;
    using Torvonix.Foundation.BusinessOrchestration.ConfigurationManagement.OutputObjects;
    using Torvonix.Foundation.Configuration;
    using Torvonix.Foundation.Server;

    /// <summary>Creates a configuration entry under a parent path.</summary>
    public class CreateConfigInput
    {
        /// <summary>Gets or sets the parent's path.</summary>
        public string ParentPath { get; set; }

        /// <summary>Gets or sets the entry.</summary>
        public Config Config { get; set; }

        /// <summary>Sends the call.</summary>
        public CreateConfigOutput CreateConfigSync()
        {
            Config config = Store.Copy(this.Config);
            config.Path = this.ParentPath + (this.ParentPath.EndsWith("/") ? string.Empty : "/") + config.Name + "/";
            return new CreateConfigOutput { Config = Store.Insert(config) };
        }
    }

    /// <summary>Gets a configuration entry by its path.</summary>
    public class GetConfigByPathInput
    {
        /// <summary>Gets or sets the path.</summary>
        public string Path { get; set; }

        /// <summary>Sends the call.</summary>
        public GetConfigByPathOutput GetConfigByPathSync()
        {
            Config config = Store.All<Config>().FirstOrDefault(c => c.Path == this.Path);
            if (config == null)
            {
                throw Store.NotFound("Config", this.Path);
            }

            return new GetConfigByPathOutput { Config = config };
        }
    }

    /// <summary>Updates a configuration entry.</summary>
    public class UpdateConfigInput
    {
        /// <summary>Gets or sets the entry.</summary>
        public Config Config { get; set; }

        /// <summary>Sends the call.</summary>
        public UpdateConfigOutput UpdateConfigSync()
        {
            return new UpdateConfigOutput { Config = GenericServer.Update(this.Config) };
        }
    }

    /// <summary>Takes a configuration entry out of the store.</summary>
    public class RemoveConfigInput
    {
        /// <summary>Gets or sets the entry.</summary>
        public Config Config { get; set; }

        /// <summary>Gets or sets whether the check of the last service is skipped.</summary>
        public bool IgnoreLastServiceId { get; set; }

        /// <summary>Sends the call.</summary>
        public ConfigOutput RemoveConfigSync()
        {
            Store.Remove(typeof(Config), this.Config.Id);
            return new ConfigOutput();
        }
    }
}
