/*
 * Declares one parameterless operation that refreshes CPU data on a tree node.
 */
namespace PelmeDor.P600.GUI
{
    public interface ICPUHubTreeNode
    {
        void RefreshCPU();
    }
}
