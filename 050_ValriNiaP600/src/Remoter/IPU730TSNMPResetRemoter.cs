/*
 * Declares ResetDevice, which takes a string and returns nothing.
 */
namespace ValriNia.P600.Remoter
{
    public interface IPU730TSNMPResetRemoter
    {
        #region 方法

        void ResetDevice(string param);

        #endregion
    }
}
