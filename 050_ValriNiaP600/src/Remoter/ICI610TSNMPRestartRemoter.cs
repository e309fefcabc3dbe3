/*
 * Declares RestartDevice, which takes a string and returns nothing.
 */
namespace ValriNia.P600.Remoter
{
    public interface ICI610TSNMPRestartRemoter
    {
        #region 方法

        void RestartDevice(string param);

        #endregion
    }
}
