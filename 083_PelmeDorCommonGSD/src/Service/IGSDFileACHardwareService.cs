/*
 * Maps a string parameter to a file path string for GSDFileACHardwareController.
 */
namespace PelmeDor.Common.GSD.Service
{
  public interface IGSDFileACHardwareService
  {
    string GetFilePath(string param);
  }
}
