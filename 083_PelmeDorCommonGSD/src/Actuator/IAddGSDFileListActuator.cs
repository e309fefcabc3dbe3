/*
 * Contract for adding a list of GSD files, with a JSON token in and out.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Actuator
{
  public interface IAddGSDFileListActuator
  {
    JToken AddFileList(JToken param);
  }
}
