/*
 * A lock handle exposing a name, an id and a Mutex to wait on.
 */
using System.Threading;
namespace PelmeDor.Common.GSD
{
  public interface IGSDLock
  {
    string Name { get; }

    string Id { get; }

    Mutex Mutex { get; }
  }
}
