/*
 * Turns a space-separated slot specification into a JArray of slot objects, each with a Name and
 * an OrderNumber. Each token is either a single slot, kept as given, or a range written a..b that
 * is expanded into every number between its ends. Null or empty input, or a result with no slots,
 * returns null.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Collections.Generic;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// GSD槽号配置服务
    /// </summary>
    [AppService(Name = "Project.GSDSlotConfigService", Type = typeof(IGSDSlotConfigService))]
    public class GSDSlotConfigServiceImpl : IGSDSlotConfigService
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 获取槽号列表
        /// </summary>
        public JArray GetSlotList(string param)
        {
            log.Debug("获取槽号列表...");

            JArray slotJArray = null;

            // The do/while(false) runs once, and each break skips to the final log and return.
            do
            {
                if (string.IsNullOrEmpty(param))
                {
                    break;
                }

                // Tokens are separated by single spaces. For example, "1 3..5 X" gives the tokens
                // 1, 3..5 and X.
                string[] tempArray = param.Split(' ');

                if (tempArray == null || tempArray.Length < 1)
                {
                    break;
                }

                List<string> slotIdList = new List<string>();

                foreach (var temp in tempArray)
                {
                    if (temp.Contains(".."))
                    {
                        // RemoveEmptyEntries drops blank sides, so ..5 or 3.. leave one item and
                        // are skipped by the length check. Parts past the second, as in 1..2..3,
                        // are ignored.
                        string[] items = temp.Split(new string[] { ".." }, System.StringSplitOptions.RemoveEmptyEntries);

                        if (items == null)
                        {
                            continue;
                        }

                        if (items.Length < 2)
                        {
                            continue;
                        }

                        string slot = items[0];
                        string lastSlot = items[1];

                        // Equal ends add the text once without parsing it, so a non-numeric token
                        // like A..A is still kept.
                        if (slot == lastSlot)
                        {
                            slotIdList.Add(slot);
                        }
                        else
                        {
                            try
                            {
                                int filitSlotNumber = int.Parse(slot);
                                int lastSlotNumber = int.Parse(lastSlot);

                                // Min and Max accept reversed ranges. For example, 5..3 adds 3, 4
                                // and 5 in ascending order.
                                int firstNumber = System.Math.Min(filitSlotNumber, lastSlotNumber);
                                int lastNumber = System.Math.Max(filitSlotNumber, lastSlotNumber);

                                for (int i = firstNumber; i <= lastNumber; i++)
                                {
                                    string fillSlotId = i.ToString();
                                    slotIdList.Add(fillSlotId);
                                }
                            }
                            catch (System.Exception ex)
                            {
                                // A non-numeric end drops the whole range, and the only effect is
                                // this logged error.
                                log.Error(ex, "无法将字符串转化为数字");
                            }
                        }
                    }
                    else
                    {
                        slotIdList.Add(temp);
                    }
                }

                if (slotIdList.Count > 0)
                {
                    slotJArray = new JArray();

                    foreach (string slotId in slotIdList)
                    {
                        JToken slotConfig = new JObject();
                        slotConfig["Name"] = slotId;

                        int orderNumber = 0;

                        try
                        {
                            // The order number is parsed from the slot name. A non-numeric name
                            // such as X logs an error and keeps OrderNumber 0.
                            orderNumber = int.Parse(slotId);
                        }
                        catch (System.Exception ex)
                        {
                            log.Error(ex, "无法将字符串转化为数字");
                        }

                        slotConfig["OrderNumber"] = orderNumber;

                        slotJArray.Add(slotConfig);
                    }
                }
            } while (false);

            log.Debug("获取完成");
            return slotJArray != null && slotJArray.Count > 0 ? slotJArray : null;
        }
    }
}
