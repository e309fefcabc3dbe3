/*
 * Contract for deleting a list of GSD files, with a JSON token in and out.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Actuator
{
  public interface IDeleteGSDFileListActuator
  {
    JToken DeleteFileList(JToken param);
  }
}
