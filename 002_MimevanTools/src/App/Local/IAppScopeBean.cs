/*
 * Bean contract that reads a value from a scope by string, either untyped or as T.
 */
namespace Mimevan.Tools.App.Local
{
    public interface IAppScopeBean : IAppCacheBean, IAppBean, IAppObject
    {
        object GetValueFromScope(string param);

        T GetValueFromScope<T>(string param);
    }
}
