/*
 * Adds short and typed forms of the IEventServerClient request calls. A request without a
 * parameter passes null, and a typed success callback gets the untyped data cast to T. Each form
 * returns what the wrapped call returns, so calls still chain.
 */
using System;

namespace Mimevan.Tools.CSS.Local
{
    /// <summary>
    /// The short and typed forms of the request calls.
    /// </summary>
    public static class EventServerClientExtensions
    {
        public static IEventServerClient CreateRequest(this IEventServerClient client, string uri)
        {
            return client.CreateRequest(uri, null);
        }

        public static IEventServerClient CreateRequest<T>(this IEventServerClient client, string uri, T param)
        {
            return client.CreateRequest(uri, param);
        }

        public static IEventServerClient Success<T>(this IEventServerClient client, Action<T> action)
        {
            // The cast throws InvalidCastException when the data is not a T, and it throws where
            // the success callback is invoked.
            return client.Success(data => action((T)data));
        }
    }
}
