/*
 * Serves GetFileList under "/Hardware/GSD/Scanner", handing the string parameter to the injected
 * IGSDFileBCHardwareService and returning its JSON result without further processing.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Service;
namespace PelmeDor.Common.GSD.Controller.Hardware
{
  [AppController("/Hardware/GSD/Scanner")]
  public class GSDFileBCHardwareController
  {
    [AppResource("GSDFileBCHardwareService")]
    public IGSDFileBCHardwareService FileService;
    [AppUri("GetFileList")]
    public JToken GetFileList([AppParameter] string param)
    {
      return this.FileService.GetFileList(param);
    }
  }
}
