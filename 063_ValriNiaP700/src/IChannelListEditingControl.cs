/*
 * Adds to the IAppUI contract a single RenderUI step that builds the control's content from a JSON
 * parameter.
 */
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;

namespace ValriNia.P700
{
    public interface IChannelListEditingControl : IAppUI
    {
        /// <summary>
        /// 渲染UI
        /// </summary>
        /// <param name="param"></param>
        void RenderUI(JToken param);
    }
}
