/*
 * Shows a row of 15 placeholder pedestal images above a read-only grid that lists the channel
 * groups found under a device tree node. RenderUI does all the work. It disposes the previous
 * images, clears the grid and draws fresh placeholders. It then reads the JToken in each child
 * DPChannelGroupTreeNode's Tag and turns it into one grid row. The caller must set Tag to a
 * DPDeviceTreeNode before calling RenderUI, because any other Tag leaves the grid empty; CloseUI
 * does nothing.
 */
using Mimevan.Tools.UI.Local;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{
  [AppUI(Names = new String[] { "DPChannelGroupPageControl" }, Types = new Type[] { typeof(DPChannelGroupPageControl) })]
  public partial class DPChannelGroupPageControl : UserControl, IAppUI
  {
    private IContainer components = null;

    public DPChannelGroupPageControl()
    {
      this.InitializeComponent();
    }

    protected override void Dispose(Boolean disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    // Rebuilds the page from scratch on each call, so calling it again replaces the images and
    // rows instead of adding to them.
    public void RenderUI()
    {
      // Walks backwards because disposing a child control removes it from topFLP.Controls, which
      // would shift later indices under a forward loop. The image is read before the box is
      // disposed so that it can be released as well.
      for (int i = this.topFLP.Controls.Count - 1; i >= 0; i--)
      {
        PictureBox oldBox = this.topFLP.Controls[i] as PictureBox;
        if (oldBox != null)
        {
          Image oldImage = oldBox.Image;
          oldBox.Dispose();
          if (oldImage != null)
          {
            oldImage.Dispose();
          }
        }
      }
      // Detaches any children that are not PictureBoxes, which the loop above leaves in place.
      this.topFLP.Controls.Clear();
      this.dataGridView.Rows.Clear();

      // Each placeholder is a 104x300 bitmap with the pedestal image scaled into the band from
      // y=115 to y=183 (115 + 68); the rest of the bitmap is left undrawn.
      for (int n = 0; n < 15; n++)
      {
        PictureBox pictureBox = new PictureBox();
        pictureBox.Size = new Size(104, 300);
        Bitmap bitmap = new Bitmap(104, 300);
        Graphics g = Graphics.FromImage(bitmap);
        g.DrawImage(DPResource.Pedestal, 0, 115, 104, 68);
        g.Flush();
        g.Dispose();
        pictureBox.Image = bitmap;

        this.topFLP.Controls.Add(pictureBox);
      }

      // Only children that are DPChannelGroupTreeNode and carry a JToken Tag produce rows; any
      // other child is skipped without notice.
      DPDeviceTreeNode deviceTreeNode = this.Tag as DPDeviceTreeNode;
      if (deviceTreeNode != null)
      {
        if (deviceTreeNode.Nodes != null && deviceTreeNode.Nodes.Count > 0)
        {
          foreach (TreeNode treeNode in deviceTreeNode.Nodes)
          {
            DPChannelGroupTreeNode channelGroupTreeNode = treeNode as DPChannelGroupTreeNode;
            if (channelGroupTreeNode != null)
            {
              Newtonsoft.Json.Linq.JToken itemToken = channelGroupTreeNode.Tag as Newtonsoft.Json.Linq.JToken;
              if (itemToken != null)
              {
                // Cells go in at indices 0 to 4 in the same order as the grid columns (Name,
                // ModuleType, Position, ChannelCount, Description), so reordering the columns in
                // InitializeComponent means changing these indices too.
                DataGridViewRow row = new DataGridViewRow();

                DataGridViewTextBoxCell colCell1 = new DataGridViewTextBoxCell();
                colCell1.Value = itemToken.Value<String>("Name");
                row.Cells.Insert(0, colCell1);

                DataGridViewTextBoxCell colCell2 = new DataGridViewTextBoxCell();
                colCell2.Value = itemToken.Value<String>("ModuleTypeName");
                row.Cells.Insert(1, colCell2);

                DataGridViewTextBoxCell colCell3 = new DataGridViewTextBoxCell();
                colCell3.Value = itemToken.Value<String>("Position");
                row.Cells.Insert(2, colCell3);

                // The channel count is the sum of the four per-kind counts, so DO 8 + DI 8 + AO 4
                // + AI 4 shows 24 in the count column.
                int channelCount = (itemToken.Value<Int32>("DOCount") + itemToken.Value<Int32>("DICount") +
                  itemToken.Value<Int32>("AOCount") + itemToken.Value<Int32>("AICount"));

                DataGridViewTextBoxCell colCell4 = new DataGridViewTextBoxCell();
                colCell4.Value = channelCount.ToString();
                row.Cells.Insert(3, colCell4);

                DataGridViewTextBoxCell colCell5 = new DataGridViewTextBoxCell();
                colCell5.Value = itemToken.Value<String>("Description");
                row.Cells.Insert(4, colCell5);

                this.dataGridView.Rows.Add(row);
              }
            }
          }
        }
      }
    }

    // Holds no resources of its own, so there is nothing to release.
    public void CloseUI()
    {
    }
  }

  partial class DPChannelGroupPageControl
  {
    #region Component Designer generated code

    /// <summary> 
    /// 设计器支持所需的方法 - 不要使用代码编辑器修改
    /// 此方法的内容。
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DPChannelGroupPageControl));
      this.topFLP = new System.Windows.Forms.FlowLayoutPanel();
      this.dataGridView = new System.Windows.Forms.DataGridView();
      this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.ModuleTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.PositionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.ChannelCountColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.DescriptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
      this.SuspendLayout();
      // 
      // topFLP
      // 
      resources.ApplyResources(this.topFLP, "topFLP");
      this.topFLP.Name = "topFLP";
      // 
      // dataGridView
      // 
      this.dataGridView.AllowUserToAddRows = false;
      this.dataGridView.AllowUserToDeleteRows = false;
      this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NameColumn,
            this.ModuleTypeColumn,
            this.PositionColumn,
            this.ChannelCountColumn,
            this.DescriptionColumn});
      resources.ApplyResources(this.dataGridView, "dataGridView");
      this.dataGridView.Name = "dataGridView";
      this.dataGridView.RowTemplate.Height = 23;
      this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      // 
      // NameColumn
      // 
      this.NameColumn.Frozen = true;
      resources.ApplyResources(this.NameColumn, "NameColumn");
      this.NameColumn.Name = "NameColumn";
      this.NameColumn.ReadOnly = true;
      this.NameColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // ModuleTypeColumn
      // 
      resources.ApplyResources(this.ModuleTypeColumn, "ModuleTypeColumn");
      this.ModuleTypeColumn.Name = "ModuleTypeColumn";
      this.ModuleTypeColumn.ReadOnly = true;
      this.ModuleTypeColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // PositionColumn
      // 
      resources.ApplyResources(this.PositionColumn, "PositionColumn");
      this.PositionColumn.Name = "PositionColumn";
      this.PositionColumn.ReadOnly = true;
      this.PositionColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // ChannelCountColumn
      // 
      resources.ApplyResources(this.ChannelCountColumn, "ChannelCountColumn");
      this.ChannelCountColumn.Name = "ChannelCountColumn";
      this.ChannelCountColumn.ReadOnly = true;
      this.ChannelCountColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // DescriptionColumn
      // 
      this.DescriptionColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      resources.ApplyResources(this.DescriptionColumn, "DescriptionColumn");
      this.DescriptionColumn.Name = "DescriptionColumn";
      this.DescriptionColumn.ReadOnly = true;
      this.DescriptionColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // DPChannelGroupPageControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.dataGridView);
      this.Controls.Add(this.topFLP);
      this.Name = "DPChannelGroupPageControl";
      ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private FlowLayoutPanel topFLP;
    private DataGridView dataGridView;
    private DataGridViewTextBoxColumn NameColumn;
    private DataGridViewTextBoxColumn ModuleTypeColumn;
    private DataGridViewTextBoxColumn PositionColumn;
    private DataGridViewTextBoxColumn ChannelCountColumn;
    private DataGridViewTextBoxColumn DescriptionColumn;
  }
}
