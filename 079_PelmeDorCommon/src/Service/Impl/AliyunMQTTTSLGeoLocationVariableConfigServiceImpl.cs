/*
 * Returns the fixed TSL property definition for the device's geo-location as a JSON object. It
 * builds the JSON text piece by piece with a StringBuilder and parses it with JObject.Parse.
 * Because of this, every call yields a new object that callers can change freely. The property is
 * a struct of longitude, latitude, altitude and a coordinate system enum.
 */
using System;
using System.Text;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(
        Name = "AliyunMQTTTSLGeoLocationVariableConfigService",
        Type = typeof(IAliyunMQTTTSLGeoLocationVariableConfigService))]
    public class AliyunMQTTTSLGeoLocationVariableConfigServiceImpl : IAliyunMQTTTSLGeoLocationVariableConfigService
    {
        static Logger log = LogManager.GetCurrentClassLogger();
        
        public JToken GetVariable()
        {
            log.Debug("获取阿里云MQTT物模型地址位置信息变量...");
                        
            JToken variableJToken = null;

            // The indentation of the Append calls follows the JSON nesting, so each opening brace
            // or bracket needs a matching close further down. Commas between members must also be
            // kept by hand, or Parse throws.
            StringBuilder builder = new StringBuilder();
            builder.Append("{");
                builder.Append("\"identifier\":\"GeoLocation\",");
                builder.Append("\"name\":\"地理位置\",");
                // The access mode "r" is the same code as the AMValue of the read-only IO type.
                builder.Append("\"accessMode\":\"r\",");
                // The property is marked optional, so the definition does not require devices to
                // report it.
                builder.Append("\"required\":false,");
                builder.Append("\"dataType\":{");
                    builder.Append("\"type\":\"struct\",");
                    // specs here is an array of member fields, one object per struct member,
                    // unlike the object-valued specs of the members themselves.
                    builder.Append("\"specs\":[");
                    builder.Append("{");
                        builder.Append("\"identifier\":\"Longitude\",");
                        builder.Append("\"name\":\"经度\",");
                        builder.Append("\"dataType\":{");
                            builder.Append("\"type\":\"double\",");
                            builder.Append("\"specs\":{");
                                // min, max and step are written as JSON strings, not numbers, so
                                // readers get string tokens. Longitude runs from -180 to 180 in
                                // steps of 0.01.
                                builder.Append("\"min\":\"-180\",");
                                builder.Append("\"max\":\"180\",");
                                builder.Append("\"unit\":\"°\",");
                                builder.Append("\"unitName\":\"度\",");
                                builder.Append("\"step\":\"0.01\"");
                            builder.Append("}");
                        builder.Append("}");
                    builder.Append("},");
                    builder.Append("{");
                        builder.Append("\"identifier\":\"Latitude\",");
                        builder.Append("\"name\":\"纬度\",");
                        builder.Append("\"dataType\":{");
                            builder.Append("\"type\":\"double\",");
                            builder.Append("\"specs\":{");
                                // Latitude runs from -90 to 90, with the same unit and step as
                                // longitude.
                                builder.Append("\"min\":\"-90\",");
                                builder.Append("\"max\":\"90\",");
                                builder.Append("\"unit\":\"°\",");
                                builder.Append("\"unitName\":\"度\",");
                                builder.Append("\"step\":\"0.01\"");
                            builder.Append("}");
                        builder.Append("}");
                    builder.Append("},");
                    builder.Append("{");
                        builder.Append("\"identifier\":\"Altitude\",");
                        builder.Append("\"name\":\"海拔\",");
                        builder.Append("\"dataType\":{");
                            builder.Append("\"type\":\"double\",");
                            builder.Append("\"specs\":{");
                                // Altitude is limited to 0 through 9999 metres, so negative
                                // heights fall outside the declared range.
                                builder.Append("\"min\":\"0\",");
                                builder.Append("\"max\":\"9999\",");
                                builder.Append("\"unit\":\"m\",");
                                builder.Append("\"unitName\":\"米\",");
                                builder.Append("\"step\":\"0.01\"");
                            builder.Append("}");
                        builder.Append("}");
                    // The trailing comma separates this member from the last one; the
                    // CoordinateSystem object that follows ends without a comma because it closes
                    // the array.
                    builder.Append("},");
                    builder.Append("{");
                        builder.Append("\"identifier\":\"CoordinateSystem\",");
                        builder.Append("\"name\":\"坐标系统\",");
                        builder.Append("\"dataType\":{");
                        builder.Append("\"type\":\"enum\",");
                            builder.Append("\"specs\":{");
                                // For an enum type, specs maps each code to its label; here code
                                // "1" is WGS_84 and code "2" is GCJ_02.
                                builder.Append("\"1\":\"WGS_84\",");
                                builder.Append("\"2\":\"GCJ_02\"");
                            builder.Append("}");
                        builder.Append("}");
                    builder.Append("}");
                    builder.Append("]");
                builder.Append("}");
            builder.Append("}");

            // Parse throws if the text is malformed, so any edit to the appended pieces must keep
            // the JSON valid.
            variableJToken = JObject.Parse(builder.ToString());

            log.Debug("获取完成");

            return variableJToken;
        }
    }
}
