/*
 * Tree node contract exposing a read-only Tag and a module list refresh.
 */
namespace PelmeDor.P600.GUI
{
    public interface IChannelGroupHubTreeNode
    {
        object Tag { get; }

        void RefreshModuleList();
    }
}
