/*
 * Deletes a list of text references by sending the given string, untouched, to
 * /Text/DeleteReferenceList through the injected event server client. A null or empty string skips
 * the request, and the result is only logged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using static PelmeDor.Common.TRSM.TextResourceModule;

namespace PelmeDor.Common.TRSM.Service.Impl {

    [AppService(Name = "TextReferenceACService", Type = typeof(ITextReferenceACService))]
    public class TextReferenceACServiceImpl : ITextReferenceACService {

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        public void DeleteReferenceList(string param) {
            log.Debug("删除文本引用列表...");
            do {
                if (string.IsNullOrEmpty(param)) {
                    break;
                }
                log.Debug("调用数据库模块删除文本引用列表");
                // The string is not parsed here, so its format is whatever the receiving side of
                // /Text/DeleteReferenceList accepts.
                ServerClient.CreateRequest("/Text/DeleteReferenceList", param)
                   .Success((_) => {
                       log.Debug("数据库模块成功删除文本引用列表");
                   }
                   ).Error((ex) => {
                       log.Error(ex, "数据库模块未能成功删除文本引用列表");
                   }
                   ).Request();
            }
            while (false);
            log.Debug("删除完成");
        }

    }

}
