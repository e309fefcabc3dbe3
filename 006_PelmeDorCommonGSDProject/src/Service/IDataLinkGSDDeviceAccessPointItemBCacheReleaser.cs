/*
 * Contract for clearing cached device access point submodule data, chosen by a single string
 * parameter.
 */
using System;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IDataLinkGSDDeviceAccessPointItemBCacheReleaser
    {
        /// <summary>
        /// 根据需求删除设备接入点子模块缓存
        /// </summary>
        /// <param name="param"></param>
        void DeleteBuffer(String param);
    }
}
