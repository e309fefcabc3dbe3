/*
 * Pooled bean contract that frees an object plainly, from the cache, or from a scope given by id.
 */
namespace Mimevan.Tools.App.Local
{
    public interface IAppPoolBean : IAppScopeBean, IAppCacheBean, IAppBean, IAppObject
    {
        void Free(object param);

        void FreeFromCache(object param);

        void FreeFromScope(object param, string scopeId);
    }
}
