/*
 * Declares Scan, which takes a string, and parameterless Shutdown; neither returns a value.
 */
namespace ValriNia.P600.Remoter
{
    public interface IScanDeviceRemoter
    {
        #region 方法

        void Scan(string param);

        /// <summary>
        /// 关闭扫描
        /// </summary>
        void Shutdown();

        #endregion
    }
}
