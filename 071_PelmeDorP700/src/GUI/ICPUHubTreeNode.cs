/*
 * Contract for a CPU hub tree node whose one member refreshes its CPU information, with no
 * arguments and no result.
 */
using System.Windows.Forms;
using SYRITIALib;
using Mimevan.Tools.CSS.Local;
using NLog;
using Mimevan.Tools.App.Local;
using PelmeDor.P700.Actuator;
using TorvoLin;

namespace PelmeDor.P700.GUI
{
    public interface ICPUHubTreeNode
    {        
        void RefreshCPU();       

    }
}
