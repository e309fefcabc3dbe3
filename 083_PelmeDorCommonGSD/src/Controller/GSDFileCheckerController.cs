/*
 * Answers /GSD/File/Check with the Boolean the GSDFileChecker resource returns for the given
 * string, and adds no checks of its own.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Controller
{
    /// <summary>
    /// 检查文件
    /// </summary>
    [AppController("/GSD/File")]
    public class GSDFileCheckerController
    {
        [AppResource("GSDFileChecker")]
        public Service.IGSDFileChecker FileChecker;

        [AppUri("Check")]
        public Boolean Check([AppParameter] String param)
        {
            return FileChecker.Check(param);
        }
    }
}
