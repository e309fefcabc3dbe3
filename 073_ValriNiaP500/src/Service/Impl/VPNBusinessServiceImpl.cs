/*
 * Manages an OpenVPN client kept under Tools/openvpn in the application directory: fetching its
 * client.ovpn from a web service, checking its state, and starting or stopping openvpn.exe.
 * GetVPNStatus combines the tracked process, the TAP adapters reported by WMI and the config file
 * into a numeric code, and Start and Toggle choose their action from that code. The OpenVPN field
 * is the shared state. Start sets it, Stop kills and clears it, and GetVPNStatus either clears an
 * exited process or adopts a running openvpn process found by name.
 */
using System;
using System.IO;
using System.Management;
using System.Net;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace ValriNia.P500.Service.Impl
{
	/// <summary>
	/// VPN的业务模块实现类
	/// </summary>
	[AppService(Name = "VPNBusinessService", Type = typeof(IVPNBusinessService))]
	public class VPNBusinessServiceImpl : IVPNBusinessService
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		//VPN的注册文件的目录
		private String ConfigFilePath = null;
		private String ProcessFilePath = null;

		//OpenVPN客户端的主进程
		private System.Diagnostics.Process OpenVPN = null;

		public VPNBusinessServiceImpl()
		{
			String baseDir = AppDomain.CurrentDomain.BaseDirectory;
			ConfigFilePath = Path.Combine(baseDir, "Tools", "openvpn", "client.ovpn");
			ProcessFilePath = Path.Combine(baseDir, "Tools", "openvpn", "openvpn.exe");
		}
		#region VPN的账户操作

		public Boolean RegisterVPNAccount(JToken param)
		{
			log.Debug("注册VPN账户...");
			String ClientId = param.Value<String>("ClientId");
			Boolean ret = false;
			String message = null;

        	//使用客户端的Http接口注册VPN账户
			String url = "https://cloud.vendor.example/api/vpn/getClientOvpn?_id=" + ClientId;
			HttpWebRequest httpWebRequest = null;			
			// The request is synchronous with a 15 s timeout; network errors, a timeout or an
			// error status from GetResponse surface as exceptions from this method, since nothing
			// here catches them.
			httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
			httpWebRequest.Method = "GET";		
			httpWebRequest.ContentType = "application/json;charset=UTF-8";//请求内容类型和传输内容的编码格式为uft-8的Json
			httpWebRequest.Timeout = 15000;
			HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
			Stream responseStream= httpWebResponse.GetResponseStream();
			StreamReader reader = new StreamReader(responseStream);
			String responseBodyCode = reader.ReadToEnd();
			httpWebRequest.Abort();
			httpWebResponse.Close();
			responseStream.Close();

			// The body is read as a JSON object: success selects the branch, data carries the
			// .ovpn text that WriteAllText puts over any existing client.ovpn, and message is
			// logged on failure. Non-JSON text makes JObject.Parse throw.
			JObject responseBodyJToken = JObject.Parse(responseBodyCode);

			Boolean success = responseBodyJToken.Value<Boolean>("success");
			if(success)
			{
				//命令执行成功
				String data = responseBodyJToken.Value<String>("data");
				if(data != null && data.Length > 0)
				{
					log.Debug("注册成功");
					//返回的data是ovpn文件的内容，需要将它保存为与OpenVPN客户端同目录的文件
					File.WriteAllText(ConfigFilePath, data);
					ret = true;
				}
				else
				{
					message = "VPN注册失败，无法获取VPN的配置信息";
					log.Error(message);
				}
			}
			else
			{
				//命令执行失败
				String msg = responseBodyJToken.Value<String>("message");
				message = "VPN注册失败：" + msg;
				log.Error(message);
			}

			return ret;
		}

		public Boolean HasConfig()
		{
			log.Debug("检查VPN是否已配置...");
			Boolean ret = false;

			//同目录下是否已经有ovpn文件
			if(ConfigFilePath != null && ConfigFilePath.Length > 0)
			{
				if(File.Exists(ConfigFilePath))
				{
					//链接了Client，判断内容是否为空
					String configFileContent = File.ReadAllText(ConfigFilePath);
					if(configFileContent != null && configFileContent.Length > 0)
					{
						//不是空文件
						ret = true;
					}
					else
					{
						//空文件
						ret = false;
					}
				}
				else
				{
					//没有链接Client
					ret = false;
				}
			}
			else
			{
				//没有获取到配置文件路径
				log.Warn("无法获取VPN配置文件路径");
				ret = false;
			}

			log.Debug("检查完成");
			return ret;
		}

		/// <summary>
		/// 查询VPN虚拟网卡的列表
		/// </summary>
		/// <returns>虚拟网卡的列表</returns>
		public JArray GetVPNNetworkCardList()
		{
			log.Debug("获取VPN虚拟网卡列表...");
			// An adapter matches when its Caption or Description is the TAP-Windows Adapter V9
			// name or its service is tap0901; LIKE without wildcards needs the whole text to
			// match. Each match becomes a row whose Connectioned is the adapter's IPEnabled.
			String querySql = "SELECT SettingId, IPEnabled, Caption, Description, ServiceName FROM Win32_NetworkAdapterConfiguration WHERE Caption LIKE 'TAP-Windows Adapter V9' OR Description LIKE 'TAP-Windows Adapter V9' OR ServiceName = 'tap0901'";
			SelectQuery query = new SelectQuery(querySql);
			ManagementObjectSearcher search = new ManagementObjectSearcher(query);
			ManagementObjectCollection queryCollection = search.Get();
			if(queryCollection != null && queryCollection.Count > 0)
			{
				JArray ret = new JArray();
				foreach (ManagementObject obj in queryCollection)
				{
					String Caption = obj["Caption"].ToString();
					String Description = obj["Description"].ToString();
					String ServiceName = obj["ServiceName"].ToString();
					JToken item = new JObject();
					item["Name"] = Caption;
					item["Description"] = Description;
					item["Id"] = obj["SettingId"].ToString();
					item["Connectioned"] = (Boolean)obj["IPEnabled"];
					ret.Add(item);
					obj.Dispose();
				}
				queryCollection.Dispose();
				log.Debug("获取成功");

				if (ret.Count > 0)
				{
					return ret;
				}
				else
				{
					return null;
				}
			}
			else
			{
				queryCollection.Dispose();
				log.Warn("获取失败");
				return null;
			}

		}

		/// <returns>VPN的状态</returns>
        public Int32 GetVPNStatus()
        {
			// Codes: 5 when the tracked process is alive or any TAP adapter has IP enabled, 1 when
			// no TAP adapter is found, 3 when an adapter exists unconnected and a non-empty config
			// file exists, 2 when it exists unconnected without one. Every path sets one of these,
			// so 0 is never returned.
			log.Debug("获取VPN的状态...");
			//先定义一个零值
			Int32 retType = 0;

            //再检查主进程的句柄是否无效了
            if(OpenVPN != null)
			{
				//主进程句柄无效
				if(OpenVPN.HasExited)
				{
					// An exited process is released here so the adapter checks below run, instead
					// of a stale handle reporting 5.
					OpenVPN.Dispose();
					OpenVPN = null;
				}
				else
				{
					//主进程句柄未失效，返回正在连接状态
					retType = 5;
				}
			}

            //先检查主进程句柄是否为空值，如果为空再执行下面的检查
            if (OpenVPN == null)
			{
				//没有找到主进程，检查虚拟网卡是否已经连接
				log.Debug("查找VPN的虚拟网卡");
				Newtonsoft.Json.Linq.JArray array = GetVPNNetworkCardList();
				if (array == null || array.Count < 1)
				{
					//未找到VPN的虚拟网卡，可能尚未安装
					log.Warn("未能获取VPN的虚拟网卡");
					retType = 1;
				}
				else
				{
					//找到了VPN的虚拟网卡，检查其是否已经连接
					log.Debug("获取到了VPN的虚拟网卡");
					Boolean connectioned = false;
					foreach (Newtonsoft.Json.Linq.JToken item in array)
					{
						Boolean itemConnectioned = item.Value<Boolean>("Connectioned");
						if(itemConnectioned)
						{
							//虚拟网卡已经连接
							connectioned = true;
							//这个变量有全局和局部双重含义
							//全局：任意一块虚拟网卡已连接就是已连接
							//局部：找到一个已连接的网卡直接跳出全部循环
							break;
						}
					}

					if (connectioned)
					{
						//VPN虚拟网卡已经连接
						log.Debug("VPN虚拟网卡已连接");
						//虽然虚拟网卡已经连接，但也可能不是从本软件连接的
						retType = 5;

						//获取未退出的进程的句柄
						log.Debug("获取openVPN程序句柄");
						// Adopts a running openvpn process so Stop can kill it; if none is found
						// the field stays null and the status is still 5 from the adapter.
						OpenVPN = GetOpenVPNProcess();

					}
					else
					{
						//VPN虚拟网卡未连接
						log.Debug("VPN虚拟网卡未连接，检查VPN账号是否已注册");
						//检查是否已经链接了Client
						Boolean hasConfig = HasConfig();
						if (hasConfig)
						{
							//链接了Client
							log.Debug("VPN账号已注册");
							retType = 3;
						}
						else
						{
							//未连接Client
							log.Warn("VPN账号未注册");
							retType = 2;
						}
					}
				}
			}

			log.Debug("获取完成");
			return retType;
		}

		#endregion

		#region VPN的操作

		/// <summary>
		/// 开启VPN
		/// </summary>
		public void Start()
		{
			log.Debug("开启VPN...");
			Int32 vpnState = GetVPNStatus();
			// Only state 3 launches the client: state 5 means it is already up, and states 1 and 2
			// mean there is no adapter or no config.
			if (vpnState < 5)
			{
				if (vpnState == 3)
				{
					//vpn的配置文件已存在
					//开启
				    OpenVPN = new System.Diagnostics.Process();
			        System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();//启动文件信息类对象
			        startInfo.FileName = ProcessFilePath;//软件路径
			        // Example: with base directory C:\App\ the arguments are --config
			        // "C:\App\Tools\openvpn\client.ovpn" --ip-win32 adaptive; the quotes keep a
			        // path with spaces as one argument.
			        startInfo.Arguments = "--config \"" + ConfigFilePath + "\" --ip-win32 adaptive";//启动的时候要传的参数
			        startInfo.UseShellExecute = false;
					startInfo.RedirectStandardOutput = true;
                    startInfo.CreateNoWindow = true;
					startInfo.RedirectStandardInput = true;
					startInfo.RedirectStandardError = true;
			        OpenVPN.StartInfo = startInfo;
			        OpenVPN.Start();//开启服务
			        // Output and error are redirected, so asynchronous reading is started to keep
			        // the pipes drained while the client runs without a window.
			        OpenVPN.BeginOutputReadLine();
			        OpenVPN.BeginErrorReadLine();
				}
			}
			log.Debug("开启完成");
		}

		/// <summary>
		/// 关闭VPN
		/// </summary>
		public void Stop()
		{
			log.Debug("关闭VPN...");
			// Only the tracked process is stopped; when status 5 came from a connected adapter
			// with no openvpn process found, there is nothing to kill.
			if (OpenVPN != null)
			{
				//OpenVPN的主进程句柄是否失效
				if (!OpenVPN.HasExited)
				{
					OpenVPN.Kill();
				}

				OpenVPN.Dispose();
				OpenVPN = null;
			}
			log.Debug("关闭完成");
		}

		/// <summary>
		/// 切换VPN客户端的状态
		/// </summary>
		public void Toggle()
		{
			log.Debug("切换VPN的开启和关闭状态");
			Int32 vpnState = GetVPNStatus();
			if (vpnState == 5)
			{
				//Client已启动，此时应该关闭
				log.Debug("VPN处于连接状态，断开VPN连接");
				this.Stop();
			}
			else if(vpnState == 3)
			{
				//Client已链接但未启动，此时应该启动
				log.Debug("VPN处于未连接状态，连接VPN");
				this.Start();
			}
			else
			{
				//其他状态不应触发这个方法
				log.Warn("当前的VPN处于无法切换的状态");
			}
			log.Debug("切换完成");
		}

		/// <summary>
		/// 删除VPN注册文件
		/// </summary>
		public void RemoveConfig()
		{
			log.Debug("删除VPN的注册文件...");
			if(ConfigFilePath != null && ConfigFilePath.Length > 0)
			{
				if(File.Exists(ConfigFilePath))
				{
					// After deletion HasConfig is false, so an unconnected adapter reports status
					// 2 until RegisterVPNAccount writes a new file.
					File.Delete(ConfigFilePath);
				}
			}
			log.Debug("删除完成");
		}

		#endregion

		/// <summary>
		/// 获取OpenVPN的主进程
		/// 由于VPN是开机自动启动的，因此不能只靠维护一个OpenVPN变量，因此还需要另外查找一遍
		/// </summary>
		/// <returns>OpenVPN的主进程</returns>
		private System.Diagnostics.Process GetOpenVPNProcess()
		{
			log.Debug("获取OpenVPN客户端的程序句柄...");
			System.Diagnostics.Process openVPN = null;
			// GetProcessesByName takes the name without .exe. Of the processes found, the first
			// one still running is kept, and each other one, exited or extra, is disposed, so only
			// the returned handle stays open.
			System.Diagnostics.Process[] openVPNProcesses = System.Diagnostics.Process.GetProcessesByName("openvpn");
			//检查是否找到了OpenVPN的主进程
			if (openVPNProcesses != null && openVPNProcesses.Length > 0)
			{
				//找到了主进程
				foreach (System.Diagnostics.Process item in openVPNProcesses)
				{
					//有些句柄可能已经失效了，弃用失效的句柄变量
					if(item.HasExited)
					{
						item.Dispose();
					}
					else
					{
						//检查下全局变量是否已经找过了
						if(openVPN == null)
						{
							//将变量打上全局标记
							openVPN = item;
						}
						else
						{
							//全局变量已被打上标记，将该进程局部变量抛弃
							item.Dispose();
						}
					}
				}
			}
			log.Debug("获取完成");
			return openVPN;
		}
	}
}
