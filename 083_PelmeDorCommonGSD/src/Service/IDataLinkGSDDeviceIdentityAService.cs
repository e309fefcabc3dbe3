/*
 * Adds one device identity from a parameter token and an identity token.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IDataLinkGSDDeviceIdentityAService
  {
    void AddIdentity(JToken addIdentityParam, JToken identityJToken);
  }
}
