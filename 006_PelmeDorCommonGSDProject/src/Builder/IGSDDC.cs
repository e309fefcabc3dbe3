/*
 * Contract with one parameterless step, implemented by GSDDCImpl, that loads the project's GSD
 * files.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Builder
{
    public interface IGSDDC
    {
        #region 构建GSD数据库目录

        /// <summary>
        /// 为项目反编译GSD文件
        /// </summary>
        void Decompile();

        #endregion
    }
}
