/*
 * Reads and rewrites the target's IPv4 address in a communication settings text named after the
 * configured resource, <Resource>.SET inside Config.ResourcePath. Both directions locate addresses
 * with the same dotted-quad regular expression. Reading returns the first match, while writing
 * replaces every match with the new address and saves the whole text back. Neither method does
 * anything when the resource name or the path is empty.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Text.RegularExpressions;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace PelmeDor.Common.TRSM.Service.Impl
{
    [AppService(Name = "TRSMIPAddressService", Type = typeof(ITRSMIPAddressService))]
    public class TRSMIPAddressServiceImpl : ITRSMIPAddressService
    {

        /**
         * log对象
         */
        private static Logger log = LogManager.GetCurrentClassLogger();

        /**
         * 服务接口实现类
         */
        [AppResource("TRSMConfiguration")]
        public ITRSMConfiguration Config;

        /// <summary>
        /// 获取此目标的IP地址
        /// </summary>
        public string GetIPAddress()
        {

            log.Debug("获取IP地址...");

            //返回结果
            String ip = null;

            //资源名字，项目名称
            String projectName = Config.Resource;

            //如果资源名字存在
            if(!string.IsNullOrEmpty(projectName))
            {

                //资源目录，项目目录
                String projectPath = Config.ResourcePath;

                //如果资源目录存在
                if(!string.IsNullOrEmpty(projectPath))
                {

                    //目标通讯设置文件
                    String targetSetFileName = Path.Combine(projectPath, projectName + ".SET");

                    //如果文件存在
                    if (File.Exists(targetSetFileName))
                    {

                        //读取文件全文
                        String setText = File.ReadAllText(targetSetFileName);

                        //如果文件全文存在
                        if (!string.IsNullOrEmpty(setText))
                        {

                            //匹配IP地址的正则表达式
                            String regexText = "((25[0-5]|2[0-4]\\d|((1\\d{2})|([1-9]?\\d)))\\.){3}(25[0-5]|2[0-4]\\d|((1\\d{2})|([1-9]?\\d)))";

                            //匹配IP地址
                            MatchCollection matchCollection = Regex.Matches(setText, regexText);

                            //如果匹配结果存在
                            if (matchCollection != null)
                            {

                                //如果匹配到IP地址
                                if (matchCollection.Count > 0)
                                {

                                    //遍历匹配到的IP地址
                                    foreach (Match match in matchCollection)
                                    {

                                        //最终的IP地址
                                        ip = match.Value;

                                        //如果IP地址存在，则退出
                                        if (!string.IsNullOrEmpty(ip))
                                        {
                                            break;
                                        }
                                    }

                                }

                            }

                        }

                    }

                }

            }

            log.Debug("获取完成");

            //返回IP地址
            return ip;

        }

        /// <summary>
        /// 修改目标程序的IP地址
        /// </summary>
        /// <param name="param">新的IP地址</param>
        public void UpdateIPAddress(string param)
        {

            log.Debug("修改IP地址...");

            //资源名字，项目名称
            String projectName = Config.Resource;

            //如果资源名字存在
            if(!string.IsNullOrEmpty(projectName))
            {

                //资源目录，项目目录
                String projectPath = Config.ResourcePath;

                //如果资源目录存在
                if(!string.IsNullOrEmpty(projectPath))
                {

                    //将要更改的IP地址
                    String ip = param;

                    //如果IP地址不存在，则默认为127.0.0.1
                    if(string.IsNullOrEmpty(ip))
                    {
                        //默认为127.0.0.1
                        ip = "127.0.0.1";
                    }

                    //目标通讯设置文件
                    String targetSetFileName = Path.Combine(projectPath, projectName + ".SET");

                    //读取文本全文
                    String setText = File.ReadAllText(targetSetFileName);

                    //如果文件内容存在
                    if (!string.IsNullOrEmpty(setText))
                    {

                        //匹配IP地址的正则表达式
                        String regexText = "((25[0-5]|2[0-4]\\d|((1\\d{2})|([1-9]?\\d)))\\.){3}(25[0-5]|2[0-4]\\d|((1\\d{2})|([1-9]?\\d)))";

                        //替换IP地址的内容
                        setText = Regex.Replace(setText, regexText, ip);

                        //保存通讯设置
                        File.WriteAllText(targetSetFileName, setText);

                    }

                }

            }

            log.Debug("修改完成");

        }



    }

}
