// Stand-in for the platform's server: the Connect IoT services, over the server's own catalogue of driver packages.
namespace Torvonix.Foundation.Server
{
    using System.Collections.Generic;
    using System.Linq;
    using Torvonix.Foundation.BusinessObjects;

    /// <summary>
    /// The Connect IoT services.
    /// </summary>
    internal static class ConnectIoTServer
    {
        /// <summary>
        /// The driver packages that the server knows, each with its published versions, oldest first.
        /// </summary>
        private static readonly Dictionary<string, string[]> Packages = new Dictionary<string, string[]>
        {
            { "driver-opcua", new[] { "1.0.0-6", "1.0.0-7", "1.0.0-8", "1.0.0-9" } },
            { "driver-serial", new[] { "2.0.0", "2.1.0" } }
        };

        /// <summary>
        /// The published versions, oldest first, of each of the packages named that the catalogue holds.
        /// </summary>
        internal static Dictionary<string, List<string>> GetPackageVersions(IEnumerable<string> packages)
        {
            return packages.Where(p => p != null && Packages.ContainsKey(p)).Distinct().ToDictionary(p => p, p => Packages[p].ToList());
        }

        /// <summary>
        /// A new automation protocol, not stored, for a published version of a package; a fault for any other.
        /// </summary>
        internal static AutomationProtocol GetProtocolData(string package, string packageVersion)
        {
            List<string> versions;
            if (!GetPackageVersions(new[] { package }).TryGetValue(package ?? string.Empty, out versions) || !versions.Contains(packageVersion))
            {
                throw Store.NotFound("package", package + "@" + packageVersion);
            }

            return new AutomationProtocol { Name = package, Description = package + " " + packageVersion, Package = package, PackageVersion = packageVersion };
        }

        /// <summary>
        /// Creates a controller instance and its driver instances, each of them referring to it.
        /// </summary>
        internal static void CreateControllerInstance(AutomationControllerInstance instance, IEnumerable<AutomationDriverInstance> driverInstances)
        {
            lock (Store.Gate)
            {
                instance = GenericServer.Create(instance);
                foreach (AutomationDriverInstance driverInstance in Store.Copy(driverInstances) ?? new AutomationDriverInstance[0])
                {
                    driverInstance.AutomationControllerInstance = instance;
                    GenericServer.Create(driverInstance);
                }
            }
        }
    }
}
