/*
 * Shows Ethernet ports in a grid, with a read-only name and an editable IP address on each row,
 * and writes edited addresses back into JSON nodes. The caller puts a JArray in Tag and calls
 * RenderUI, which rebuilds the rows and stores each node in its row's Tag. CheckETHList then
 * validates the addresses, updates those same nodes and returns them. LanguageHelper and GUIStack
 * must be set when CheckETHList runs; CloseUI clears them.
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

namespace PelmeDor.P700.GUI.CM710
{
	public class ETHProtocolConfigPanel : UserControl, IAppUI, IAppUIRender, IAppUICloser
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// When false, RenderUI hides rows with OrderNumber 2 or more, so nodes numbered 0 to 3
		/// show only the first two. Hidden rows are still checked and returned by CheckETHList.
		/// </summary>
		public bool Redundancy = false;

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

			// 预加载4个网口的通常的IP地址
			for (int i = 0; i < 4; i++)
			{
				// Placeholder rows with no Tag; the first RenderUI call clears them.
				DataGridViewRow row = new DataGridViewRow();
				DataGridViewTextBoxCell cellName = new DataGridViewTextBoxCell();
				cellName.Value = "ETH(" + i.ToString() + ")";
				row.Cells.Insert(0, cellName);
				DataGridViewIPAddressBoxCell cellIPAddress = new DataGridViewIPAddressBoxCell();
				cellIPAddress.Value = "192.168.0." + i.ToString();
				row.Cells.Insert(1, cellIPAddress);
				dataGridView.Rows.Add(row);
			}
		}

		public void RenderUI()
		{
			dataGridView.Rows.Clear();

			JArray list = this.Tag as JArray;
			if (list != null)
			{
				if (list.Count > 0)
				{
					foreach (var ethNode in list)
					{
						DataGridViewRow row = new DataGridViewRow();
						// Keeping the node itself lets CheckETHList write edits into the objects
						// held in this.Tag.
						row.Tag = ethNode;

						DataGridViewTextBoxCell cellName = new DataGridViewTextBoxCell();
						cellName.Value = ethNode.Value<string>("Name");
						row.Cells.Insert(0, cellName);

						DataGridViewIPAddressBoxCell cellIPAddress = new DataGridViewIPAddressBoxCell();
						cellIPAddress.Value = ethNode.Value<string>("IPAddress");
						row.Cells.Insert(1, cellIPAddress);

						if (!Redundancy)
						{
							int orderNumber = ethNode.Value<int>("OrderNumber");
							if (orderNumber >= 2)
							{
								row.Visible = false;
							}
						}
						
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
		/// Returns true with param null when there are no rows. On the first invalid address it
		/// stops, shows an error owned by the top of GUIStack and returns false with param null.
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
						// Empty addresses skip validation and are written back unchanged.
						if (!string.IsNullOrEmpty(ipAddress))
						{
							if (!Util.CheckIPAddress(ipAddress))
							{
								error = string.Format(fmtIPaddress, ipAddress);
								// Nodes of earlier rows already hold their new IPAddress at this
								// point.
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
		/// Draws the 1-based row number, e.g. "1" for RowIndex 0, centred in the row header.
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
			this.Name = "ETHPorotolConfigPanel";
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
