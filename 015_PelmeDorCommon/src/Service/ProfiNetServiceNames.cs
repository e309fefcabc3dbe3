/*
 * Holds injection names as constants, one static class per service, each with a NAME equal to its
 * own class name, so [AppResource(X.NAME)] reads like the service it injects.
 */
namespace PelmeDor.Common.Service
{
    // The bean names that [AppResource(X.NAME)] injects, as their implementations register them.
    public static class ProfiNetSystemSubModuleHubHardwareService { public const string NAME = "ProfiNetSystemSubModuleHubHardwareService"; }
    /// <summary>
    /// Because these are const, each value is copied into callers at compile time, so changing one
    /// means rebuilding every assembly that uses it, and it must still equal the registered name.
    /// </summary>
    public static class DataLinkProfiNetSubModuleHardwareService { public const string NAME = "DataLinkProfiNetSubModuleHardwareService"; }
    public static class DataLinkProfiNetFixedModuleAHardwareService { public const string NAME = "DataLinkProfiNetFixedModuleAHardwareService"; }
    public static class DataLinkProfiNetFixedModuleBHardwareService { public const string NAME = "DataLinkProfiNetFixedModuleBHardwareService"; }
    public static class DataLinkProfiNetFixedModuleCHardwareService { public const string NAME = "DataLinkProfiNetFixedModuleCHardwareService"; }
    public static class DataLinkProfiNetFixedModuleDHardwareService { public const string NAME = "DataLinkProfiNetFixedModuleDHardwareService"; }
    public static class DataLinkProfiNetModuleAHardwareService { public const string NAME = "DataLinkProfiNetModuleAHardwareService"; }
    public static class DataLinkProfiNetUsedModuleAHardwareService { public const string NAME = "DataLinkProfiNetUsedModuleAHardwareService"; }
    public static class DataLinkProfiNetUsedModuleDHardwareService { public const string NAME = "DataLinkProfiNetUsedModuleDHardwareService"; }
}
