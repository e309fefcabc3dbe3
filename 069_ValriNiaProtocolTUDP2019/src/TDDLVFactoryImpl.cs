/*
 * Builds the device list view for the Network scan type. Generate reads ScanType and ScanInterface
 * from param, takes the TDDataGridView bean from the injected session, sets both values on it and
 * returns it.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using ValriNia.Protocol.TUDP2019.GUI;

namespace ValriNia.Protocol.TUDP2019
{
    [AppUIAttribute(Name = "TDDLVFactory", Type = typeof(ITDDLVFactory))]
    public class TDDLVFactoryImpl : ITDDLVFactory, IDisposable
    {
        #region 资源

        [AppResourceAttribute]
        public IAppSession AppSession;

        #endregion

        #region 全体属性

        public string ScanType
        {
            get
            {
                return "Network";
            }
        }

        #endregion

        #region 视图构建

        #region ITDDLVFactory 成员

        public ITDDLV Generate(JToken param)
        {
            // 扫描类型
            string scanType = param.Value<string>("ScanType");
            // 扫描接口
            string scanInterface = param.Value<string>("ScanInterface");

            // AppSession has to be injected and not yet cleared by Dispose; otherwise this line
            // throws a null reference exception.
            TDDataGridView tddView = AppSession.GetAppBean("TDDataGridView").GetValue<TDDataGridView>();
            tddView.ScanType = scanType;
            tddView.ScanInterface = scanInterface;

            return tddView;
        }

        #endregion
        #endregion

        #region IDisposable 成员

        public void Dispose()
        {
            this.AppSession = null;
        }

        #endregion

        #region 日志
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion
    }
}
