/*
 * Top-level application contract: start, stop and fetch services by name and type.
 */
namespace TorvoLin
{
    /// <summary>
    /// 应用程序顶级接口
    /// </summary>
    public interface ITApp
    {
        void Startup();

        void Shutdown();

        T GetService<T>(string name);
    }
}
