/*
 * Declares the compile hook contract. OnCompile receives an object and a SyritiaCompileType and
 * can change the caller's Errors flag through its ref parameter. Dispose is declared as a separate
 * member of the same contract.
 */
using SYRITIALib;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml;
using PelmeDor.Common.Builder;
using PelmeDor.Common.XML;
using TorvoLin;

namespace PelmeDor.Common.Observers
{
    /// <summary>
    /// Declared from its implementation ProfiNetCPUCompileExtensionImpl.
    /// </summary>
    public interface IProfiNetCPUCompileExtension
    {
        void OnCompile(object Object, SyritiaCompileType CompileType, ref bool Errors);
        void Dispose();
    }
}
