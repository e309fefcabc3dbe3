/*
 * Fills read-only text boxes with the fields of a memory block that the caller places in Tag as a
 * JSON token. RenderUI reads Tag, and CloseUI clears it. Once Tag is cleared or holds a non-token,
 * RenderUI returns early, so the boxes keep their previous text.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TMMM.GUI
{
    [ToolboxItem(false)]
    [AppUI(Name = @"MemoryInfoPageControl", Type = typeof(MemoryInfoPageControl))]
    public partial class MemoryInfoPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        public MemoryInfoPageControl()
        {
            InitializeComponent();
        }

        public void RenderUI()
        {
            // A Tag that is missing or not a JToken leaves every box unchanged rather than
            // blanking it.
            var block = this.Tag as JToken;
            if (block == null)
                return;

            // Value<string> converts numeric fields to text, and a missing key yields null, which
            // shows as an empty box.
            blockIdTB.Text = block.Value<string>("Id");
            dataIdTB.Text = block.Value<string>("DataId");
            parentIdTB.Text = block.Value<string>("ParentId");
            prevIdTB.Text = block.Value<string>("PrevId");
            nextIdTB.Text = block.Value<string>("NextId");
            firstChildIdTB.Text = block.Value<string>("FirstId");
            lastChildIdTB.Text = block.Value<string>("LastId");
            startIndexTB.Text = block.Value<string>("StartIndex");
            sizeTB.Text = block.Value<string>("Size");
            minSizeTB.Text = block.Value<string>("MinSize");
            usedSizeTB.Text = block.Value<string>("UsedSize");
            blockTypeTB.Text = block.Value<string>("BlockType");
            storageAreaTB.Text = block.Value<string>("StorageArea");
            categoryTB.Text = block.Value<string>("Category");
            descTB.Text = block.Value<string>("Description");
        }

        public void CloseUI()
        {
            Tag = null;
        }
    }
}
