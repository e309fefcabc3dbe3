using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GUI
{
    /// <summary>
    /// A page that edits one PROFINET parameter of the argument group editor; Tag holds the parameter.
    /// </summary>
    public interface IProfiNetArgumentPageControl
    {
        object Tag { get; set; }
        void RenderUI();
        void CloseUI();
        JToken GetArgument();
    }

    /// <summary>
    /// A tree node holding modules, reloaded by a child node after it changed them.
    /// </summary>
    public interface IProfiNetModuleHubTreeNode
    {
        void RefreshModuleList();
    }

    /// <summary>
    /// A tree node holding submodules, reloaded by a child node after it changed them.
    /// </summary>
    public interface IProfiNetSubModuleHubTreeNode
    {
        void RefreshSubModuleList();
    }

    /// <summary>
    /// A tree node holding port submodules, reloaded by a child node after it changed them.
    /// </summary>
    public interface IProfiNetPortSubModuleHubTreeNode
    {
        void RefreshPortSubModuleList();
    }

    /// <summary>
    /// A tree node holding slave devices, reloaded by a child node after it changed them.
    /// </summary>
    public interface IProfiNetSlaveDeviceHubTreeNode
    {
        void RefreshDeviceList();
    }
}
