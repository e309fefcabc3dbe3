/*
 * Edits Ethernet port addresses in a two-column grid: a read-only name and an editable IP address.
 * RenderUI replaces the single placeholder row with one row per node of the JArray in Tag, keeping
 * each node in its row's Tag. CheckETHList validates the addresses, writes them into those nodes
 * and returns the nodes in a new array. Every node gets a visible row. LanguageHelper and GUIStack
 * must be set for CheckETHList and are cleared by CloseUI.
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

namespace PelmeDor.P700.GUI.CM720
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

		public ETHProtocolConfigPanel()
		{
			InitializeComponent();

			// 增加CM720的一个网口的IP地址
			DataGridViewRow row = new DataGridViewRow();
			// This row has no Tag and is dropped by the first RenderUI call.
			DataGridViewTextBoxCell cellName = new DataGridViewTextBoxCell();
			cellName.Value = "ETH(0)";
			row.Cells.Insert(0, cellName);
			DataGridViewIPAddressBoxCell cellIPAddress = new DataGridViewIPAddressBoxCell();
			cellIPAddress.Value = "192.168.0.0";
			row.Cells.Insert(1, cellIPAddress);
			dataGridView.Rows.Add(row);

		}

		public void RenderUI()
		{
			// Clearing first means repeated calls don't duplicate rows. A Tag that is not a
			// non-empty JArray leaves the grid empty.
			dataGridView.Rows.Clear();

			JArray list = this.Tag as JArray;
			if (list != null)
			{
				if (list.Count > 0)
				{
					foreach (var ethNode in list)
					{
						DataGridViewRow row = new DataGridViewRow();
						// This is the same node object as in this.Tag, so CheckETHList's edits
						// land in the caller's array.
						row.Tag = ethNode;

						DataGridViewTextBoxCell cellName = new DataGridViewTextBoxCell();
						cellName.Value = ethNode.Value<string>("Name");
						row.Cells.Insert(0, cellName);

						DataGridViewIPAddressBoxCell cellIPAddress = new DataGridViewIPAddressBoxCell();
						cellIPAddress.Value = ethNode.Value<string>("IPAddress");
						row.Cells.Insert(1, cellIPAddress);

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
		/// With no rows it returns true and param stays null. The first address that fails
		/// Util.CheckIPAddress stops the loop and is formatted into the translated message as {0}.
		/// That message is shown in a modal box owned by GUIStack.Peek(), and the method returns
		/// false with param null.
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
						// Null or empty addresses are not validated and are written back as they
						// are.
						if (!string.IsNullOrEmpty(ipAddress))
						{
							if (!Util.CheckIPAddress(ipAddress))
							{
								error = string.Format(fmtIPaddress, ipAddress);
								break;
							}
						}

						ethNode["IPAddress"] = ipAddress;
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
		/// Paints the row number, RowIndex + 1, centred in the row header's width.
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

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ETHProtocolConfigPanel));
			this.dataGridView = new System.Windows.Forms.OneClickDataGridView();
			this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.IPAddressColumn = new System.Windows.Forms.DataGridViewIPAddressBoxColumn();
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
			this.IPAddressColumn});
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
