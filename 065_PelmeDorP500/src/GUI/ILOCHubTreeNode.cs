/*
 * Tree node contract with one operation that reloads its LOC list.
 */
namespace PelmeDor.P500.GUI
{
    public interface ILOCHubTreeNode
    {
        void RefreshLOCList();
    }
}
