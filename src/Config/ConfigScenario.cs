/*
 * Static helpers that create, read, update and remove configuration entries through the
 * configuration services. CreateConfig first looks for the target path and returns any entry it
 * finds, so repeated calls do not duplicate entries, and UpdateConfig reads the entry by path
 * before changing its value.
 */
using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.BusinessOrchestration.ConfigurationManagement.InputObjects;
using Torvonix.Foundation.BusinessOrchestration.ConfigurationManagement.OutputObjects;
using Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.InputObjects;
using Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.OutputObjects;
using Torvonix.Foundation.Configuration;
using System;

namespace TestScenarios.Config
{
    public class ConfigScenario
    {
        public static Torvonix.Foundation.Configuration.Config CreateConfig(string path, string name, object value, Type valueType = null)
        {
            try
            {
                // Example: path "/A" or "/A/" with name "B" both give "/A/B/".
                string newConfigPath = path + (path.EndsWith("/") ? "" : "/") + name + "/";

                // Any exception from this lookup counts as "not found" and falls through to
                // creation.
                return ConfigScenario.GetConfigByPath(newConfigPath);
            }
            catch (Exception)
            {
                // OK 
            }

            // An explicit valueType wins; otherwise the runtime type of value is used, so 5 gives
            // "System.Int32". A null value with no type stores a null ValueType.
            Type valueTypeToUse = valueType ?? (value == null ? null : value.GetType());
            CreateConfigInput input = new CreateConfigInput();
            input.ParentPath = path;
            input.Config = new Torvonix.Foundation.Configuration.Config() { Name = name, Value = value, ValueType = valueTypeToUse == null ? null : valueTypeToUse.FullName };
            CreateConfigOutput output = input.CreateConfigSync();
            return output.Config;
        }

        public static void DeleteConfig(Torvonix.Foundation.Configuration.Config configToDelete)
        {
            RemoveConfigInput input = new RemoveConfigInput() { Config = configToDelete };
            input.IgnoreLastServiceId = true;
            input.RemoveConfigSync();
        }

        public static Torvonix.Foundation.Configuration.Config UpdateConfig(string path, object value)
        {
            // Reading first sends the stored entry back with only Value changed.
            Torvonix.Foundation.Configuration.Config oldConfig = ConfigScenario.GetConfigByPath(path);
            oldConfig.Value = value;

            UpdateConfigInput updateConfigInput = new UpdateConfigInput();
            updateConfigInput.Config = oldConfig;

            return updateConfigInput.UpdateConfigSync().Config;
        }

        public static Torvonix.Foundation.Configuration.Config GetConfigByPath(string path)
        {
            GetConfigByPathInput input = new GetConfigByPathInput();
            input.Path = path;
            return input.GetConfigByPathSync().Config;
        }
    }
}
