using System.Windows.Forms;
using PelmeDor.API.Local.NodeController;
using PelmeDor.Common.LIB;
using SYRITIALib;
using Mimevan.Tools.CSS.Local;
using NLog;
using PelmeDor.P500.GUI;
using PelmeDor.P700.Payload.ModBusDTO;
using PelmeDor.P700.GUI.SlaveTreeNode;
using Mimevan.Tools.App.Local;
using PelmeDor.P700.Actuator;
using ATCOMMONLib;
using PelmeDor.Common.LIBTools.Adapters;
using TorvoLin;

namespace PelmeDor.P700.GUI
{
    /// <summary>
    /// Tree node contract for the controller hub; RefreshCPU reloads the controller shown in the
    /// tree.
    /// </summary>
    public interface ICPUHubTreeNode
    {        
        void RefreshCPU();       

    }
}
