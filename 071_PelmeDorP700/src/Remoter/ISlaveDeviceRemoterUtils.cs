/*
 * Declares a true-or-false check on a position string under a parent id, with a Windows Forms form
 * passed in as well.
 */
using Newtonsoft.Json.Linq;
using System.Windows.Forms;

namespace PelmeDor.P700.Remoter
{
    /// <summary>
    /// 从站设备远程访问器辅助工具接口。
    /// </summary>
    public interface ISlaveDeviceRemoterUtils
    {
        bool JudgeLocation(string parentId, string position, Form form);
    }
}
