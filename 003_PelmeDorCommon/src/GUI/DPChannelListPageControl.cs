/*
 * Shows the channels of one channel group in a read-only grid below a row of 15 placeholder
 * pedestal images. RenderUI takes the group's JToken from Tag and sends its Id to
 * /DP/GetChannelList through ServerClient. It turns each returned channel object into a row,
 * translating the IO direction and the OPC flag through LanguageHelper. ServerClient and
 * LanguageHelper are public fields marked with AppResource, and both must be set before RenderUI
 * runs. CloseUI drops both references, so RenderUI cannot work after it.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using NLog;

using TorvoLin;

namespace PelmeDor.Common.GUI
{
  [AppUI(Name = "DPChannelListPageControl", Type = typeof(DPChannelListPageControl))]
  public partial class DPChannelListPageControl : UserControl, IAppUI
  {
    private static Logger log = LogManager.GetCurrentClassLogger();
    private IContainer components = null;

    public DPChannelListPageControl()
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

    /// <summary>
    /// Translations are looked up once here and reused for every row.
    /// </summary>
    public void RenderUI()
    {
      String readOnly = LanguageHelper.Translate("${DP.GUI.ReadOnly}");
      String writeOnly = LanguageHelper.Translate("${DP.GUI.WriteOnly}");

      String yes = LanguageHelper.Translate("${DP.GUI.Yes}");
      String no = LanguageHelper.Translate("${DP.GUI.No}");

      // Copies the children to an array and clears the collection before disposing anything,
      // because disposing a control removes it from its parent's collection and would change that
      // collection while it is being walked. Every old child is disposed, whether or not it is a
      // PictureBox, and a PictureBox's image is released after its box.
      Control[] oldControls = new Control[this.topFLP.Controls.Count];
      this.topFLP.Controls.CopyTo(oldControls, 0);
      this.topFLP.Controls.Clear();
      foreach (Control oldControl in oldControls)
      {
        PictureBox oldPicBox = oldControl as PictureBox;
        Image oldImage = oldPicBox != null ? oldPicBox.Image : null;
        oldControl.Dispose();
        if (oldImage != null)
        {
          oldImage.Dispose();
        }
      }
      this.dataGridView.Rows.Clear();

      // Builds the same placeholder each time: a 104x300 bitmap with the pedestal drawn in the
      // band from y=115 to y=183.
      for (int n = 0; n < 15; n++)
      {
        PictureBox picBox = new PictureBox();
        picBox.Size = new Size(104, 300);
        Bitmap bitmap = new Bitmap(104, 300);
        Graphics g = Graphics.FromImage(bitmap);
        g.DrawImage(DPResource.Pedestal, 0, 115, 104, 68);
        g.Flush();
        g.Dispose();
        picBox.Image = bitmap;

        this.topFLP.Controls.Add(picBox);
      }

      // If Tag is not a JToken, no request is sent and the grid stays empty.
      Newtonsoft.Json.Linq.JToken itemToken = this.Tag as Newtonsoft.Json.Linq.JToken;
      if (itemToken != null)
      {
        String channelGroupId = itemToken.Value<String>("Id");

        Newtonsoft.Json.Linq.JArray channelJArray = null;

        log.Debug("调用数据库模块获取DP通道列表");
        // The grid is filled only after Request() returns, from whatever channelJArray holds at
        // that moment. Rows appear only if the Success callback has already stored a JArray by
        // then. An error, a result that is not an array, or an empty array leaves the grid empty,
        // and a failure is only logged.
        this.ServerClient.CreateRequest("/DP/GetChannelList", channelGroupId)
          .Success((channelListObject) =>
          {
            log.Debug($"数据库模块成功获取DP通道列表");
            channelJArray = channelListObject as Newtonsoft.Json.Linq.JArray;
          })
          .Error((ex) =>
          {
            log.Error(ex, $"数据库模块未能成功获取DP通道列表");
          })
          .Request();

        if (channelJArray != null && channelJArray.Count > 0)
        {
          foreach (Newtonsoft.Json.Linq.JToken ctoken in channelJArray)
          {
            // Cell indices 0 to 4 follow the column order Name, DataType, IOType, OPC, Description
            // set in InitializeComponent.
            DataGridViewRow row = new DataGridViewRow();

            DataGridViewTextBoxCell colCell1 = new DataGridViewTextBoxCell();
            colCell1.Value = ctoken.Value<String>("Name");
            row.Cells.Insert(0, colCell1);

            DataGridViewTextBoxCell colCell2 = new DataGridViewTextBoxCell();
            colCell2.Value = ctoken.Value<String>("DataType");
            row.Cells.Insert(1, colCell2);

            DataGridViewTextBoxCell colCell3 = new DataGridViewTextBoxCell();
            // The two known directions become the translated read-only and write-only labels. Any
            // other IOType string, including null, is shown exactly as it came.
            String ioType = ctoken.Value<String>("IOType");
            if (ioType == DPChannelIOTypeEnum.InputTypeStr)
            {
              colCell3.Value = readOnly;
            }
            else if (ioType == DPChannelIOTypeEnum.OutputTypeStr)
            {
              colCell3.Value = writeOnly;
            }
            else
            {
              colCell3.Value = ioType;
            }
            row.Cells.Insert(2, colCell3);

            DataGridViewTextBoxCell colCell4 = new DataGridViewTextBoxCell();
            // OPC is shown as translated yes/no text because every column in this grid is a text
            // box column.
            Boolean opc = ctoken.Value<Boolean>("OPC");
            if (opc)
            {
              colCell4.Value = yes;
            }
            else
            {
              colCell4.Value = no;
            }
            row.Cells.Insert(3, colCell4);

            DataGridViewTextBoxCell colCell5 = new DataGridViewTextBoxCell();
            colCell5.Value = ctoken.Value<String>("Description");
            row.Cells.Insert(4, colCell5);

            this.dataGridView.Rows.Add(row);
          }
        }
      }
    }

    /// <summary>
    /// After this, RenderUI would throw a NullReferenceException on its first
    /// LanguageHelper.Translate call.
    /// </summary>
    public void CloseUI()
    {
      this.ServerClient = null;
      this.LanguageHelper = null;
    }

    /// <summary>
    /// Both fields start as null and are never assigned inside this class except when CloseUI
    /// clears them.
    /// </summary>
    [AppResource]
    public IEventServerClient ServerClient = null;
    [AppResource("LanguageHelper")]
    public ILanguageHelper LanguageHelper = null;
  }

  partial class DPChannelListPageControl
  {
    #region Component Designer generated code

    /// <summary> 
    /// 设计器支持所需的方法 - 不要使用代码编辑器修改
    /// 此方法的内容。
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DPChannelListPageControl));
      this.topFLP = new System.Windows.Forms.FlowLayoutPanel();
      this.dataGridView = new System.Windows.Forms.DataGridView();
      this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.DataTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.IOTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.OPCColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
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
            this.DataTypeColumn,
            this.IOTypeColumn,
            this.OPCColumn,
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
      // DataTypeColumn
      // 
      resources.ApplyResources(this.DataTypeColumn, "DataTypeColumn");
      this.DataTypeColumn.Name = "DataTypeColumn";
      this.DataTypeColumn.ReadOnly = true;
      // 
      // IOTypeColumn
      // 
      resources.ApplyResources(this.IOTypeColumn, "IOTypeColumn");
      this.IOTypeColumn.Name = "IOTypeColumn";
      this.IOTypeColumn.ReadOnly = true;
      // 
      // OPCColumn
      // 
      resources.ApplyResources(this.OPCColumn, "OPCColumn");
      this.OPCColumn.Name = "OPCColumn";
      this.OPCColumn.ReadOnly = true;
      // 
      // DescriptionColumn
      // 
      this.DescriptionColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      resources.ApplyResources(this.DescriptionColumn, "DescriptionColumn");
      this.DescriptionColumn.Name = "DescriptionColumn";
      this.DescriptionColumn.ReadOnly = true;
      // 
      // DPChannelListPageControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.dataGridView);
      this.Controls.Add(this.topFLP);
      this.Name = "DPChannelListPageControl";
      ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private FlowLayoutPanel topFLP;
    private DataGridView dataGridView;
    private DataGridViewTextBoxColumn NameColumn;
    private DataGridViewTextBoxColumn DataTypeColumn;
    private DataGridViewTextBoxColumn IOTypeColumn;
    private DataGridViewTextBoxColumn OPCColumn;
    private DataGridViewTextBoxColumn DescriptionColumn;
  }
}
