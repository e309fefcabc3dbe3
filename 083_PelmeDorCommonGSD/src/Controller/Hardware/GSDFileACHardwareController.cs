/*
 * Serves GetFilePath under "/Hardware/GSD/Installed", the same controller path as GetFileByName,
 * returning the injected service's string for the given parameter.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Service;
namespace PelmeDor.Common.GSD.Controller.Hardware
{
  [AppController("/Hardware/GSD/Installed")]
  public class GSDFileACHardwareController
  {
    [AppResource("GSDFileACHardwareService")]
    public IGSDFileACHardwareService FileService;
    [AppUri("GetFilePath")]
    public string GetFilePath([AppParameter] string param)
    {
      return this.FileService.GetFilePath(param);
    }
  }
}
