/*
 * Declares Startup, which takes a string and returns a long.
 */
namespace ValriNia.P600.Remoter
{
    using Newtonsoft.Json.Linq;

    public interface ICI610TSNMPNTPARemoter
    {
        #region 方法

        long Startup(string param);

        #endregion
    }
}
