/*
 * Loads time zones from Data/P500/TimeZone.xml under the application base directory at
 * construction and serves them as JSON. Each TimeZone element under the root becomes an entry with
 * three fields: OrderNumber from its id attribute, Name from its name attribute (translated when
 * written as a ${...} key), and Value from its value attribute. If the file is missing or holds no
 * TimeZone elements, the list stays null and both readers return null. Returned entries are deep
 * clones, so the stored list cannot be changed through them.
 */
using System;
using System.Collections.Generic;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Xml;

namespace ValriNia.P500.Service.Impl
{
    [AppService(Name = "TimeZoneConfigService", Type = typeof(ITimeZoneConfigService))]
    public class TimeZoneConfigServiceImpl : ITimeZoneConfigService
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Null until at least one TimeZone element is read, which is why both readers check it
        /// first.
        /// </summary>
        private List<JToken> TimeZoneList;

        public JArray GetTimeZoneList()
        {
            log.Debug("获取所有的时区...");
            JArray data = null;
            if (this.TimeZoneList != null && this.TimeZoneList.Count > 0)
            {
                data = new JArray();

                foreach (JToken tz in this.TimeZoneList)
                {
                    JToken info = tz.DeepClone();
                    data.Add(info);
                }
            }
            log.Debug("获取完成");

            // An empty result is turned into null, so callers see either a non-empty array or
            // null, never an empty array.
            if (data != null && data.Count > 0)
            {
                return data;
            }
            else
            {
                return null;
            }
        }


        public JToken GetTimeZoneByValue(string param)
        {
            log.Debug("根据值获取时区");

            JToken data = null;

            if (this.TimeZoneList != null && this.TimeZoneList.Count > 0)
            {
                foreach (JToken tz in this.TimeZoneList)
                {
                    string value = tz.Value<string>("Value");

                    // Values are compared as exact strings. An element without a value attribute
                    // has a null Value, so it matches only a null param.
                    if (value == param)
                    {
                        data = tz.DeepClone();
                        break;
                    }
                }
            }

            log.Debug("获取完成");
            return data;
        }


        public TimeZoneConfigServiceImpl()
        {
            InitTimeZoneList();
        }


        private void InitTimeZoneList()
        {

            log.Debug("初始化时区列表...");

            string basePath = AppDomain.CurrentDomain.BaseDirectory;
            string zonePath = Path.Combine(basePath, "Data", "P500", "TimeZone.xml");

            if (File.Exists(zonePath))
            {
                XmlDocument xml = new XmlDocument();
                // A malformed or unreadable file makes Load throw, and the exception passes out of
                // the constructor because nothing catches it.
                xml.Load(zonePath);
                // SelectNodes with "TimeZone" takes only direct children of the root element, not
                // deeper descendants.
                XmlNodeList nodes = xml.DocumentElement.SelectNodes("TimeZone");
                if (nodes != null && nodes.Count > 0)
                {
                    this.TimeZoneList = new List<JToken>();

                    foreach (XmlNode node in nodes)
                    {
                        JToken info = new JObject();

                        #region ---- OrderNumber ----

                        // Defaults to 0 when the id attribute is missing, empty or not an integer,
                        // so several entries can share order 0.
                        int orderNumber = 0;

                        XmlAttribute idAttr = node.Attributes["id"];
                        if (idAttr != null)
                        {
                            string sid = idAttr.Value;

                            if (sid != null && sid.Length > 0)
                            {
                                try
                                {
                                    // Int32.Parse throws on text like "abc" or on numbers outside
                                    // the int range. The catch logs the error and keeps 0, so one
                                    // bad id does not stop the rest from loading.
                                    orderNumber = Int32.Parse(sid);
                                }
                                catch(Exception e)
                                {
                                    log.Error(e, "无法将字符串转化为数字");
                                }
                            }
                        }

                        info["OrderNumber"] = orderNumber;

                        #endregion

                        #region ---- Name -------

                        string name = null;

                        XmlAttribute nameAttr = node.Attributes["name"];
                        if (nameAttr != null)
                        {
                            name = nameAttr.Value;
                            if (name != null && name.Length > 0)
                            {
                                // Only names written as ${...} are translated. "${}" has length 3
                                // and is kept as written, "${Zone.A}" goes to the language helper,
                                // and plain text like "UTC+8" stays unchanged.
                                if (name.StartsWith("${") && name.EndsWith("}"))
                                {
                                    if (name.Length > 3)
                                    {
                                        name = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate(name);
                                    }
                                }
                            }
                        }

                        // A missing name attribute leaves Name null in the entry rather than
                        // omitting the key.
                        info["Name"] = name;

                        #endregion

                        #region ---- Value ----

                        string value = null;

                        XmlAttribute valueAttr = node.Attributes["value"];
                        if (valueAttr != null)
                        {
                            value = valueAttr.Value;
                        }

                        info["Value"] = value;

                        #endregion
                        
                        // Entries keep document order; OrderNumber is stored but never used for
                        // sorting.
                        this.TimeZoneList.Add(info);
                    }
                }
            }

            log.Debug("初始化完成");

        }




    }
}
