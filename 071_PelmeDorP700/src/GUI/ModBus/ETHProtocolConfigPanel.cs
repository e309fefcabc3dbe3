/*
 * Edits Ethernet ports in a three-column grid: a read-only name, an editable IP address and an
 * Enable check box. RenderUI replaces the four placeholder rows with one row per node of the
 * JArray in Tag, keeping each node in its row's Tag. CheckETHList validates the addresses and
 * writes the address and the Enable flag back into those nodes before returning them in a new
 * array. LanguageHelper and GUIStack are needed by CheckETHList and are cleared by CloseUI.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common;
using TorvoLin;

namespace PelmeDor.P700.GUI.ModBus
{
	public class ETHProtocolConfigPanel : UserControl, IAppUI, IAppUIRender, IAppUICloser
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		[AppResource("LanguageHelper")]
		public TorvoLin.ILanguageHelper LanguageHelper;

		[AppResource("GUIStack")]
		public IGUIStack GUIStack;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.OneClickDataGridView dataGridView;
		private System.Windows.Forms.DataGridViewTextBoxColumn NameColumn;
		private System.Windows.Forms.DataGridViewIPAddressBoxColumn IPAddressColumn;
		private System.Windows.Forms.DataGridViewCheckBoxColumn EnableColumn;

		public ETHProtocolConfigPanel()
		{
			InitializeComponent();

			// 预加载4个网口的通常的IP地址
			for (int i = 0; i < 4; i++)
			{
				// Placeholder rows ETH(0) to ETH(3), all enabled and with no Tag; the first
				// RenderUI call clears them.
				DataGridViewRow row = new DataGridViewRow();
				DataGridViewTextBoxCell cellName = new DataGridViewTextBoxCell();
				cellName.Value = "ETH(" + i.ToString() + ")";
				row.Cells.Insert(0, cellName);
				DataGridViewIPAddressBoxCell cellIPAddress = new DataGridViewIPAddressBoxCell();
				cellIPAddress.Value = "192.168.0." + i.ToString();
				row.Cells.Insert(1, cellIPAddress);
				DataGridViewCheckBoxCell cellEnable = new DataGridViewCheckBoxCell();
				cellEnable.Value = true;
				row.Cells.Insert(2, cellEnable);
				dataGridView.Rows.Add(row);
			}
		}

		public void RenderUI()
		{
			// Clearing first means repeated renders don't stack rows.
			dataGridView.Rows.Clear();

			JArray list = this.Tag as JArray;
			if (list != null)
			{
				if (list.Count > 0)
				{
					foreach (var ethNode in list)
					{
						DataGridViewRow row = new DataGridViewRow();
						// The row keeps the node itself, so later edits are written into the
						// objects in this.Tag.
						row.Tag = ethNode;

						DataGridViewTextBoxCell cellName = new DataGridViewTextBoxCell();
						cellName.Value = ethNode.Value<string>("Name");
						row.Cells.Insert(0, cellName);

						DataGridViewIPAddressBoxCell cellIPAddress = new DataGridViewIPAddressBoxCell();
						cellIPAddress.Value = ethNode.Value<string>("IPAddress");
						row.Cells.Insert(1, cellIPAddress);

						DataGridViewCheckBoxCell cellEnable = new DataGridViewCheckBoxCell();
						cellEnable.Value = ethNode.Value<bool>("Enable");
						row.Cells.Insert(2, cellEnable);

						dataGridView.Rows.Add(row);
					}
				}
			}
		}

		public void CloseUI()
		{
			LanguageHelper = null;
			GUIStack = null;
		}

		/// <summary>
		/// Returns true and a null param if the grid has no rows. On the first invalid address it
		/// stops and shows the translated message, with that address as {0}, in a box owned by
		/// GUIStack.Peek(). It then returns false with param null.
		/// </summary>
		public bool CheckETHList(out JArray param)
		{
			param = null;
			string error = null;
			string fmtIPaddress = LanguageHelper.Translate("${P700.GUI.ETH.IPAddressError}");
			string titleError = LanguageHelper.Translate("${P700.MessageType.Error}");
			
			if (dataGridView.Rows.Count > 0)
			{
				JArray list = new JArray();

				foreach (DataGridViewRow row in dataGridView.Rows)
				{
					JToken ethNode = row.Tag as JToken;

					DataGridViewIPAddressBoxCell cellIPaddress = row.Cells[1] as DataGridViewIPAddressBoxCell;
					if (cellIPaddress != null)
					{
						string ipAddress = cellIPaddress.Value as string;
						// Empty addresses are not validated and are written back unchanged.
						if (!string.IsNullOrEmpty(ipAddress))
						{
							if (!Util.CheckIPAddress(ipAddress))
							{
								error = string.Format(fmtIPaddress, ipAddress);
								// Breaking here skips the Enable write for this row, while the
								// nodes of earlier rows are already updated.
								break;
							}
						}

						ethNode["IPAddress"] = ipAddress;
					}

					// Column index 2 is the Enable column, in the order set up by
					// InitializeComponent.
					DataGridViewCheckBoxCell cellEnable = row.Cells[2] as DataGridViewCheckBoxCell;
					if (cellEnable != null)
					{
						bool enable = (bool)cellEnable.Value;
						ethNode["Enable"] = enable;
					}

					list.Add(ethNode);
				}

				if (string.IsNullOrEmpty(error))
					param = list;
			}

			if (string.IsNullOrEmpty(error))
				return true;

			MessageBox.Show(GUIStack.Peek(), error, titleError, MessageBoxButtons.OK, MessageBoxIcon.Error);

			return false;
		}


		/// <summary>
		/// Draws RowIndex + 1 centred in the row header, so the first row is labelled "1".
		/// </summary>
		private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
		{
			DataGridView dgv = sender as DataGridView;
			String sCh = (e.RowIndex + 1).ToString();
			StringFormat strFt = new StringFormat();
			strFt.Alignment = StringAlignment.Center;
			strFt.LineAlignment = StringAlignment.Center;
			Rectangle rectangle = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, dgv.RowHeadersWidth, e.RowBounds.Height);
			e.Graphics.DrawString(sCh, this.Font, SystemBrushes.ControlText, rectangle, strFt);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The name column is frozen and read-only, the address column fills the spare width, and
		/// users can't add, delete or resize rows or columns.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ETHProtocolConfigPanel));
			this.dataGridView = new System.Windows.Forms.OneClickDataGridView();
			this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.IPAddressColumn = new System.Windows.Forms.DataGridViewIPAddressBoxColumn();
			this.EnableColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGridView
			// 
			this.dataGridView.AllowUserToAddRows = false;
			this.dataGridView.AllowUserToDeleteRows = false;
			this.dataGridView.AllowUserToResizeColumns = false;
			this.dataGridView.AllowUserToResizeRows = false;
			this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.NameColumn,
			this.IPAddressColumn,
			this.EnableColumn});
			resources.ApplyResources(this.dataGridView, "dataGridView");
			this.dataGridView.Name = "dataGridView";
			this.dataGridView.RowTemplate.Height = 23;
			this.dataGridView.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dataGridView_RowPostPaint);
			// 
			// NameColumn
			// 
			this.NameColumn.Frozen = true;
			resources.ApplyResources(this.NameColumn, "NameColumn");
			this.NameColumn.Name = "NameColumn";
			this.NameColumn.ReadOnly = true;
			this.NameColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// IPAddressColumn
			// 
			this.IPAddressColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this.IPAddressColumn, "IPAddressColumn");
			this.IPAddressColumn.Name = "IPAddressColumn";
			// 
			// EnableColumn
			// 
			resources.ApplyResources(this.EnableColumn, "EnableColumn");
			this.EnableColumn.Name = "EnableColumn";
			// 
			// ETHProtocolConfigPanel
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.dataGridView);
			this.Name = "ETHProtocolConfigPanel";
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
