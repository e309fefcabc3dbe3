/*
 * Contract for clearing cached module data selected through one string parameter.
 */
using System;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IDataLinkGSDModuleBCacheReleaser
    {
        /// <summary>
        /// 根据需求删除模块缓存
        /// </summary>
        /// <param name="param"></param>
        void DeleteBuffer(String param);
    }
}
