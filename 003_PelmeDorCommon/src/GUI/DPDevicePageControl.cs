/*
 * Shows a row of 15 placeholder pedestal images above a read-only grid of the devices that sit
 * under a tree node. RenderUI disposes the old images, clears the grid and redraws the
 * placeholders. It then makes one row for each child DPDeviceTreeNode whose Tag is a JToken,
 * taking the name, device type, position, module count and description from that token. Tag must
 * be set to a TreeNode before RenderUI is called, or only the placeholders appear; CloseUI does
 * nothing.
 */
using Mimevan.Tools.UI.Local;

using Newtonsoft.Json;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{
  [AppUI(Name = "DPDevicePageControl", Type = typeof(DPDevicePageControl))]
  public partial class DPDevicePageControl : UserControl, IAppUI
  {
    private IContainer components = null;

    public DPDevicePageControl()
    {
      InitializeComponent();
    }

    protected override void Dispose(Boolean disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    public void RenderUI()
    {
      // Loops backwards because disposing a box removes it from topFLP.Controls. Image is set to
      // null first so that the box no longer points at the bitmap that is disposed right after it.
      for (int i = this.topFLP.Controls.Count - 1; i >= 0; i--)
      {
        PictureBox oldBox = this.topFLP.Controls[i] as PictureBox;
        if (oldBox != null)
        {
          Image oldImage = oldBox.Image;
          oldBox.Image = null;
          oldBox.Dispose();
          if (oldImage != null)
          {
            oldImage.Dispose();
          }
        }
      }
      // Removes any children that are not PictureBoxes, which the loop above leaves attached.
      this.topFLP.Controls.Clear();
      this.dataGridView.Rows.Clear();

      // Each placeholder is a 104x300 bitmap with the pedestal scaled into the band from y=115 to
      // y=183.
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

      // Any TreeNode works as the parent. Children of other node types, or children without a
      // JToken Tag, are skipped.
      TreeNode treeNode = this.Tag as TreeNode;
      if (treeNode != null)
      {
        if (treeNode.Nodes != null && treeNode.Nodes.Count > 0)
        {
          foreach (TreeNode node in treeNode.Nodes)
          {
            DPDeviceTreeNode deviceTreeNode = node as DPDeviceTreeNode;
            if (deviceTreeNode != null)
            {
              Newtonsoft.Json.Linq.JToken itemToken = deviceTreeNode.Tag as Newtonsoft.Json.Linq.JToken;
              if (itemToken != null)
              {
                // Cell indices 0 to 4 must match the column order Name, DeviceType, Position,
                // ModuleCount, Description.
                DataGridViewRow row = new DataGridViewRow();

                DataGridViewTextBoxCell colCell1 = new DataGridViewTextBoxCell();
                colCell1.Value = itemToken.Value<String>("Name");
                row.Cells.Insert(0, colCell1);

                DataGridViewTextBoxCell colCell2 = new DataGridViewTextBoxCell();
                colCell2.Value = itemToken.Value<String>("DeviceType");
                row.Cells.Insert(1, colCell2);

                DataGridViewTextBoxCell colCell3 = new DataGridViewTextBoxCell();
                colCell3.Value = itemToken.Value<String>("Position");
                row.Cells.Insert(2, colCell3);

                // ModuleCount is read from the token as a stored number; it is not counted from
                // the tree's child nodes.
                int moduleCount = itemToken.Value<Int32>("ModuleCount");

                DataGridViewTextBoxCell colCell4 = new DataGridViewTextBoxCell();
                colCell4.Value = moduleCount.ToString();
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

    public void CloseUI()
    {
    }
  }

  partial class DPDevicePageControl
  {
    #region Component Designer generated code

    /// <summary> 
    /// 设计器支持所需的方法 - 不要使用代码编辑器修改
    /// 此方法的内容。
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DPDevicePageControl));
      this.topFLP = new System.Windows.Forms.FlowLayoutPanel();
      this.dataGridView = new System.Windows.Forms.DataGridView();
      this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.DeviceTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.PositionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.ModuleCountColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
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
            this.DeviceTypeColumn,
            this.PositionColumn,
            this.ModuleCountColumn,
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
      // DeviceTypeColumn
      // 
      resources.ApplyResources(this.DeviceTypeColumn, "DeviceTypeColumn");
      this.DeviceTypeColumn.Name = "DeviceTypeColumn";
      this.DeviceTypeColumn.ReadOnly = true;
      this.DeviceTypeColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // PositionColumn
      // 
      resources.ApplyResources(this.PositionColumn, "PositionColumn");
      this.PositionColumn.Name = "PositionColumn";
      this.PositionColumn.ReadOnly = true;
      this.PositionColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // ModuleCountColumn
      // 
      resources.ApplyResources(this.ModuleCountColumn, "ModuleCountColumn");
      this.ModuleCountColumn.Name = "ModuleCountColumn";
      this.ModuleCountColumn.ReadOnly = true;
      this.ModuleCountColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // DescriptionColumn
      // 
      this.DescriptionColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      resources.ApplyResources(this.DescriptionColumn, "DescriptionColumn");
      this.DescriptionColumn.Name = "DescriptionColumn";
      this.DescriptionColumn.ReadOnly = true;
      this.DescriptionColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // DPDevicePageControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.dataGridView);
      this.Controls.Add(this.topFLP);
      this.Name = "DPDevicePageControl";
      ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private FlowLayoutPanel topFLP;
    private DataGridView dataGridView;
    private DataGridViewTextBoxColumn NameColumn;
    private DataGridViewTextBoxColumn DeviceTypeColumn;
    private DataGridViewTextBoxColumn PositionColumn;
    private DataGridViewTextBoxColumn ModuleCountColumn;
    private DataGridViewTextBoxColumn DescriptionColumn;
  }
}
