/*
 * Read-only result contract with an integer code, a string info and untyped data.
 */
namespace Mimevan.Tools.CSS.Local
{
    public interface IResultView
    {
        int Code { get; }

        string Info { get; }

        object Data { get; }
    }
}
