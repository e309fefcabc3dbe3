/*
 * Checks that a GSD file path exists and that its name follows the pattern
 * GSDML-version-vendor-product-date, with an optional six-digit time part after the date. Check
 * applies its rules in a fixed order through nested branches and stops at the first rule that
 * fails. For that failure it builds one report object holding the file name, a translated status,
 * a type and a message, and posts it through AddReport. The method returns true only when every
 * rule passes. AddReport sends the report over the event bus and only logs if delivery fails.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using TorvoLin;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "GSDFileNameChecker", Type = typeof(IGSDFileNameChecker))]
    public class GSDFileNameCheckerImpl : IGSDFileNameChecker
    {
        /// <summary>
        /// Used only by AddReport, to post reports to the check module.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Resolves the ${...} keys into the status, type and message texts placed in each report.
        /// </summary>
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns true only when the path exists and the name passes every rule. On the first
        /// failing rule it posts exactly one report and returns false.
        /// </summary>
        public bool Check(string param)
        {
            log.Debug("检查GSD文件名称是否合法...");

            // Starts false and is set to true in one place only, after the last vendor/product
            // rule, so every other path returns false.
            bool check = false;
            // Status and type are translated once and shared by every report. All failures
            // therefore carry the same status and error type, and only the message differs.
            string state = LanguageHelper.Translate("${GSD.Checker.Uninstall}");
            string type = LanguageHelper.Translate("${GSD.MessageType.Error}");

            string message = null;

            if (string.IsNullOrEmpty(param))
            {
                // There is no path to take a name from, so this report's FileName is null.
                message = LanguageHelper.Translate("${GSD.Checker.FileName.PathNULL}");
                JToken detailObject = new JObject
                {
                    ["FileName"] = null,
                    ["Status"] = state,
                    ["Type"] = type,
                    ["Message"] = message
                };
                AddReport(detailObject);
            }
            else if (!File.Exists(param))
            {
                // The translated template gets the full path as argument {0}. Later messages also
                // pass the name, or the failing part, as {1} and {2}.
                string fileName = LanguageHelper.Translate("${GSD.Checker.FileName.FileNotExit}");
                message = string.Format(fileName, param);
                // The report carries only the file name without its directory, while the message
                // text holds the full path.
                string fn = Path.GetFileName(param);
                JToken detailObject = new JObject
                {
                    ["FileName"] = fn,
                    ["Status"] = state,
                    ["Type"] = type,
                    ["Message"] = message
                };
                AddReport(detailObject);
            }
            else
            {
                // The extension is dropped before splitting. For example,
                // GSDML-V2.33-Vendor-Product-20220902.xml yields five parts, with the date last.
                string fileName = Path.GetFileNameWithoutExtension(param);

                //	GSDML-V2.33-Hilscher-NetIOL_Master_0xF8F8_0046000-20220902
                string[] items = fileName.Split(new char[] { '-' });

                if (items == null)
                {
                    string fileNameValue = LanguageHelper.Translate("${GSD.Checker.FileName.Error}");
                    message = string.Format(fileNameValue, param, fileName);
                    string fn = Path.GetFileName(param);
                    JToken detailObject = new JObject
                    {
                        ["FileName"] = fn,
                        ["Status"] = state,
                        ["Type"] = type,
                        ["Message"] = message
                    };
                    AddReport(detailObject);
                }
                else if (items.Length < 1)
                {
                    string fileNameValue = LanguageHelper.Translate("${GSD.Checker.FileName.Error}");
                    message = string.Format(fileNameValue, param, fileName);
                    string fn = Path.GetFileName(param);
                    JToken detailObject = new JObject
                    {
                        ["FileName"] = fn,
                        ["Status"] = state,
                        ["Type"] = type,
                        ["Message"] = message
                    };
                    AddReport(detailObject);
                }
                else
                {
                    //	GSDML
                    var gsdml = items[0];

                    // This is an ordinal comparison, so the first part must be exactly GSDML in
                    // upper case; gsdml-... or GSDML_V2.33-... fail here.
                    if (gsdml != "GSDML")
                    {
                        string fileNameValue = LanguageHelper.Translate("${GSD.Checker.FileName.GSDMLError}");
                        message = string.Format(fileNameValue, param, gsdml);
                        string fn = Path.GetFileName(param);
                        JToken detailObject = new JObject
                        {
                            ["FileName"] = fn,
                            ["Status"] = state,
                            ["Type"] = type,
                            ["Message"] = message
                        };
                        AddReport(detailObject);
                    }
                    else if (items.Length < 2)
                    {
                        string fileNameValue = LanguageHelper.Translate("${GSD.Checker.FileName.GSDVersionNULL}");
                        message = string.Format(fileNameValue, param, gsdml);
                        string fn = Path.GetFileName(param);
                        JToken detailObject = new JObject
                        {
                            ["FileName"] = fn,
                            ["Status"] = state,
                            ["Type"] = type,
                            ["Message"] = message
                        };
                        AddReport(detailObject);
                    }
                    else
                    {
                        //	V2.33
                        var version = items[1];

                        // An empty version part comes from two dashes in a row. For example, in
                        // GSDML--V2.33-..., items[1] is "".
                        if (string.IsNullOrEmpty(version))
                        {
                            string fileNameValue = LanguageHelper.Translate("${GSD.Checker.FileName.GSDVersionNULL}");
                            message = string.Format(fileNameValue, param, gsdml);
                            string fn = Path.GetFileName(param);
                            JToken detailObject = new JObject
                            {
                                ["FileName"] = fn,
                                ["Status"] = state,
                                ["Type"] = type,
                                ["Message"] = message
                            };
                            AddReport(detailObject);
                        }
                        else
                        {
                            // Requires a capital V, digits, one dot and digits. V2.33 and V10.1
                            // pass, while v2.33, V2 and V2.3.1 fail.
                            var versionRegex = new Regex(@"^V[0-9]+\.[0-9]+$");
                            if (!versionRegex.IsMatch(version))
                            {
                                string fileNameValue = LanguageHelper.Translate("${GSD.Checker.FileName.GSDVersionError}");
                                message = string.Format(fileNameValue, param, gsdml, version);
                                string fn = Path.GetFileName(param);
                                JToken detailObject = new JObject
                                {
                                    ["FileName"] = fn,
                                    ["Status"] = state,
                                    ["Type"] = type,
                                    ["Message"] = message
                                };
                                AddReport(detailObject);
                            }
                            else
                            {
                                // time stays null unless the last part is exactly six digits. date
                                // is filled below from either the last part or the one before it.
                                string time = null;
                                string date = null;


                                // Five parts is the minimum: GSDML, version, vendor, product and
                                // date. A name like GSDML-V2.33-Vendor-20220902 has four parts and
                                // fails here.
                                if (items.Length < 5)
                                {
                                    string fileNameValue = LanguageHelper.Translate("${GSD.Checker.FileName.Error}");
                                    message = string.Format(fileNameValue, param, fileName);
                                    string fn = Path.GetFileName(param);
                                    JToken detailObject = new JObject
                                    {
                                        ["FileName"] = fn,
                                        ["Status"] = state,
                                        ["Type"] = type,
                                        ["Message"] = message
                                    };
                                    AddReport(detailObject);
                                }
                                else
                                {
                                    int Length = items.Length;
                                    // The date/time rules look only at the end of the name. Any
                                    // number of extra dash-separated parts in the middle are left
                                    // for the vendor/product rules.
                                    var timeAndDate = items[Length - 1];

                                    // This part is empty when the name ends with a dash, e.g.
                                    // ...-Product-.
                                    if (string.IsNullOrEmpty(timeAndDate))
                                    {
                                        string fileNameValue = LanguageHelper.Translate("${GSD.Checker.FileName.DateNULL}");
                                        message = string.Format(fileNameValue, param, fileName);
                                        string fn = Path.GetFileName(param);
                                        JToken detailObject = new JObject
                                        {
                                            ["FileName"] = fn,
                                            ["Status"] = state,
                                            ["Type"] = type,
                                            ["Message"] = message
                                        };
                                        AddReport(detailObject);
                                    }
                                    else
                                    {
                                        // This only checks for six or more digits. The length then
                                        // decides how the part is read: exactly six digits is a
                                        // time, and seven or more is a date.
                                        var timeAndDateRegex = new Regex(@"^\d{6,}$");
                                        // A failure here gets the same DateNULL message as an
                                        // empty part. For example, a date written as 2022-09-02
                                        // leaves 02 as the last part, which fails this pattern.
                                        if (!timeAndDateRegex.IsMatch(timeAndDate))
                                        {
                                            string fileNameValue = LanguageHelper.Translate("${GSD.Checker.FileName.DateNULL}");
                                            message = string.Format(fileNameValue, param, fileName);
                                            string fn = Path.GetFileName(param);
                                            JToken detailObject = new JObject
                                            {
                                                ["FileName"] = fn,
                                                ["Status"] = state,
                                                ["Type"] = type,
                                                ["Message"] = message
                                            };
                                            AddReport(detailObject);
                                        }
                                        else
                                        {
                                            if (timeAndDate.Length == 6)
                                            {
                                                time = timeAndDate;
                                                // Reads six digits as HHMMSS, with hours 00–23 and
                                                // minutes and seconds 00–59. 153000 passes, while
                                                // 250000 and 126000 fail. The first group's optional
                                                // digit cannot shorten the hour, because the whole
                                                // part must be six digits long.
                                                var timeRegex = new Regex(@"^([0-1]?[0-9]|2[0-3])([0-5][0-9])([0-5][0-9])$");
                                                if (!timeRegex.IsMatch(time))
                                                {
                                                    string fileNameValue = LanguageHelper.Translate("${GSD.Checker.FileName.TimeError}");
                                                    message = string.Format(fileNameValue, param, fileName, time);
                                                    string fn = Path.GetFileName(param);
                                                    JToken detailObject = new JObject
                                                    {
                                                        ["FileName"] = fn,
                                                        ["Status"] = state,
                                                        ["Type"] = type,
                                                        ["Message"] = message
                                                    };
                                                    AddReport(detailObject);
                                                    // Returns early instead of falling through to the
                                                    // common exit, but logs the same completion line and
                                                    // returns check, which is still false.
                                                    log.Debug("检查完成");
                                                    return check;
                                                }
                                                else
                                                {
                                                    // When the last part is a time, a date part must
                                                    // come before it. Six parts are then needed: GSDML,
                                                    // version, vendor, product, date and time.
                                                    if (items.Length < 6)
                                                    {
                                                        string fileNameValue = LanguageHelper.Translate("${GSD.Checker.FileName.DateNULL}");
                                                        message = string.Format(fileNameValue, param, fileName);
                                                        string fn = Path.GetFileName(param);
                                                        JToken detailObject = new JObject
                                                        {
                                                            ["FileName"] = fn,
                                                            ["Status"] = state,
                                                            ["Type"] = type,
                                                            ["Message"] = message
                                                        };
                                                        AddReport(detailObject);
                                                        log.Debug("检查完成");
                                                        return check;
                                                    }
                                                    else
                                                    {
                                                        // Example:
                                                        // GSDML-V2.33-Vendor-Product-20220902-153000 gives
                                                        // time 153000, and date 20220902 from the part
                                                        // before it.
                                                        date = items[Length - 2];
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Seven or more digits are taken as the date itself,
                                                // and time stays null. A seven-digit value then
                                                // fails the eight-digit date pattern below.
                                                date = timeAndDate;
                                            }

                                            // This can only happen in the time case, when the part
                                            // before the time is empty, e.g. ...-Product--153000.
                                            if (string.IsNullOrEmpty(date))
                                            {
                                                string fileNameValue = LanguageHelper.Translate("${GSD.Checker.FileName.DateNULL}");
                                                message = string.Format(fileNameValue, param, fileName);
                                                string fn = Path.GetFileName(param);
                                                JToken detailObject = new JObject
                                                {
                                                    ["FileName"] = fn,
                                                    ["Status"] = state,
                                                    ["Type"] = type,
                                                    ["Message"] = message
                                                };
                                                AddReport(detailObject);
                                            }
                                            else
                                            {
                                                // Accepts exactly eight digits as yyyyMMdd: year
                                                // 0001–9999, month 01–12, and the day limit of each
                                                // month. February 29 passes only in leap years, so
                                                // 20240229 and 20000229 pass while 20230229 and
                                                // 21000229 fail; 20220931 also fails because
                                                // September has 30 days.
                                                var dateRegex = new Regex(@"^(?:((\d{3}[1-9]|\d{2}[1-9]\d|\d[1-9]\d{2}|[1-9]\d{3})(((0[13578]|1[02])(0[1-9]|[12]\d|3[01]))|((0[469]|11)(0[1-9]|[12]\d|30))|(02(0[1-9]|[1]\d|2[0-8]))))|(((\d{2})(0[48]|[2468][048]|[13579][26])|((0[48]|[2468][048]|[3579][26])00))0229))$");
                                                if (!dateRegex.IsMatch(date))
                                                {
                                                    // The message gets the rejected date as its third
                                                    // argument, so the report can name it.
                                                    string fileNameValue = LanguageHelper.Translate("${GSD.Checker.FileName.DateError}");
                                                    message = string.Format(fileNameValue, param, fileName, date);
                                                    string fn = Path.GetFileName(param);
                                                    JToken detailObject = new JObject
                                                    {
                                                        ["FileName"] = fn,
                                                        ["Status"] = state,
                                                        ["Type"] = type,
                                                        ["Message"] = message
                                                    };
                                                    AddReport(detailObject);
                                                }
                                                else
                                                {
                                                    string gsd = null;
                                                    // Rebuilds the known prefix GSDML-<version>- and the
                                                    // suffix -<date>, or -<date>-<time> when a time was
                                                    // found. Both are then cut out of the name, leaving
                                                    // the vendor and product part.
                                                    StringBuilder gsdSB = new StringBuilder("GSDML");
                                                    gsdSB.Append("-");
                                                    gsdSB.Append(version);
                                                    gsdSB.Append("-");
                                                    gsd = gsdSB.ToString();

                                                    string all = null;
                                                    StringBuilder allSB = new StringBuilder("-");
                                                    allSB.Append(date);
                                                    if (!string.IsNullOrEmpty(time))
                                                    {
                                                        allSB.Append("-");
                                                        allSB.Append(time);
                                                    }
                                                    all = allSB.ToString();

                                                    // Replace removes every occurrence, not only the
                                                    // leading and trailing ones. Example:
                                                    // GSDML-V2.33-Hilscher-NetIOL_Master_0xF8F8_0046000-20220902,
                                                    // minus GSDML-V2.33- and -20220902, leaves
                                                    // Hilscher-NetIOL_Master_0xF8F8_0046000.
                                                    var vendorAndProduct = fileName.Replace(gsd, "").Replace(all, "");
                                                    if (string.IsNullOrEmpty(vendorAndProduct))
                                                    {
                                                        string fileNameValue = LanguageHelper.Translate("${GSD.Checker.FileName.VendorAndProductNULL}");
                                                        message = string.Format(fileNameValue, param, fileName);
                                                        string fn = Path.GetFileName(param);
                                                        JToken detailObject = new JObject
                                                        {
                                                            ["FileName"] = fn,
                                                            ["Status"] = state,
                                                            ["Type"] = type,
                                                            ["Message"] = message
                                                        };
                                                        AddReport(detailObject);
                                                    }
                                                    else if (!vendorAndProduct.Contains('-'))
                                                    {
                                                        string fileNameValue = LanguageHelper.Translate("${GSD.Checker.FileName.VendorAndProductError}");
                                                        message = string.Format(fileNameValue, param, fileName, vendorAndProduct);
                                                        string fn = Path.GetFileName(param);
                                                        JToken detailObject = new JObject
                                                        {
                                                            ["FileName"] = fn,
                                                            ["Status"] = state,
                                                            ["Type"] = type,
                                                            ["Message"] = message
                                                        };
                                                        AddReport(detailObject);
                                                    }
                                                    else if (vendorAndProduct.Contains("--"))
                                                    {
                                                        string fileNameValue = LanguageHelper.Translate("${GSD.Checker.FileName.VendorAndProductError}");
                                                        message = string.Format(fileNameValue, param, fileName, vendorAndProduct);
                                                        string fn = Path.GetFileName(param);
                                                        JToken detailObject = new JObject
                                                        {
                                                            ["FileName"] = fn,
                                                            ["Status"] = state,
                                                            ["Type"] = type,
                                                            ["Message"] = message
                                                        };
                                                        AddReport(detailObject);
                                                    }
                                                    else if (vendorAndProduct.StartsWith("-"))
                                                    {
                                                        string fileNameValue = LanguageHelper.Translate("${GSD.Checker.FileName.VendorAndProductError}");
                                                        message = string.Format(fileNameValue, param, fileName, vendorAndProduct);
                                                        string fn = Path.GetFileName(param);
                                                        JToken detailObject = new JObject
                                                        {
                                                            ["FileName"] = fn,
                                                            ["Status"] = state,
                                                            ["Type"] = type,
                                                            ["Message"] = message
                                                        };
                                                        AddReport(detailObject);
                                                    }
                                                    else if (vendorAndProduct.EndsWith("-"))
                                                    {
                                                        string fileNameValue = LanguageHelper.Translate("${GSD.Checker.FileName.VendorAndProductError}");
                                                        message = string.Format(fileNameValue, param, fileName, vendorAndProduct);
                                                        string fn = Path.GetFileName(param);
                                                        JToken detailObject = new JObject
                                                        {
                                                            ["FileName"] = fn,
                                                            ["Status"] = state,
                                                            ["Type"] = type,
                                                            ["Message"] = message
                                                        };
                                                        AddReport(detailObject);
                                                    }
                                                    else
                                                    {
                                                        // Reached only after every rule has passed. No
                                                        // report is posted for a valid name.
                                                        check = true;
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

            // Common exit for every branch except the two early returns in the time case.
            log.Debug("检查完成");
            return check;
        }



        /// <summary>
        /// Posts one report to /GSD/Check/AddReport. A failed request is only logged, so Check's
        /// result does not depend on whether the report was delivered.
        /// </summary>
        private void AddReport(JToken param)
        {
            log.Debug("调用GSD检查模块添加检查报告");

            ServerClient.CreateRequest("/GSD/Check/AddReport", param)
                .Success((object _) =>
                {
                    log.Debug("GSD检查模块成功添加检查报告");
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "GSD检查模块未能成功添加检查报告");
                })
                .Request();
        }
    }
}
