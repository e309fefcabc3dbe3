/*
 * Plain holder for a response's status Code, Info text and Data payload, whose ToString gives a
 * multi-line summary.
 */
using System;
using System.Text;

namespace Mimevan.Tools.CSS.Local
{
    /// <summary>
    /// 服务器响应的功能结果的基类
    /// </summary>
    public class BaseResultView : IResultView
    {
        public int Code { get => __Code; set => __Code = value; }
        public string Info { get => __Info; set => __Info = value; }
        public object Data { get => __Data; set => __Data = value; }

        private Int32 __Code;
        private String __Info;
        private Object __Data;

        public override string ToString()
        {
            // For Code 200, Info "ok" and null Data this yields "Code: 200,\r\nInfo: ok,\r\nData:
            // NULL". A null Info appends nothing after "Info: ".
            StringBuilder buffer = new StringBuilder("Code: ");
            buffer.Append(Code.ToString());
            buffer.Append(",\r\n");
            buffer.Append("Info: ");
            buffer.Append(Info);
            buffer.Append(",\r\n");
            buffer.Append("Data: ");
            if (Data != null)
            {
                buffer.Append(Data.ToString());
            }
            else
            {
                buffer.Append("NULL");
            }
            return buffer.ToString();
        }
    }
}
