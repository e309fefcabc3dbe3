/*
 * Declares a data mapper that returns the ChannelGroupViewEntity list for a parent LOC module ID
 * as typed entities rather than JSON.
 */
using System.Collections.Generic;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao
{
    public interface IChannelGroupViewMapper
    {
        /// <summary>
        /// 根据父ID获取所有模块视图
        /// </summary>
        /// <param name="param">LOC模块ID</param>
        /// <returns>所有的模块视图</returns>
        List<ChannelGroupViewEntity> SeleteModuleList(string param);
    }
}
