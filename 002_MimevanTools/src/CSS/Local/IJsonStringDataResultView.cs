/*
 * Result view contract that adds a generic Get returning T.
 */
namespace Mimevan.Tools.CSS.Local
{
    public interface IJsonStringDataResultView : IResultView
    {
        T Get<T>();
    }
}
