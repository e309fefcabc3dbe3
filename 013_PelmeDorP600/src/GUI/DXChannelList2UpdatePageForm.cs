using System.ComponentModel;
using Mimevan.Tools.UI.Local;

namespace PelmeDor.P600.GUI
{
    /// <summary>
    /// 通道列表编辑界面 (DX分组): the channel list form of ChannelList2UpdatePageForm, under the name ChannelList2BrowsePageControl asks for.
    /// </summary>
    [AppUI(Name = "DXChannelList2UpdatePageForm", Type = typeof(DXChannelList2UpdatePageForm))]
    [ToolboxItem(false)]
    public class DXChannelList2UpdatePageForm : ChannelList2UpdatePageForm
    {
    }
}
