/*
 * Generic contract that exposes a settable parent reference of type T.
 */
namespace Mimevan.Tools.App.Local
{
    public interface IAppChildren<T>
    {
        T AppParent { get; set; }
    }
}
