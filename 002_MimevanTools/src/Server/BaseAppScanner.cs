/*
 * Registers application classes with a factory client by sending each concrete class of an
 * assembly through a fixed chain of bean scanners. ScanAssembly filters the assembly's types and
 * calls ScanType for each one. ScanType offers the type to the config, repository, service,
 * controller, UI and plain bean scanners in that order and stops at the first that reports it
 * handled the type.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.UI.Local;
using System;
using System.Reflection;

namespace Mimevan.Tools.Server
{
    /// <summary>
    /// 默认的程序扫描器
    /// </summary>
    public class BaseAppScanner : IAppScanner
    {
        /// <summary>
        /// 配置类扫描器
        /// </summary>
        private IAppBeanScanner ConfigScanner = new BaseAppConfigBeanScanner();

        /// <summary>
        /// 持久类扫描器
        /// </summary>
        private IAppBeanScanner RepositoryScanner = new BaseAppRepositoryBeanScanner();

        /// <summary>
        /// 服务类扫描器
        /// </summary>
        private IAppBeanScanner ServiceScanner = new BaseAppServiceBeanScanner();

        /// <summary>
        /// 控制类扫描器
        /// </summary>
        private IAppBeanScanner ControllerScanner = new BaseAppControllerBeanScanner();

        /// <summary>
        /// UI类扫描器
        /// </summary>
        private IAppBeanScanner UIScanner = new BaseAppUIBeanScanner();

        /// <summary>
        /// 普通类扫描器
        /// </summary>
        private IAppBeanScanner BeanScanner = new BaseAppBeanScanner();


        /// <summary>
        /// 扫描程序集
        /// </summary>
        /// <returns></returns>
        /// <exception cref="NotImplementedException"></exception>
        public virtual IApplicationFactory Scan()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 扫描类型
        /// </summary>
        /// <param name="type"></param>
        /// <param name="client"></param>
        protected void ScanType(Type type,IAppFactoryReptile client)
        {
            // The first scanner that returns true ends the chain, so a type accepted by two
            // scanners is registered only by the earlier one. Reordering these branches changes
            // which kind of factory a class gets. A type that no scanner accepts is ignored
            // without error.
            if(ConfigScanner.Scan(type, client))
            {
                // do nothing
            }
            else if(RepositoryScanner.Scan(type,client))
            {
                // do nothing
            }
            else if(ServiceScanner.Scan(type, client))
            {
                // do nothing
            }
            else if(ControllerScanner.Scan(type, client))
            {
                // do nothing
            }
            else if(UIScanner.Scan(type, client))
            {
                // do nothing
            } 
            else if(BeanScanner.Scan(type, client))
            {
                // do nothing
            } 
        }

        /// <summary>
        /// 扫描程序集
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="client"></param>
        /// <exception cref="ArgumentNullException"></exception>
        protected void ScanAssembly(Assembly assembly,IAppFactoryReptile client)
        {
            if (assembly == null)
            {
                throw new ArgumentNullException("无法获取需要扫描的程序集");
            }
            // GetTypes includes nested and non-public types. It throws ReflectionTypeLoadException
            // when any type fails to load, and that exception reaches the caller before any type
            // is scanned.
            Type[] types = assembly.GetTypes();
            if (types != null && types.Length > 0)
            {
                foreach (Type tmpType in types)
                {
                    // Only classes that can be instantiated pass this check: abstract classes,
                    // which include static classes, are skipped along with interfaces, enums and
                    // arrays.
                    if (tmpType.IsClass && !tmpType.IsAbstract && !tmpType.IsInterface
                        && !tmpType.IsEnum && !tmpType.IsArray)
                    {
                        ScanType(tmpType, client);
                    }
                }
            }
        }
    }
}
