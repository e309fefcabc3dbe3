/*
 * Declares Startup, which takes a string parameter and returns nothing.
 */
namespace ValriNia.P600.Remoter
{
    public interface ITNTPRemoter
    {
        #region 方法

        /// <param name="param">描述参数</param>
        void Startup(string param);

        #endregion
    }
}
