/*
 * Builds a protocol description ready for connection use from a stored Aliyun MQTT protocol
 * record. It fetches the record over the bus route /MQTT/Aliyun/GetProtocolByParentId, which
 * AliyunMQTTProtocolController serves. It then decrypts the device secret in place and adds an
 * ArgumentList built from the product key and device name. When nothing is found, it logs an error
 * and returns null.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.Encryption;
using TorvoLin;
using TorvoLin.Common.TATK;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;


namespace PelmeDor.Common.Builder.Impl
{
    [AppService(
        Name = "AliyunMQTTProtocolBuilder",
        Type = typeof(IAliyunMQTTProtocolBuilder))]
    public class AliyunMQTTProtocolBuilderImpl : IAliyunMQTTProtocolBuilder
    {
        static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource()]
        public IEventServerClient ServerClient;

        [AppResource("Encryptor")]
        public IEncryptor Encryptor;
                
        public JToken GetProtocolByParentId(string param) 
        {
            log.Debug("获取阿里云MQTT协议...");
            
            JToken protocolJToken = null;

            log.Debug("调用数据库模块获取阿里云MQTT协议");
            // The Success callback keeps the result only if it is a JToken; any other type, or an
            // error that is only logged, leaves protocolJToken null.
            ServerClient.CreateRequest("/MQTT/Aliyun/GetProtocolByParentId",param)
                .Success(delegate(object protocolObject) 
                {
                    log.Debug("数据库模块成功获取阿里云MQTT协议");
                    protocolJToken = protocolObject as JToken;
                })
                .Error(delegate(Exception ex) 
                {
                    log.Error(ex, "数据库模块未能成功获取阿里云MQTT协议");
                })
                .Request();

            if (protocolJToken != null) 
            {                
                //对密文进行解密
                string deviceSecret = protocolJToken.Value<string>("DeviceSecret");
                // A null or empty secret is left as stored, and only non-empty values are passed
                // to Decrypt with the "AliyunMQTT" key name.
                if (deviceSecret != null && deviceSecret.Length > 0) 
                {
                    deviceSecret = Encryptor.Decrypt(deviceSecret,"AliyunMQTT");
                    protocolJToken["DeviceSecret"] = deviceSecret;
                }

                //设置协议参数列表
                string productKey = protocolJToken.Value<string>("ProductKey");
                string deviceName = protocolJToken.Value<string>("DeviceName");
                // The order is fixed with product key first, then device name. For example,
                // ProductKey "a1" and DeviceName "dev" give ["a1","dev"], and a missing key gives
                // a null entry in its place.
                List<string> argumentList = new List<string>();
                argumentList.Add(productKey);
                argumentList.Add(deviceName);
                JArray argumentArray = JArray.FromObject(argumentList);
                protocolJToken["ArgumentList"] = argumentArray;
            }
            else 
            {
                // A null result from the route and a failed request reach this branch the same
                // way.
                log.Error("无法获取阿里云MQTT协议");
            }

            log.Debug("获取完成");

            return protocolJToken;
        }        
    }
}
