/*
 * Contract for a tree node exposing a parameterless, void RefreshCPU operation.
 */
namespace PelmeDor.P500.GUI
{
    public interface ICPUHubTreeNode
    {
        void RefreshCPU();
    }
}
