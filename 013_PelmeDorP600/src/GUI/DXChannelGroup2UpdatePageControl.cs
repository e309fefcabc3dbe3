using System.ComponentModel;
using Mimevan.Tools.UI.Local;

namespace PelmeDor.P600.GUI
{
    /// <summary>
    /// 通道分组编辑组件 (DX分组): the group page of ChannelGroup2UpdatePageControl, under the name DXChannelGroup2UpdatePageForm asks for.
    /// </summary>
    [AppUI(Name = "DXChannelGroup2UpdatePageControl", Type = typeof(DXChannelGroup2UpdatePageControl))]
    [ToolboxItem(false)]
    public class DXChannelGroup2UpdatePageControl : ChannelGroup2UpdatePageControl
    {
    }
}
