/*
 * Derives a restricted global name for a submodule from the primary-language GSD text that the
 * business module returns for the given reference. The text is accepted only when it is non-empty,
 * at most ten characters long, and made of letters, digits, '-' or '_'. It is then prefixed with
 * '_', and suffixed with '_' if it ends in a digit. Any other case returns null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System.Text;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetSubModuleCALVOMEXNameHelper", Type = typeof(IDataLinkProfiNetSubModuleCALVOMEXNameHelper))]
    public class DataLinkProfiNetSubModuleCALVOMEXNameHelperImpl : IDataLinkProfiNetSubModuleCALVOMEXNameHelper
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 获取PROFINET子模块的全局名称
        /// </summary>
        /// <param name="param">GSD子模块ID</param>
        /// <returns>PROFINET子模块的全局名称</returns>
        public string GetName(string param)
        {
            log.Debug("获取PROFINET子模块的全局名称...");

            // Stays null unless every check below passes.
            string calvomexName = null;

            log.Debug("调用业务模块获取项目的GSD子模块的名称");
            string gsdName = null;
            ServerClient
                    .CreateRequest("/Business/Project/GSD/Language/Primary/GetTextByReference", param)
                    .Success(gsdNameObject =>
                    {
                        log.Debug("业务模块成功获取项目的GSD子模块的名称");
                        gsdName = gsdNameObject as string;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "业务模块未能成功获取项目的GSD子模块的名称");
                    })
                    .Request();

            if (!string.IsNullOrEmpty(gsdName))
            {
                int gsdNameLength = gsdName.Length;
                // Names longer than ten characters get no result. The limit applies before the
                // prefix and suffix are added, so the output can be up to twelve characters.
                if (gsdNameLength <= 10)
                {
                    bool invalidFlag = false;
                    // char.IsLetterOrDigit also accepts non-ASCII letters and digits, so such
                    // characters pass this check.
                    foreach (char charAt in gsdName)
                    {
                        if (char.IsLetterOrDigit(charAt))
                        {
                            continue;
                        }
                        if (charAt == '-')
                        {
                            continue;
                        }
                        if (charAt == '_')
                        {
                            continue;
                        }
                        invalidFlag = true;
                    }

                    if (!invalidFlag)
                    {
                        StringBuilder gsdNameBuilder = new StringBuilder("_");
                        gsdNameBuilder.Append(gsdName);
                        int lastIndex = gsdNameLength - 1;
                        char lastChar = gsdName[lastIndex];
                        // Examples: "ET200" becomes "_ET200_" and "IM-A" becomes "_IM-A", while
                        // "Module 1" returns null because of the space.
                        if (char.IsDigit(lastChar))
                        {
                            gsdNameBuilder.Append("_");
                        }

                        calvomexName = gsdNameBuilder.ToString();
                    }
                }
            }

            log.Debug("获取完成");

            return calvomexName;
        }
    }
}
