/*
 * Declares a data mapper that returns the ChannelViewEntity list for a parent ID as typed entities
 * rather than JSON.
 */
using System.Collections.Generic;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao
{
    public interface IChannelViewMapper
    {
        /// <summary>
        /// 根据父ID获取指定的所有通道
        /// </summary>
        /// <param name="param">LOC模块ID</param>
        /// <returns>指定的通道</returns>
        List<ChannelViewEntity> SelectChannelList(string param);
    }
}
