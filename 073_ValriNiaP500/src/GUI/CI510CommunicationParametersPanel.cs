/*
 * Edits the communication settings of one slave, held under the SLAVE key of the JToken set as
 * this control's Tag. RenderUI fills the combo boxes through a chain of configuration requests,
 * then shows the saved values and caches the COM0 and COM1 settings in fields.
 * comPortCBB_SelectedIndexChanged swaps the serial fields between those two cached sets. Check
 * validates the inputs and writes them back into the same SLAVE object: TCP settings every time,
 * serial settings under the COM0 or COM1 keys of the selected port. The ShieldEvent flag keeps the
 * selection handlers from running while code, not the user, changes the controls.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace ValriNia.P500.GUI
{
	[AppUI(Names = new string[] { "CI510CommunicationParametersPanel" }, Types = new Type[] { typeof(CI510CommunicationParametersPanel) })]
	public partial class CI510CommunicationParametersPanel : UserControl, IAppUI
	{
		static Logger log = LogManager.GetCurrentClassLogger();
		// Settings of both serial ports as read by RenderUI. They are not refreshed from user
		// edits, so choosing a port restores the values last rendered for it. Check uses them as
		// fallbacks when a serial combo box has no selection.
		private int com0Timeout = 0;
		private int com1Timeout = 0;

		private int com0DelayTime = 0;
		private int com1DelayTime = 0;

		private string com0Port = "";
		private string com1Port = "";

		private string com0Speed = "";
		private string com1Speed = "";

		private string com0DataBit = "";
		private string com1DataBit = "";

		private string com0Parity = "";
		private string com1Parity = "";

		private string com0StopBit = "";
		private string com1StopBit = "";

		// Hold "1" or "0". RenderUI shows COM0 only when com0Enable is exactly "1".
		private string com0Enable = "";
		private string com1Enable = "";

		public CI510CommunicationParametersPanel()
		{
			InitializeComponent();
		}

		// Check and RenderUI read the public resource fields below, and this class never assigns
		// them. CloseUI clears three of them.
		[Mimevan.Tools.App.Local.AppResource]
		public IEventServerClient ServerClient;

		[Mimevan.Tools.App.Local.AppResource("LanguageHelper")]
		public TorvoLin.ILanguageHelper LanguageHelper;

		[Mimevan.Tools.App.Local.AppResource]
		public Mimevan.Tools.App.Local.IAppSession AppSession;

		[Mimevan.Tools.App.Local.AppResource("GUIStack")]
		public TorvoLin.IGUIStack GUIStack;

		// Reentrancy guard shared by Check, RenderUI and both handlers. While it is true the
		// handlers do nothing, so code can set SelectedValue or SelectedItem without one handler
		// triggering another. If it is already set, Check returns false without checking anything.
		private bool ShieldEvent;

		/// <summary>
		/// 检查界面内容的输入是否正确
		/// </summary>
		/// <returns>true-检查通过;false-检查失败</returns>
		public bool Check()
		{
			bool result = false;
			if (!ShieldEvent)
			{
				ShieldEvent = true;

				log.Debug("检查用户的输入是否正确...");
				// Tag must hold a JToken before Check runs. The SLAVE child is written in place,
				// so the caller sees the changes through its own reference to that object.
				JToken tagJToken = this.Tag as JToken;
				JToken slaveJToken = tagJToken["SLAVE"];
				// With no SLAVE object nothing is validated or written, and Check returns false
				// without showing a message.
				if (null == slaveJToken)
				{
				}
				else
				{
					string messageBoxTitle = LanguageHelper.Translate("${P500.MessageType.Warning}");
					string nullPositionMessage = LanguageHelper.Translate("${P500.CommunicationParameters.PositionNULL}");
					string nullDelayTimeMessage = LanguageHelper.Translate("${P500.CommunicationParameters.DelayTimeNULL}");
					string nullTimeoutMessage = LanguageHelper.Translate("${P500.CommunicationParameters.TimeoutNULL}");
					string nullProtocolMessage = LanguageHelper.Translate("${P500.CommunicationParameters.ProtocolNULL}");
					string nullPortMessage = LanguageHelper.Translate("${P500.CommunicationParameters.PortNULL}");
					string nullDataIdMessage = LanguageHelper.Translate("${P500.CommunicationParameters.DataIdNULL}");
					string nullBaudRateMessage = LanguageHelper.Translate("${P500.CommunicationParameters.BaudRateNULL}");
					string nullDataBitMessage = LanguageHelper.Translate("${P500.CommunicationParameters.DataBitNULL}");
					string nullCheckBitMessage = LanguageHelper.Translate("${P500.CommunicationParameters.CheckBitNULL}");
					string nullStopBitMessage = LanguageHelper.Translate("${P500.CommunicationParameters.StopBitNULL}");

					// Position comes from a plain item list. Protocol and port come from bound
					// tables, so they are the Value and Id columns, not the displayed names.
					string position = positionCBB.SelectedItem as string;
					string protocol = protocolCBB.SelectedValue as string;
					string tcpTimeout = TB_TCPTimeout.Text.Trim();
					string tcpPort = TCPPortTB.Text.Trim();

                    
                    string comPort = comPortCBB.SelectedValue as string;
					string comTimeout = TB_COMTimeout.Text.Trim();
					string delayTime = delayTimeTB.Text.Trim();
					string baudRate = baudrateCBB.SelectedItem as string;
					string dataBit = databitCBB.SelectedItem as string;
					string checkBit = checkbitCBB.SelectedItem as string;
					string stopBit = stopbitCBB.SelectedItem as string;

					// 位置
					if (string.IsNullOrEmpty(position))
					{
						MessageBox.Show(GUIStack.Peek(), nullPositionMessage, messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					// 协议
					else if (string.IsNullOrEmpty(protocol))
					{
						MessageBox.Show(GUIStack.Peek(), nullProtocolMessage, messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					else
					{
						// Fields are tested in a fixed order and only the first empty one is
						// reported. The default values are never written, because every path that
						// keeps them ends in a message.
						int tcpTimeoutValue = 1000;

						// TCP超时时间
						if (string.IsNullOrEmpty(tcpTimeout))
						{
							MessageBox.Show(GUIStack.Peek(), nullTimeoutMessage, messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
						else
						{
							// int.Parse throws on text that is not an integer or is outside the
							// int range. The test above only rules out empty text.
							tcpTimeoutValue = int.Parse(tcpTimeout);

							// COM timeout and delay time are required under every protocol,
							// including TRUBUS_TCP, where their boxes are disabled but still hold
							// the rendered text.
							int comTimeoutValue = 1000;
							int delayTimeValue = 0;

							// COM超时时间
							if (string.IsNullOrEmpty(comTimeout))
							{
								MessageBox.Show(GUIStack.Peek(), nullTimeoutMessage, messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
							else
							{
								comTimeoutValue = int.Parse(comTimeout);

								// 延迟时间
								if (string.IsNullOrEmpty(delayTime))
								{
									MessageBox.Show(GUIStack.Peek(), nullDelayTimeMessage, messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
								}
								else
								{
									delayTimeValue = int.Parse(delayTime);

									// 端口
									if (string.IsNullOrEmpty(tcpPort))
									{
										MessageBox.Show(GUIStack.Peek(), nullPortMessage, messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
									}
									// 数据ID
									else if (string.IsNullOrEmpty(comPort))
									{
										// An empty port selection is reported with the DataId
										// message and blocks saving under every protocol, because
										// the port decides which COM keys are written.
										MessageBox.Show(GUIStack.Peek(), nullDataIdMessage, messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
									}
									// 波特率
									else if (protocol != "TRUBUS_TCP" && string.IsNullOrEmpty(baudRate))
									{
										// The four serial fields are required only when the
										// protocol is not TRUBUS_TCP. Under TRUBUS_TCP a missing
										// selection falls through to the cached values used below.
										MessageBox.Show(GUIStack.Peek(), nullBaudRateMessage, messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
									}
									// 数据位
									else if (protocol != "TRUBUS_TCP" && string.IsNullOrEmpty(dataBit))
									{
										MessageBox.Show(GUIStack.Peek(), nullDataBitMessage, messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
									}
									// 校验位
									else if (protocol != "TRUBUS_TCP" && string.IsNullOrEmpty(checkBit))
									{
										MessageBox.Show(GUIStack.Peek(), nullCheckBitMessage, messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
									}
									// 停止位
									else if (protocol != "TRUBUS_TCP" && string.IsNullOrEmpty(stopBit))
									{
										MessageBox.Show(GUIStack.Peek(), nullStopBitMessage, messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
									}
									else
									{
										// TCPPort is saved as the trimmed text, while both
										// timeouts and the delay are saved as ints.
										slaveJToken["Position"] = position;
										slaveJToken["Protocol"] = protocol;
										slaveJToken["TCPPort"] = tcpPort;
										slaveJToken["TCPTimeout"] = tcpTimeoutValue;
										
										// Only the Id "COM0" selects the COM0 keys; any other Id
										// writes the COM1 keys. The other port's settings keys are
										// left as they were, and the two enable flags mark which
										// port is active.
										if(comPort == "COM0")
										{
											slaveJToken["COM0Timeout"] = comTimeoutValue;
											slaveJToken["COM0DelayTime"] = delayTimeValue;											
											// The ?? fallback only matters under TRUBUS_TCP, since
											// other protocols already stopped on a null selection.
											// For example, with TRUBUS_TCP and nothing chosen in
											// baudrateCBB, COM0Speed is written back as the
											// com0Speed value from the last render.
											slaveJToken["COM0Speed"] = baudRate ?? com0Speed;
											slaveJToken["COM0DataBit"] = dataBit ?? com0DataBit;
											slaveJToken["COM0Parity"] = checkBit ?? com0Parity;
											slaveJToken["COM0StopBit"] = stopBit ?? com0StopBit;
											slaveJToken["COM0Enable"] = "1";
											slaveJToken["COM1Enable"] = "0";
										}
										else
										{
											slaveJToken["COM1Timeout"] = comTimeoutValue;
											slaveJToken["COM1DelayTime"] = delayTimeValue;
											slaveJToken["COM1Speed"] = baudRate ?? com1Speed;
											slaveJToken["COM1DataBit"] = dataBit ?? com1DataBit;
											slaveJToken["COM1Parity"] = checkBit ?? com1Parity;
											slaveJToken["COM1StopBit"] = stopBit ?? com1StopBit;
											slaveJToken["COM0Enable"] = "0";
											slaveJToken["COM1Enable"] = "1";
										}

										result = true;
									}
								}
							}
						}
					}
				}

				log.Debug("检查完成");

				// Reset on every path that gets here, including failed validation, so the next
				// Check or handler call can run.
				ShieldEvent = false;
			}

			return result;
		}

		public void RenderUI()
		{
			// Set without checking its previous value, so the handlers stay silent while
			// selections are assigned below. Because the protocol handler never runs here, this
			// method applies the protocol's enable states itself.
			ShieldEvent = true;

			// 渲染从站
			JToken tagJToken = this.Tag as JToken;
			// As in Check, Tag must be a JToken. Without a SLAVE object the controls are left
			// empty.
			JToken slaveJToken = tagJToken["SLAVE"];
			if (null == slaveJToken)
			{
			}
			else
			{
				// 调用配置模块获取MBS位置列表
				log.Debug("调用配置模块获取MBS位置列表");
				JArray positionJArray = null;
				// Each null test after Request() relies on the Success callback having run by the
				// time Request() returns. If it has not run, or the request fails, the array stays
				// null and every later step is skipped.
				ServerClient.CreateRequest("/Config/CI510/Modbus/GetPositionList", null)
				.Success((positionListObject) =>
				{
					log.Debug("配置模块成功获取MBS位置列表");
					positionJArray = positionListObject as JArray;
				})
				.Error((ex) =>
				{
					log.Error(ex, "配置模块未能成功获取MBS位置列表");
				})
				.Request();

				// The lists load as a chain. A missing or empty list stops it: no later list is
				// loaded, the saved values are not shown, and the enable states are not applied.
				if (null != positionJArray)
				{
					if (positionJArray.Count >= 1)
					{
						List<string> positionList = positionJArray.ToObject<List<string>>();
						if (null != positionList)
						{
							if (positionList.Count >= 1)
							{
								foreach (string positionItem in positionList)
								{
									positionCBB.Items.Add(positionItem);
								}
								// Cleared so nothing looks chosen until the saved position is
								// applied at the end of the chain.
								positionCBB.SelectedIndex = -1;
								
								// 调用配置模块获取MBS协议列表
								log.Debug("调用配置模块获取MBS协议列表");
								JArray protocolJArray = null;
								ServerClient.CreateRequest("/Config/CI510/Modbus/GetProtocolList", null)
								.Success((protocolListObject) =>
								{
									log.Debug("配置模块成功获取MBS协议列表");
									protocolJArray = protocolListObject as JArray;
								})
								.Error((ex) =>
								{
									log.Error(ex, "配置模块未能成功获取MBS协议列表");
								})
								.Request();

								if (null != protocolJArray)
								{
									if (protocolJArray.Count >= 1)
									{
										// Columns added without a type hold strings, so
										// OrderNumber is stored as text. Rows keep the order in
										// which the server returned them.
										DataTable protocolDataTable = new DataTable();
										protocolDataTable.Columns.Add("Name");
										protocolDataTable.Columns.Add("Value");
										protocolDataTable.Columns.Add("OrderNumber");

										foreach (JToken protocolJToken in protocolJArray)
										{
											string name = protocolJToken.Value<string>("Name");
											string value = protocolJToken.Value<string>("Value");
											int orderNumber = protocolJToken.Value<int>("OrderNumber");
                                            

                                            DataRow protocolDataRow = protocolDataTable.NewRow();
											protocolDataRow["Name"] = name;
											protocolDataRow["Value"] = value;
											protocolDataRow["OrderNumber"] = orderNumber;
											protocolDataTable.Rows.Add(protocolDataRow);
										}

										// With Value as ValueMember, SelectedValue is the Value
										// string that Check and the handlers compare with
										// TRUBUS_TCP and TRUBUS_RTU.
										protocolCBB.DisplayMember = "Name";
										protocolCBB.ValueMember = "Value";
										protocolCBB.DataSource = protocolDataTable;
										// Setting DataSource selects the first row; resetting to
										// -1 clears that. ShieldEvent keeps the change from
										// reaching protocolCBB_SelectedIndexChanged.
										protocolCBB.SelectedIndex = -1;

											// 调用配置模块获取MBS波特率列表
											log.Debug("调用配置模块获取MBS波特率列表");
											JArray baudRateJArray = null;
											ServerClient.CreateRequest("/Config/CI510/Modbus/GetBaudRateList", null)
											.Success((baudRateListObject) =>
											{
												log.Debug("配置模块成功获取MBS波特率列表");
												baudRateJArray = baudRateListObject as JArray;
											})
											.Error((ex) =>
											{
												log.Error(ex, "配置模块未能成功获取MBS波特率列表");
											})
											.Request();

											if (null != baudRateJArray)
											{
												if (baudRateJArray.Count >= 1)
												{
													List<string> baudRateList = baudRateJArray.ToObject<List<string>>();
													foreach (string baudRateItem in baudRateList)
													{
														baudrateCBB.Items.Add(baudRateItem);
													}
													baudrateCBB.SelectedIndex = -1;

													// 调用配置模块获取MBS数据位列表
													log.Debug("调用配置模块获取MBS数据位列表");
													JArray dataBitJArray = null;
													ServerClient.CreateRequest("/Config/CI510/Modbus/GetDataBitList", null)
													.Success((dataBitListObject) =>
													{
														log.Debug("配置模块成功获取MBS数据位列表");
														dataBitJArray = dataBitListObject as JArray;
													})
													.Error((ex) =>
													{
														log.Error(ex, "配置模块未能成功获取MBS数据位列表");
													})
													.Request();

													if (null != dataBitJArray)
													{
														if (dataBitJArray.Count >= 1)
														{
															List<string> dataBitList = dataBitJArray.ToObject<List<string>>();
															foreach (string dataBitItem in dataBitList)
															{
																databitCBB.Items.Add(dataBitItem);
															}
															databitCBB.SelectedIndex = -1;

															// 调用配置模块获取MBS校验位列表
															log.Debug("调用配置模块获取MBS校验位列表");
															JArray checkBitJArray = null;
															ServerClient.CreateRequest("/Config/CI510/Modbus/GetCheckBitList", null)
															.Success((checkBitListObject) =>
															{
																log.Debug("配置模块成功获取MBS校验位列表");
																checkBitJArray = checkBitListObject as JArray;
															})
															.Error((ex) =>
															{
																log.Error(ex, "配置模块未能成功获取MBS校验位列表");
															})
															.Request();

															if (null != checkBitJArray)
															{
																if (checkBitJArray.Count >= 1)
																{
																	List<string> checkBitList = checkBitJArray.ToObject<List<string>>();
																	foreach (string checkBitItem in checkBitList)
																	{
																		checkbitCBB.Items.Add(checkBitItem);
																	}
																	checkbitCBB.SelectedIndex = -1;

																	// 调用配置模块获取MBS停止位列表
																	log.Debug("调用配置模块获取MBS停止位列表");
																	JArray stopBitJArray = null;
																	ServerClient.CreateRequest("/Config/CI510/Modbus/GetStopBitList", null)
																	.Success((stopBitListObject) =>
																	{
																		log.Debug("配置模块成功获取MBS停止位列表");
																		stopBitJArray = stopBitListObject as JArray;
																	})
																	.Error((ex) =>
																	{
																		log.Error(ex, "配置模块未能成功获取MBS停止位列表");
																	})
																	.Request();

																	if (null != stopBitJArray)
																	{
																		if (stopBitJArray.Count >= 1)
																		{
																			List<string> stopBitList = stopBitJArray.ToObject<List<string>>();
																			foreach (string stopBitItem in stopBitList)
																			{
																				stopbitCBB.Items.Add(stopBitItem);
																			}
																			stopbitCBB.SelectedIndex = -1;

																			// Saved values are applied only after all five lists
																			// are filled, so the stored position and protocol
																			// can be matched against items already present.
																			string position = slaveJToken.Value<string>("Position");
																			string protocol = slaveJToken.Value<string>("Protocol");
																			int tcpTimeout = slaveJToken.Value<int>("TCPTimeout");
																			string tcpPort = slaveJToken.Value<string>("TCPPort");

																			positionCBB.SelectedItem = position;
																			protocolCBB.SelectedValue = protocol;
																			TB_TCPTimeout.Text = tcpTimeout.ToString();
																			TCPPortTB.Text = tcpPort;

																			// Both ports' settings are cached whichever one is
																			// active, so choosing the other port needs no
																			// further request.
																			com0Timeout = slaveJToken.Value<int>("COM0Timeout");
																			com1Timeout = slaveJToken.Value<int>("COM1Timeout");
																			com0DelayTime = slaveJToken.Value<int>("COM0DelayTime");
																			com1DelayTime = slaveJToken.Value<int>("COM1DelayTime");
																			com0Port = slaveJToken.Value<string>("COM0Port");
																			com1Port = slaveJToken.Value<string>("COM1Port");
																			com0Speed = slaveJToken.Value<string>("COM0Speed");
																			com1Speed = slaveJToken.Value<string>("COM1Speed");
																			com0DataBit = slaveJToken.Value<string>("COM0DataBit");
																			com1DataBit = slaveJToken.Value<string>("COM1DataBit");
																			com0Parity = slaveJToken.Value<string>("COM0Parity");
																			com1Parity = slaveJToken.Value<string>("COM1Parity");
																			com0StopBit = slaveJToken.Value<string>("COM0StopBit");
																			com1StopBit = slaveJToken.Value<string>("COM1StopBit");
																			com0Enable = slaveJToken.Value<string>("COM0Enable");
																			com1Enable = slaveJToken.Value<string>("COM1Enable");

																			// For example, COM0Enable "1" shows COM0. "0", any
																			// other text, or a null value shows COM1.
																			bool renderCOM0 = true;																			

																			if(com0Enable == "1")
																			{
																				renderCOM0 = true;																				
																			}
																			else
																			{
																				renderCOM0 = false;
																			}

																			// 调用配置模块获取串行端口列表
																			log.Debug("调用配置模块获取串行端口列表");
																			JArray portJArray = null;
																			ServerClient.CreateRequest("/Config/CI510/Modbus/COM/GetPortList", null)
																			.Success((portListObject) =>
																			{
																				log.Debug("配置模块成功获取串行端口列表");
																				portJArray = portListObject as JArray;
																			})
																			.Error((ex) =>
																			{
																				log.Error(ex, "配置模块未能成功获取串行端口列表");
																			})
																			.Request();

																			if (null != portJArray)
																			{
																				if (portJArray.Count >= 1)
																				{
																					// Id is the value Check compares with "COM0" to
																					// decide which keys to write; Name is only
																					// displayed.
																					DataTable portDataTable = new DataTable();
																					portDataTable.Columns.Add("Name");
																					portDataTable.Columns.Add("Id");

																					foreach (JToken portJToken in portJArray)
																					{
																						string name = portJToken.Value<string>("Name");
																						string id = portJToken.Value<string>("Id");

                                                                                        
                                                                                        
                                                                                        DataRow portDataRow = portDataTable.NewRow();
																						portDataRow["Name"] = name;
																						portDataRow["Id"] = id;																					
																						portDataTable.Rows.Add(portDataRow);
																					}

																					comPortCBB.DisplayMember = "Name";
																					comPortCBB.ValueMember = "Id";
																					comPortCBB.DataSource = portDataTable;

																					if (renderCOM0)
																					{
																						// Assigning SelectedValue selects the row whose Id
																						// equals the stored port string.
																						comPortCBB.SelectedValue = com0Port;
																						delayTimeTB.Text = com0DelayTime.ToString();
																						TB_COMTimeout.Text = com0Timeout.ToString();
																						baudrateCBB.SelectedItem = com0Speed;
																						databitCBB.SelectedItem = com0DataBit;
																						checkbitCBB.SelectedItem = com0Parity;
																						stopbitCBB.SelectedItem = com0StopBit;

																					}
																					else
																					{
																						comPortCBB.SelectedValue = com1Port;
																						delayTimeTB.Text = com1DelayTime.ToString();
																						TB_COMTimeout.Text = com1Timeout.ToString();
																						baudrateCBB.SelectedItem = com1Speed;
																						databitCBB.SelectedItem = com1DataBit;
																						checkbitCBB.SelectedItem = com1Parity;
																						stopbitCBB.SelectedItem = com1StopBit;																						
																					}																					

																					// Same enable pattern as the protocol handler, which
																					// ShieldEvent blocked during rendering. A protocol
																					// other than these two leaves the enabled states as
																					// they were.
																					if (protocol == "TRUBUS_TCP")
																					{
																						GB_TCP.Enabled = true;
																						TCPPortTB.Enabled = true;
																						TB_TCPTimeout.Enabled = true;
																						GB_COM.Enabled = false;
																						TB_COMTimeout.Enabled = false;
																						delayTimeTB.Enabled = false;
																						comPortCBB.Enabled = false;
																						baudrateCBB.Enabled = false;
																						databitCBB.Enabled = false;
																						checkbitCBB.Enabled = false;
																						stopbitCBB.Enabled = false;
																					}
																					else if (protocol == "TRUBUS_RTU")
																					{
																						GB_TCP.Enabled = false;
																						TCPPortTB.Enabled = false;
																						TB_TCPTimeout.Enabled = false;
																						GB_COM.Enabled = true;
																						TB_COMTimeout.Enabled = true;
																						delayTimeTB.Enabled = true;
																						comPortCBB.Enabled = true;
																						baudrateCBB.Enabled = true;
																						databitCBB.Enabled = true;
																						checkbitCBB.Enabled = true;
																						stopbitCBB.Enabled = true;
																					}
																					else
																					{
																					}
																				}
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
									}
								}
							}
						}
					}
				}
			}

			ShieldEvent = false;
		}

		public void CloseUI()
		{
			// Check and RenderUI use these references, so neither may run after CloseUI.
			// AppSession is left as it is.
			GUIStack = null;
			LanguageHelper = null;
			ServerClient = null;
		}
		// Switching the protocol only enables one group of fields and disables the other. It does
		// not clear values, so both groups are still saved by Check. The COM lists are only
		// required when the protocol is not TRUBUS_TCP.
		private void protocolCBB_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!ShieldEvent)
			{
				ShieldEvent = true;

				string protocol = protocolCBB.SelectedValue as string;
				// A null or empty value, as when the selection is cleared, leaves the enabled
				// states unchanged.
				if (null != protocol)
				{
					if (protocol.Length > 0)
					{
						if (protocol == "TRUBUS_TCP")
						{
							GB_TCP.Enabled = true;
							TCPPortTB.Enabled = true;
							TB_TCPTimeout.Enabled = true;
							GB_COM.Enabled = false;
							TB_COMTimeout.Enabled = false;
							delayTimeTB.Enabled = false;
							comPortCBB.Enabled = false;
							baudrateCBB.Enabled = false;
							databitCBB.Enabled = false;
							checkbitCBB.Enabled = false;
							stopbitCBB.Enabled = false;
						}
						else if (protocol == "TRUBUS_RTU")
						{
							GB_TCP.Enabled = false;
							TCPPortTB.Enabled = false;
							TB_TCPTimeout.Enabled = false;
							GB_COM.Enabled = true;
							TB_COMTimeout.Enabled = true;
							delayTimeTB.Enabled = true;
							comPortCBB.Enabled = true;
							baudrateCBB.Enabled = true;
							databitCBB.Enabled = true;
							checkbitCBB.Enabled = true;
							stopbitCBB.Enabled = true;

						}
						else
						{
						}
					}
				}

				ShieldEvent = false;
			}
		}

		// Loads the cached settings of the chosen port into the serial fields. Values typed for
		// the previous port are not stored back, so switching away and back shows the rendered
		// values again.
		private void comPortCBB_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!ShieldEvent)
			{
				ShieldEvent = true;

				string comPort = comPortCBB.SelectedValue as string;
				if (null != comPort)
				{
					if (comPort.Length > 0)
					{
						if (comPort == "COM0")
						{
							// Reassigns the selection to the stored Id for this port. ShieldEvent
							// keeps the assignment from re-entering this handler.
							comPortCBB.SelectedValue = com0Port;
							delayTimeTB.Text = com0DelayTime.ToString();
							TB_COMTimeout.Text = com0Timeout.ToString();
							baudrateCBB.SelectedItem = com0Speed;
							databitCBB.SelectedItem = com0DataBit;
							checkbitCBB.SelectedItem = com0Parity;
							stopbitCBB.SelectedItem = com0StopBit;
							// These flags follow the same choice that Check makes, since Check
							// derives the enable keys from the selected port.
							com0Enable = "1";
							com1Enable = "0";
						}
						else
						{
							comPortCBB.SelectedValue = com1Port;
							delayTimeTB.Text = com1DelayTime.ToString();
							TB_COMTimeout.Text = com1Timeout.ToString();							
							baudrateCBB.SelectedItem = com1Speed;
							databitCBB.SelectedItem = com1DataBit;
							checkbitCBB.SelectedItem = com1Parity;
							stopbitCBB.SelectedItem = com1StopBit;
							com0Enable = "0";
							com1Enable = "1";
						}
					}
				}

				ShieldEvent = false;
			}
		}
	}
}
