/*
 * Decides whether a path names a valid GSD file by chaining four tests: the path is not null or
 * empty, the file exists, the name checker accepts it, and the XSD checker accepts it. The &&
 * operators stop at the first failure, so the name and schema checkers run only on a path that
 * exists.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;

namespace PelmeDor.Common.GSD.Service.Impl
{
    /// <summary>
    /// GSD文件检查者实现类
    /// </summary>
    [AppService(
            Name = "GSDFileChecker",
            Type = typeof(IGSDFileChecker)
        )]
    public class GSDFileCheckerImpl : IGSDFileChecker
    {
        private readonly static NLog.Logger log = LogManager.GetCurrentClassLogger();

        #region 变量

        [AppResource("GSDFileNameChecker")]
        public IGSDFileNameChecker FileNameChecker;

        [AppResource("GSDXSDChecker")]
        public IGSDXSDChecker XSDChecker;

        #endregion

        #region IGSDFileChecker 成员

        /// <summary>
        /// 检查GSD文件是否合法
        /// </summary>
        /// <param name="param">GSD文件所在路径</param>
        /// <returns>GSD文件是否合法</returns>
        public bool Check(string param)
        {
            log.Debug("检查GSD文件是否合法...");

            // Starts false so that any failed test leaves the result false.
            bool isValidated = false;

            if (!string.IsNullOrEmpty(param)
                && File.Exists(param)
                && FileNameChecker.Check(param)
                && XSDChecker.Check(param))
            {
                isValidated = true;
            }

            log.Debug("检查完成");
            return isValidated;
        }

        #endregion
    }
}
