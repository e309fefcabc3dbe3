/*
 * Carries one endpoint call's result: the request Url, a status Code and the returned Data.
 * BaseAppEndPoint sets Code 200 with the method's return value, or Code 500 with the caught
 * exception as Data.
 */
using System.Linq;
using System.Text;

namespace Mimevan.Tools.CSS.Local {
    internal class AppResponse : IAppResponse {

        private string __Url;
        public string Url {
            get { return __Url; }
            set { __Url = value; }
        }

        private int __Code;
        public int Code {
            get { return __Code; }
            set { __Code = value; }
        }

        private object __Data;
        public object Data {
            get { return __Data; }
            set { __Data = value; }
        }

        /// <summary>
        /// Data is rendered through its own ToString, so a failed call shows the exception text
        /// here; null Data shows "NULL".
        /// </summary>
        public override string ToString() {
            StringBuilder tmpSb = new StringBuilder();
            tmpSb.Append("ResponseBody: {Url: ");
            tmpSb.Append(Url);
            tmpSb.Append(",\r\n");
            tmpSb.Append("Data: ");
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
