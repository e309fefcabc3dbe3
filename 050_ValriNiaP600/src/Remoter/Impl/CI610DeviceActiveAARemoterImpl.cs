/*
 * Reads a device's activation details over SNMP v2c and returns them as JSON. GetStatus builds a
 * task instance with a main worker, and a UI worker unless ShowUI is false, then runs it. Under
 * the instance's task lock, it stores the IP address as a resource. The five private helpers then
 * each read that address back and fetch one value in a fixed order: status, activation time,
 * expiration time, remaining time and code. Each helper reports a failed lookup through an Error
 * flag in its JObject, and GetStatus stops the chain at the first one set. Once the lock is held,
 * the task status ends as Stop on an answer and as Error otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using TorvoLin.Common.TATK;

using Lextm.SharpSnmpLib.Messaging;
using System.Net;
using Lextm.SharpSnmpLib;


namespace ValriNia.P600.Remoter.Impl
{
    [AppService(Name = "CI610DeviceActiveAARemoter", Type= typeof(ICI610DeviceActiveAARemoter))]
    public class CI610DeviceActiveAARemoterImpl: ICI610DeviceActiveAARemoter
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns null when param is null, IPAddress is missing or empty, no task lock or
        /// ResourceWorker is found, or any query fails. It returns a JObject holding only Status
        /// when the device reports "Unenabled". Otherwise it returns Status, ActiveTime,
        /// ExpirationTime, RemainingTime and Code.
        /// </summary>
        public JToken GetStatus(JToken param)
        {
          log.Debug("获取设备激活状态...");

          JToken result = null;

          if(param != null)
          {
            string strIPAddress = param.Value<string>("IPAddress");
            if(!string.IsNullOrEmpty(strIPAddress))
            {
              // ShowUI defaults to true and is only read when present as a JValue, so a request
              // with just IPAddress shows the progress page, while adding "ShowUI": false skips
              // the UI worker.
              var showUI = true;

              JValue jvShowUI = param["ShowUI"] as JValue;
              if(jvShowUI != null)
              {
                showUI = jvShowUI.Value<bool>();
              }

              var ttInst = new TTInstanceImpl();
              if(showUI)
              {
                var addlog_worker = new TTUIWorkerImpl();
                addlog_worker.OnCreateUI = () => { return new DeviceActiveATaskPage(); };
                ttInst.AddObject(addlog_worker);
              }

              var mainworker = new TTMainWorkerImpl();
              ttInst.AddObject(mainworker);

              // The instance is run before the lock is looked up; if no lock comes back, the
              // running instance is shut down and null is returned without any SNMP query.
              ttInst.Run();

              var taskLock = TTLockHelper.GetTaskLock(ttInst);
              if(taskLock == null)
              {
                ttInst.Shutdown();
              }
              else
              {
                // All SNMP queries run while this lock is held, and each Get call can wait up to
                // 3000 ms before giving up.
                lock(taskLock)
                {
                  // Stays true on every failure path so the task is marked Error at the end; only
                  // the Unenabled branch and the full success branch clear it.
                  var reset_device_status = true;
                  TTResourceWorkerImpl resourceWorker;
                  if(ttInst.TryGetObject<TTResourceWorkerImpl>("ResourceWorker", out resourceWorker))
                  {
                    // Must come before the helpers, because each one reads the address back from
                    // ttInst's resources through TTResourceHelper.GetResource rather than taking
                    // it as an argument.
                    resourceWorker.AddResource<string>("IPAddress", new TTManagedResourceImpl<string>(strIPAddress));

                    var status_jt = GetActiveStatus(ttInst);
                    if(status_jt != null)
                    {
                      var error = status_jt.Value<bool>("Error");
                      if(!error)
                      {
                        var status_value = status_jt.Value<string>("Status");
                        // For "Unenabled", no other value is queried; the result carries only
                        // Status and the task is stopped instead of marked Error.
                        if(status_value == "Unenabled")
                        {
                          reset_device_status = false;

                          var jobjResult = new JObject();
                          jobjResult["Status"] = status_value;
                          result = jobjResult;

                          ttInst.UpdateStatus("Stop");
                        }
                        else
                        {
                          // Each later query runs only if the one before returned Error false, so
                          // a failure partway leaves result null even though earlier values were
                          // read.
                          var active_time_jt = GetActiveTime(ttInst);
                          if(active_time_jt != null)
                          {
                            bool active_time_error = active_time_jt.Value<bool>("Error");
                            if(!active_time_error)
                            {
                              // ActiveTime and ExpirationTime arrive as DateTime.ToBinary longs
                              // and RemainingTime as TimeSpan ticks; decode them with
                              // DateTime.FromBinary and new TimeSpan(ticks).
                              var active_time_value = active_time_jt.Value<long>("ActiveTime");

                              var expiration_time_jt = GetExpirationTime(ttInst);
                              if(expiration_time_jt != null)
                              {
                                bool expiration_time_error = expiration_time_jt.Value<bool>("Error");
                                if(!expiration_time_error)
                                {
                                  var expiration_time_value = expiration_time_jt.Value<long>("ExpirationTime");

                                  var remaining_time = GetRemainingTime(ttInst);
                                  if(remaining_time != null)
                                  {
                                    bool remaining_time_error = remaining_time.Value<bool>("Error");
                                    if(!remaining_time_error)
                                    {
                                      var remaining_time_value = remaining_time.Value<long>("RemainingTime");

                                      var active_code_jt = GetActiveCode(ttInst);
                                      if(active_code_jt != null)
                                      {
                                        var active_code_error = active_code_jt.Value<bool>("Error");
                                        if(!active_code_error)
                                        {
                                          var active_code_value = active_code_jt.Value<string>("Code");

                                          reset_device_status = false;

                                          var jobjResult = new JObject();
                                          jobjResult["Status"] = status_value;
                                          jobjResult["ActiveTime"] = active_time_value;
                                          jobjResult["ExpirationTime"] = expiration_time_value;
                                          jobjResult["RemainingTime"] = remaining_time_value;
                                          jobjResult["Code"] = active_code_value;
                                          result = jobjResult;

                                          ttInst.UpdateStatus("Stop");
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

                  if(reset_device_status)
                  {
                    ttInst.UpdateStatus("Error");
                  }
                }
              }
            }
          }

          log.Debug("获取完成");

          return result;
        }

        /// <summary>
        /// Asks the device's SNMP agent on UDP port 161 for one OID, using a fixed v2c community
        /// string and a 3000 ms timeout. The result holds Error and Status, and Status stays null
        /// unless the value came back as an OctetString.
        /// </summary>
        private JToken GetActiveStatus(object param)
        {
          JToken result = null;

          var error = true;
          string value = null;

          var strIPAddress = TTResourceHelper.GetResource<string>(param, "IPAddress");
          if(string.IsNullOrEmpty(strIPAddress))
          {
            // Every failure jumps to finish with error still true and value at its default, so
            // parse and SNMP exceptions become an Error result instead of reaching GetStatus.
            goto finish;
          }

          IPAddress address = null;
          try
          {
            // IPAddress.Parse throws FormatException on malformed text; it is logged and turned
            // into an Error result.
            address = IPAddress.Parse(strIPAddress);
          }
          catch(Exception e)
          {
            log.Error(e, $"IP地址不合法: IPAddress: {strIPAddress}");
            goto finish;
          }

          IList<Variable> vars = null;
          try
          {
            vars = Messenger.Get(VersionCode.V2, new IPEndPoint(address, 161),
                          new OctetString("sytavik"),
                          new List<Variable> { new Variable(new ObjectIdentifier("1.3.6.1.4.1.99619.3.6.6.1")) }, 3000);
          }
          catch(Exception e)
          {
            log.Error(e, $"无法获取设备的激活状态");
            goto finish;
          }

          // A missing or empty response list, a null first variable or a variable without data all
          // count as errors; only the first variable is read.
          if(vars == null) goto finish;
          if(vars.Count<1) goto finish;

          var item = vars[0];
          if(item == null) goto finish;

          var item_data = item.Data;
          if(item_data == null) goto finish;

          var item_type = item_data.TypeCode;

          if(item_type == SnmpType.OctetString)
          {
            var os = item_data as OctetString;
            if(os == null) goto finish;

            // Bytes are decoded as UTF-8; any SNMP type other than OctetString falls to finish as
            // an error.
            value = os.ToString(Encoding.UTF8);
          }
          else goto finish;

          error = false;

        finish:
          result = new JObject();
          result["Error"] = error;
          result["Status"] = value;
          return result;
        }

        /// <summary>
        /// Same query pattern as GetActiveStatus against the next OID, but the value is read as
        /// seconds since the Unix epoch, turned into a local DateTime and returned as its ToBinary
        /// long.
        /// </summary>
        private JToken GetActiveTime(object param)
        {
          JToken result = null;

          var error = true;
          long value = 0;

          var strIPAddress = TTResourceHelper.GetResource<string>(param, "IPAddress");
          if(string.IsNullOrEmpty(strIPAddress))
          {
            goto finish;
          }

          IPAddress address = null;
          try
          {
            address = IPAddress.Parse(strIPAddress);
          }
          catch(Exception e)
          {
            log.Error(e, $"IP地址不合法: IPAddress: {strIPAddress}");
            goto finish;
          }

          IList<Variable> vars = null;
          try
          {
            vars = Messenger.Get(VersionCode.V2, new IPEndPoint(address, 161),
                          new OctetString("sytavik"),
                          new List<Variable> { new Variable(new ObjectIdentifier("1.3.6.1.4.1.99619.3.6.6.2")) }, 3000);
          }
          catch(Exception e)
          {
            log.Error(e, $"无法获取设备的激活时间");
            goto finish;
          }

          if(vars == null) goto finish;
          if(vars.Count < 1) goto finish;

          var item = vars[0];
          if(item == null) goto finish;

          var item_data = item.Data;
          if(item_data == null) goto finish;

          var item_type = item_data.TypeCode;

          if(item_type == SnmpType.Integer32)
          {
            var os = item_data as Integer32;
            if(os == null) goto finish;
            int ss_value = os.ToInt32();

            // Example: 86400 adds one day to the UTC epoch. ToLocalTime then shifts it to the
            // machine's zone, and ToBinary packs the ticks together with the Local kind into one
            // long.
            double ss = Convert.ToDouble(ss_value);

            var startTime = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            value = startTime.AddSeconds(ss).ToLocalTime().ToBinary();
          }
          else if(item_type == SnmpType.TimeTicks)
          {
            var os = item_data as TimeTicks;
            if(os == null) goto finish;
            // TimeTicks goes through the same seconds-from-epoch conversion as Integer32 here,
            // using its unsigned value.
            uint ss_value = os.ToUInt32();

            double ss = Convert.ToDouble(ss_value);

            var startTime = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            value = startTime.AddSeconds(ss).ToLocalTime().ToBinary();
          }
          else goto finish;

          error = false;

        finish:
          result = new JObject();
          result["Error"] = error;
          result["ActiveTime"] = value;
          return result;
        }

        /// <summary>
        /// Matches GetActiveTime line for line except for the OID, the log text and the
        /// ExpirationTime key, so a change to the time conversion has to be made in both.
        /// </summary>
        private JToken GetExpirationTime(object param)
        {
          JToken result = null;

          var error = true;
          long value = 0;

          var strIPAddress = TTResourceHelper.GetResource<string>(param, "IPAddress");
          if(string.IsNullOrEmpty(strIPAddress))
          {
            goto finish;
          }

          IPAddress address = null;
          try
          {
            address = IPAddress.Parse(strIPAddress);
          }
          catch(Exception e)
          {
            log.Error(e, $"IP地址不合法: IPAddress: {strIPAddress}");
            goto finish;
          }

          IList<Variable> vars = null;
          try
          {
            vars = Messenger.Get(VersionCode.V2, new IPEndPoint(address, 161),
                          new OctetString("sytavik"),
                          new List<Variable> { new Variable(new ObjectIdentifier("1.3.6.1.4.1.99619.3.6.6.3")) }, 3000);
          }
          catch(Exception e)
          {
            log.Error(e, $"无法获取设备的激活过期时间");
            goto finish;
          }

          if(vars == null) goto finish;
          if(vars.Count < 1) goto finish;

          var item = vars[0];
          if(item == null) goto finish;

          var item_data = item.Data;
          if(item_data == null) goto finish;

          var item_type = item_data.TypeCode;

          if(item_type == SnmpType.Integer32)
          {
            var os = item_data as Integer32;
            if(os == null) goto finish;
            int ss_value = os.ToInt32();

            double ss = Convert.ToDouble(ss_value);

            var startTime = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            value = startTime.AddSeconds(ss).ToLocalTime().ToBinary();
          }
          else if(item_type == SnmpType.TimeTicks)
          {
            var os = item_data as TimeTicks;
            if(os == null) goto finish;
            uint ss_value = os.ToUInt32();

            double ss = Convert.ToDouble(ss_value);

            var startTime = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            value = startTime.AddSeconds(ss).ToLocalTime().ToBinary();
          }
          else goto finish;

          error = false;

        finish:
          result = new JObject();
          result["Error"] = error;
          result["ExpirationTime"] = value;
          return result;
        }

        /// <summary>
        /// Reads a duration instead of a point in time. The seconds value becomes TimeSpan ticks at
        /// 10,000,000 per second, so 3600 yields 36,000,000,000.
        /// </summary>
        private JToken GetRemainingTime(object param)
        {
          JToken result = null;

          var error = true;
          long value = 0;

          var strIPAddress = TTResourceHelper.GetResource<string>(param, "IPAddress");
          if(string.IsNullOrEmpty(strIPAddress))
          {
            goto finish;
          }

          IPAddress address = null;
          try
          {
            address = IPAddress.Parse(strIPAddress);
          }
          catch(Exception e)
          {
            log.Error(e, $"IP地址不合法: IPAddress: {strIPAddress}");
            goto finish;
          }

          IList<Variable> vars = null;
          try
          {
            vars = Messenger.Get(VersionCode.V2, new IPEndPoint(address, 161),
                          new OctetString("sytavik"),
                          new List<Variable> { new Variable(new ObjectIdentifier("1.3.6.1.4.1.99619.3.6.6.4")) }, 3000);
          }
          catch(Exception e)
          {
            log.Error(e, $"无法获取设备的剩余激活时间");
            goto finish;
          }

          if(vars == null) goto finish;
          if(vars.Count < 1) goto finish;

          var item = vars[0];
          if(item == null) goto finish;

          var item_data = item.Data;
          if(item_data == null) goto finish;

          var item_type = item_data.TypeCode;

          if(item_type == SnmpType.Integer32)
          {
            var os = item_data as Integer32;
            if(os == null) goto finish;
            int ss_value = os.ToInt32();

            double ss = Convert.ToDouble(ss_value);

            value = TimeSpan.FromSeconds(ss).Ticks;
          }
          else if(item_type == SnmpType.TimeTicks)
          {
            var os = item_data as TimeTicks;
            if(os == null) goto finish;
            uint ss_value = os.ToUInt32();

            double ss = Convert.ToDouble(ss_value);

            value = TimeSpan.FromSeconds(ss).Ticks;
          }
          else goto finish;

          error = false;

        finish:
          result = new JObject();
          result["Error"] = error;
          result["RemainingTime"] = value;
          return result;
        }

        /// <summary>
        /// Same query pattern against the last OID; the Code string is taken from an OctetString as
        /// UTF-8 when possible.
        /// </summary>
        private JToken GetActiveCode(object param)
        {
          JToken result = null;

          var error = true;
          string value = null;

          var strIPAddress = TTResourceHelper.GetResource<string>(param, "IPAddress");
          if(string.IsNullOrEmpty(strIPAddress))
          {
            goto finish;
          }

          IPAddress address = null;
          try
          {
            address = IPAddress.Parse(strIPAddress);
          }
          catch(Exception e)
          {
            log.Error(e, $"IP地址不合法: IPAddress: {strIPAddress}");
            goto finish;
          }

          IList<Variable> vars = null;
          try
          {
            vars = Messenger.Get(VersionCode.V2, new IPEndPoint(address, 161),
                          new OctetString("sytavik"),
                          new List<Variable> { new Variable(new ObjectIdentifier("1.3.6.1.4.1.99619.3.6.6.5")) }, 3000);
          }
          catch(Exception e)
          {
            log.Error(e, $"无法获取设备的激活码");
            goto finish;
          }

          if(vars == null) goto finish;
          if(vars.Count < 1) goto finish;

          var item = vars[0];
          if(item == null) goto finish;

          var item_data = item.Data;
          if(item_data == null) goto finish;

          var item_type = item_data.TypeCode;

          if(item_type == SnmpType.OctetString)
          {
            var os = item_data as OctetString;
            if(os == null) goto finish;

            value = os.ToString(Encoding.UTF8);
          }
          else
          {
            // Unlike GetActiveStatus, any other SNMP type still counts as success here, with Code
            // taken from the data's ToString.
            value = item_data.ToString();
          }

          error = false;

        finish:
          result = new JObject();
          result["Error"] = error;
          result["Code"] = value;
          return result;
        }
    }
}
