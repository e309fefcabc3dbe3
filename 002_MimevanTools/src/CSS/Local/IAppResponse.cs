/*
 * Mutable response contract that carries a URL, an integer code and untyped data.
 */
namespace Mimevan.Tools.CSS.Local
{
    public interface IAppResponse
    {
        string Url { get; set; }

        int Code { get; set; }

        object Data { get; set; }
    }
}
