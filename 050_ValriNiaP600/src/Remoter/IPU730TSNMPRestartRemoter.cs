/*
 * Declares RestartDevice, which takes a string and returns nothing.
 */
namespace ValriNia.P600.Remoter
{
    public interface IPU730TSNMPRestartRemoter
    {
        #region 方法

        void RestartDevice(string param);

        #endregion
    }
}
