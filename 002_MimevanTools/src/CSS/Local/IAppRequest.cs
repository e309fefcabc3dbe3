/*
 * Request contract with a URL and a parameter, read either untyped or for a given Type.
 */
using System;

namespace Mimevan.Tools.CSS.Local
{
    public interface IAppRequest
    {
        string Url { get; }

        object GetParameter();

        object GetParameter(Type param);
    }
}
