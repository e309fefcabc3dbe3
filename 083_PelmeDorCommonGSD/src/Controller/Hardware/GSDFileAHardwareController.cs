/*
 * Serves GetFile under "/Hardware/GSD", forwarding the string parameter to the injected
 * IGSDFileAHardwareService and returning its JSON unchanged.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Service;
namespace PelmeDor.Common.GSD.Controller.Hardware
{
  [AppController("/Hardware/GSD")]
  public class GSDFileAHardwareController
  {
    [AppResource("GSDFileAHardwareService")]
    public IGSDFileAHardwareService FileService;
    [AppUri("GetFile")]
    public JToken GetFile([AppParameter] string param)
    {
      return this.FileService.GetFile(param);
    }
  }
}
