/*
 * Serializes adding a GSD file. It allocates a lock named by the GSDLockName resource, waits on
 * its mutex, runs the add through an injected service, then releases the mutex and frees the lock.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Service.Impl {
    [AppService(Name = "DataLinkGSDFileDAService", Type = typeof(IDataLinkGSDFileDAService))]
    public class DataLinkGSDFileDAServiceImpl : IDataLinkGSDFileDAService {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("GSDLockName")]
        public string GSDLockName;
        [AppResource("GSDLockService")]
        public IGSDLockService LockService;
        [AppResource("DataLinkGSDFileCAService")]
        public IDataLinkGSDFileCAService FileService;

        public void AddFile(string param) {
            log.Debug("添加GSD文件...");
            var gsdLock = LockService.Alloc(GSDLockName);
            gsdLock.Mutex.WaitOne();
            try {
                // Exceptions are logged and swallowed, so the release and Free below run after
                // success and failure alike. The caller never sees the error.
                FileService.AddFile(param);
            } catch(Exception ex) {
                log.Error(ex, "GSD文件添加失败");
            }
            gsdLock.Mutex.ReleaseMutex();
            LockService.Free(gsdLock);

            log.Debug("添加完成");
        }
    }
}
