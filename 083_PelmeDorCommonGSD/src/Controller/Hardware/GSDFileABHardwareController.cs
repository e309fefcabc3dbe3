/*
 * Serves GetFileByName under "/Hardware/GSD/Installed", passing the name string to the injected
 * FileService and returning its JSON as is. It shares that path with the GetFilePath controller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Service;
namespace PelmeDor.Common.GSD.Controller.Hardware
{
  [AppController("/Hardware/GSD/Installed")]
  public class GSDFileABHardwareController
  {
    [AppResource("GSDFileABHardwareService")]
    public IGSDFileABHardwareService FileService;
    [AppUri("GetFileByName")]
    public JToken GetFileByName([AppParameter] string param)
    {
      return this.FileService.GetFileByName(param);
    }
  }
}
