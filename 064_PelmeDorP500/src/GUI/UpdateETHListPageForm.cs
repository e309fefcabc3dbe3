/*
 * Shows the LAN ports under the port held in the form's Tag in an editable grid, and saves the
 * edited IP addresses, radio selections and descriptions through the event server. Load calls
 * RenderUI, which requests the port list and builds one row per port, keeping each port JToken in
 * that row's Tag. The OK handler calls CheckPortList, which validates the grid, writes the cell
 * values into those same tokens and returns them as an array for the update request. FormClosing
 * calls CloseUI, which drops the injected services.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.P500.GUI
{
	[AppUI(Name = nameof(UpdateETHListPageForm), Type = typeof(UpdateETHListPageForm))]
	public partial class UpdateETHListPageForm : Form, IAppUI
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		[AppResource]
		public IEventServerClient ServerClient;

		[AppResource(nameof(LanguageHelper))]
		public ILanguageHelper LanguageHelper;

		/// <summary>
		/// Re-entry guard for okBtn_Click. It is set while a save is being prepared and sent and
		/// cleared once Request() returns, so a click arriving in that window does nothing.
		/// </summary>
		private bool ShieldEvent = false;

		public UpdateETHListPageForm()
		{
			InitializeComponent();
		}

		public void RenderUI()
		{
			dataGridView.SuspendLayout();
			// Clearing first keeps repeated calls from appending duplicate rows; with no Tag token
			// or an empty reply the grid stays empty.
			dataGridView.Rows.Clear();
			JToken data = this.Tag as JToken;
			if (data != null)
			{
				string portId = data.Value<string>("Id");
				log.Debug("调用数据库模块获取网络端口列表");
				JArray portJArray = null;
				JToken param = new JObject
				{
					["ParentId"]     = portId,
					["PortTypeName"] = "LAN"
				};
				ServerClient.CreateRequest("/ETH/GetPortListByTypeName",param)
						    .Success((portListObject) =>
						    {
							    log.Debug("数据库模块成功获取网络端口列表");
							    portJArray = portListObject as JArray;
						    }).Error((ex) =>
						    {
							    log.Error(ex, "数据库模块未能成功获取网络端口列表");
						    }).Request();

				// portJArray is only filled inside the Success callback, so rows appear only if
				// that callback has run by the time Request() returns; on Error it stays null and
				// no rows are added.
				if (portJArray != null && portJArray.Count > 0)
				{
					foreach (JToken port in portJArray)
					{
						string name = port.Value<string>("Name");
						string portType = port.Value<string>("PortTypeName");
						string IPAddress = port.Value<string>("IPAddress");
						bool IsChecked = port.Value<bool>("IsChecked");
						string Description = port.Value<string>("Description");

						// Keeping the source token lets CheckPortList update and resend the same
						// object, including fields the grid does not show.
						DataGridViewRow row = new DataGridViewRow
						{
							Tag = port,
						};
						DataGridViewTextBoxCell cell0 = new DataGridViewTextBoxCell
						{
							Value = name
						};
						// Cells go in at indices 0 to 4 in the designer's column order, and
						// CheckPortList reads the IP, radio and description cells back by indices
						// 2, 3 and 4, so both must change together.
						row.Cells.Insert(0, cell0);

						DataGridViewTextBoxCell cell1 = new DataGridViewTextBoxCell
						{
							Value = portType
						};
						row.Cells.Insert(1, cell1);

						DataGridViewIPAddressBoxCell cell2 = new DataGridViewIPAddressBoxCell
						{
							Value = IPAddress
						};
						row.Cells.Insert(2, cell2);

						DataGridViewRadioButtonCell cell3 = new DataGridViewRadioButtonCell
						{
							Checked = IsChecked,
						};
						row.Cells.Insert(3, cell3);

						DataGridViewTextBoxCell cell4 = new DataGridViewTextBoxCell
						{
							Value = Description
						};
						row.Cells.Insert(4, cell4);

						dataGridView.Rows.Add(row);
					}
				}
			}
			dataGridView.ResumeLayout(true);
		}

		public void CloseUI()
		{
			ServerClient = null;
			LanguageHelper = null;
		}

		#region 私有方法
		/// <summary>
		/// Returns the edited port tokens, or null when no row carries a token or an IP fails
		/// validation. Each token is updated in place, row by row: with three rows where the second
		/// IP is invalid, the loop breaks at row two after row one's token already holds its new
		/// values, an error box names the bad address, and null is returned.
		/// </summary>
		private JArray CheckPortList()
		{
			log.Debug("检查用户的输入是否正确...");
			string IPAddressErrorFormat = LanguageHelper.Translate(@"${P500.CPU.GUI.ETH.IPAddressError}");
			string ErrorMessageType = LanguageHelper.Translate(@"${P500.CPU.MessageType.Error}");

			string err = null;
			JArray portJArray = null;

			int rowCnt = dataGridView.Rows.Count;
			if (rowCnt > 0)
			{
				portJArray = new JArray();
				foreach (DataGridViewRow row in dataGridView.Rows)
				{
					if (!row.IsNewRow)
					{
						JToken port = row.Tag as JToken;
						if (port != null)
						{
							string IPAddress = null;
							bool IsChecked = false;
							string Description = null;

							DataGridViewIPAddressBoxCell cell2 = row.Cells[2] as DataGridViewIPAddressBoxCell;
							if (cell2 != null)
							{
								IPAddress = cell2.Value as string;
							}

							// An empty IP skips validation and is written as is, so clearing the
							// cell is accepted.
							if (!string.IsNullOrEmpty(IPAddress))
							{
								if (!PelmeDor.Common.Util.CheckIPAddress(IPAddress))
								{
									err = string.Format(IPAddressErrorFormat,IPAddress);
									break;
								}
							}

							DataGridViewRadioButtonCell cell3 = row.Cells[3] as DataGridViewRadioButtonCell;
							if (cell3 != null)
							{
								IsChecked = cell3.Checked;
							}

							DataGridViewTextBoxCell cell4 = row.Cells[4] as DataGridViewTextBoxCell;
							if (cell4 != null)
							{
								Description = cell4.Value as string;
							}

							port["IPAddress"]   = IPAddress;
							port["IsChecked"]   = IsChecked;
							port["Description"] = Description;

							portJArray.Add(port);
						}
					}
				}
			}
			log.Debug("检查完成");

			// An error takes precedence over collected rows; otherwise an empty array also yields
			// null, which okBtn_Click treats as nothing to send.
			if (string.IsNullOrEmpty(err))
			{
				if (portJArray != null && portJArray.Count > 0)
				{
					return portJArray;
				}
			}
			else
			{
				//弹出提示信息提醒用户
				MessageBox.Show(this, err, ErrorMessageType, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return null;
		}
		#endregion

		#region 界面事件

		private void UpdateETHListPageForm_Load(object sender, EventArgs e)
		{
			RenderUI();
		}

		private void UpdateETHListPageForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			CloseUI();
		}

		private void cancelBtn_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void okBtn_Click(object sender, EventArgs e)
		{
			log.Debug("修改网络端口列表的按钮点击事件...");
			if (!ShieldEvent)
			{
				ShieldEvent = true;
				JToken data = this.Tag as JToken;
				if (data != null)
				{
					// Null means either a validation error already shown or no rows; in both cases
					// no request is sent.
					JArray portJArray = CheckPortList();
					if (portJArray != null && portJArray.Count > 0)
					{
						log.Debug("调用业务模块修改网络端口列表");
						ServerClient.CreateRequest("/Business/ETH/UpdatePortList", portJArray)
						.Success((_) =>
						{
							log.Debug("业务模块成功修改网络端口列表");
							this.Close();
						}).Error((ex) =>
						{
							log.Error(ex, "业务模块未能成功修改网络端口列表");
							MessageBox.Show(this, ex.Message, LanguageHelper.Translate(@"${P500.CPU.MessageType.Error}"), MessageBoxButtons.OK, MessageBoxIcon.Error);
						}).Request();
						// Only the Success handler closes the form, so a failed save keeps the edits
						// on screen.
					}
				}
				ShieldEvent = false;
			}
			log.Debug("事件完成");
		}

		private void dataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
		{
			DataGridView dataGridView = sender as DataGridView;
			string text = (e.RowIndex + 1).ToString();
			StringFormat stringFormat = new StringFormat()
			{
				Alignment     = StringAlignment.Center,
				LineAlignment = StringAlignment.Center
			};
			// The rectangle covers only the row header at the row's left edge, where the 1-based
			// row number (RowIndex 0 shows "1") is centred in the form's font.
			Rectangle rectangle = new Rectangle(e.RowBounds.Left,
			                                    e.RowBounds.Top,
			                                    dataGridView.RowHeadersWidth,
			                                    e.RowBounds.Height);
			e.Graphics.DrawString(text,
			                      Font,
			                      SystemBrushes.ControlText,
			                      rectangle,
			                      stringFormat);
		}
		#endregion
	}
}
