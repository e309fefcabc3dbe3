using Mimevan.Tools.Bus.Local;
using NLog;
using System;
using System.IO;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.Common.GSD.Builder;
using PelmeDor.Common.GSD.Service;
namespace PelmeDor.Common.GSD.Builder.Impl
{
  [AppService(Name = "GSDDC", Type = typeof(IGSDDC))]
  public class GSDDCImpl : IGSDDC
  {
    [AppResource]
    public IEventServerClient ServerClient;
    [AppResource("GSDLockName")]
    public string GSDLockName;
    [AppResource("GSDLockService")]
    public IGSDLockService LockService;
    [AppResource("GSDRootPath")]
    public string GSDRootPath;
    [AppResource("DataLinkGSDFileCCService")]
    public IDataLinkGSDFileCCService FileService;
    private static NLog.Logger log = LogManager.GetCurrentClassLogger();
    public void Decompile()
    {
      GSDDCImpl.log.Debug("GSD文件反编译...");
      // Alloc and WaitOne sit before the try, so the finally only runs once the mutex is owned;
      // WaitOne has no timeout and blocks until the mutex is free.
      IGSDLock lock1 = this.LockService.Alloc(this.GSDLockName);
      lock1.Mutex.WaitOne();
      try
      {
      bool rootReady = true;
      // If the root cannot be created, the error is logged and rootReady turns false, so scanning
      // is skipped but the method still ends normally.
      if (!Directory.Exists(this.GSDRootPath))
      {
        try
        {
          Directory.CreateDirectory(this.GSDRootPath);
        }
        catch (Exception ex)
        {
          GSDDCImpl.log.Error(ex, "无法创建GSD文件存储根路径");
          rootReady = false;
        }
      }
      if (rootReady)
      {
        string[] files = Directory.GetFiles(this.GSDRootPath, "GSDML-*.xml");
        if (files != null && files.Length >= 1)
        {
          foreach (string file in files)
          {
            try
            {
              this.FileService.AddFile(file);
            }
            catch (Exception ex)
            {
              GSDDCImpl.log.Error(ex, "GSD文件添加失败");
              // The first failing file ends the loop, so files after it in GetFiles order are not
              // added in this call.
              break;
            }
          }
        }
      }
      }
      finally
      {
      // Release comes before Free so the mutex is no longer owned when the lock is handed back.
      lock1.Mutex.ReleaseMutex();
      this.LockService.Free(lock1);
      }
      GSDDCImpl.log.Debug("反编译完成");
    }
  }
}
