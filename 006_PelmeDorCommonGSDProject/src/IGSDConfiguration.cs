/*
 * Read-only access to the root folder path for project GSD files.
 */
using System;

namespace PelmeDor.Common.GSD.Project
{
    public interface IGSDConfiguration
    {
        #region 路径参数
        String GSDRootPath { get; }


        #endregion
    }
}
