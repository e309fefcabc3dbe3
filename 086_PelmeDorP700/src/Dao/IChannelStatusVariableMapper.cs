/*
 * Declares a data mapper that deletes status variables for the given channel ID and returns
 * nothing.
 */
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao
{
    public interface IChannelStatusVariableMapper
    {
        /// <summary>
        /// 根据参数指定的ID删除状态变量
        /// </summary>
        /// <param name="param">通道ID</param>
        void DeleteVariableByParentId(string param);
    }
}
