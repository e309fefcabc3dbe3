/*
 * Holds one request's target Url and raw Data, and converts Data on demand to whatever type a
 * handler method expects. GetParameter(Type) tries these in order: return Data unchanged when its
 * type already fits, use Convert.ChangeType when both sides are IConvertible, and otherwise do a
 * JSON round trip through Newtonsoft.Json. Failures are logged and rethrown as ArgumentException.
 */
using System;
using System.Linq;
using System.Text;

namespace Mimevan.Tools.CSS.Local {
    internal class AppRequest : IAppRequest {

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        private string __Url;
        public string Url {
            get { return __Url; }
            set { __Url = value; }
        }

        private object __Data;
        public object Data {
            get { return __Data; }
            set { __Data = value; }
        }

        public object GetParameter() {
            return Data;
        }

        /// <summary>
        /// Example: Data 5 (int) with param long goes through ChangeType and returns 5L. Data "12"
        /// with param int also uses ChangeType, because string is IConvertible. Data "{\"A\":1}"
        /// with a class param is deserialized directly. Any other object is first serialized to
        /// JSON, then deserialized into param.
        /// </summary>
        public object GetParameter(Type param) {
            if (param == null) {
                throw new ArgumentNullException("无法获取需要转化的类型");
            } else {
                if (Data == null) {
                    return null;
                } else {
                    Type tmpStringType = typeof(String);
                    Type tmpType = Data.GetType();
                    Object tmpRes = null;
                    try {
                        if (param == tmpType) {
                            tmpRes = Data;
                        } else if (param.IsAssignableFrom(tmpType)) {
                            tmpRes = Data;
                        } else if (typeof(IConvertible).IsAssignableFrom(tmpType) && typeof(IConvertible).IsAssignableFrom(param)) {
                            tmpRes = System.Convert.ChangeType(Data, param);
                        } else {
                            string tmpData = null;
                            if (tmpType == tmpStringType) {
                                tmpData = Data as String;
                            } else {
                                tmpData = Newtonsoft.Json.JsonConvert.SerializeObject(Data);
                            }
                            // An empty string skips deserialization, so the result stays null
                            // instead of throwing.
                            if (tmpData != null && tmpData.Length > 0) {
                                tmpRes = Newtonsoft.Json.JsonConvert.DeserializeObject(tmpData, param);
                            }
                        }
                    } catch (Exception tmpEx) {
                        // Every conversion failure, from ChangeType or from JSON, is logged and
                        // rethrown as ArgumentException naming the source and target types, with
                        // the original exception as inner exception.
                        String tmpMsg = "无法将实参转化为形参的类型：[" + tmpType.FullName + "]=>[" + param.FullName + "]";
                        log.Error(tmpEx, "Error: " + tmpMsg);
                        throw new ArgumentException(tmpMsg, tmpEx);
                    }
                    return tmpRes;
                }
            }
        }

        /// <summary>
        /// A null Url appends nothing. Example: Url "a/b" and Data 5 give "RequestBody: {Url:
        /// a/b,\r\nParameter: 5}".
        /// </summary>
        public override string ToString() {
            StringBuilder tmpSb = new StringBuilder();
            tmpSb.Append("RequestBody: {Url: ");
            tmpSb.Append(Url);
            tmpSb.Append(",\r\n");
            tmpSb.Append("Parameter: ");
            if (Data != null) {
                tmpSb.Append(Data.ToString());
            } else {
                tmpSb.Append("NULL");
            }
            tmpSb.Append("}");
            return tmpSb.ToString();
        }

    }

}
