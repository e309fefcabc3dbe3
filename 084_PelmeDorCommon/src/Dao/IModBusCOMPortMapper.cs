namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// ModBus串口信息
    /// </summary>
    public interface IModBusCOMPortMapper
    {

        /// <summary>
        /// 更新id对应组态件或数据库配置信息的配置项状态
        /// </summary>
        /// <param name="portId">id</param>
        /// <param name="enable">更新的状态</param>
        void UpdateEnableStatus(string portId, bool enable);

    }
}
