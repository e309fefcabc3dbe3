/*
 * Runs a GSD file list deletion under a lock named by GSDLockName. It allocates the lock, waits on
 * its mutex, delegates to the list delete service, then releases the mutex and frees the lock.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Service.Impl {
    [AppService(Name = "DataLinkGSDFileDDService", Type = typeof(IDataLinkGSDFileDDService))]
    public class DataLinkGSDFileDDServiceImpl : IDataLinkGSDFileDDService {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("GSDLockName")]
        public string GSDLockName;
        [AppResource("GSDLockService")]
        public IGSDLockService LockService;
        [AppResource("DataLinkGSDFileDBService")]
        public IDataLinkGSDFileDBService FileService;

        public void DeleteFileList(JArray param) {
            log.Debug("删除GSD文件列表...");

            var gsdLock = LockService.Alloc(GSDLockName);
            gsdLock.Mutex.WaitOne();
            try {
                // Any exception is logged and swallowed, so the mutex is released and the lock
                // freed whether the deletion succeeds or fails.
                FileService.DeleteFileList(param);
            } catch(Exception ex) {
                log.Error(ex, "GSD文件删除失败");
            }
            gsdLock.Mutex.ReleaseMutex();
            LockService.Free(gsdLock);

            log.Debug("删除完成");
        }
    }
}
