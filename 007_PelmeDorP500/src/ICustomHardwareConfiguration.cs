/*
 * Exposes five read-only string paths: custom CPU and LOC data, plus the CPU, LOC and CI
 * templates.
 */
namespace PelmeDor.P500
{
    public interface ICustomHardwareConfiguration
    {
        string CustomCPUPath { get; }
        string CustomLOCPath { get; }
        string CPUTemplatePath { get; }
        string LOCTemplatePath { get; }
        string CITemplatePath { get; }
    }
}
