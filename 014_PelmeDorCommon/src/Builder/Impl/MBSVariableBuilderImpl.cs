/*
 * Fetches an MBS variable list from the database module over the event bus. Errors are only
 * logged, so any failure leads to a null return.
 */
using System;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.Builder.Impl {
	[AppService (Name = "MBSVariableBuilder", Type = typeof (IMBSVariableBuilder))]
	public class MBSVariableBuilderImpl: IMBSVariableBuilder {
		private static Logger log = LogManager.GetCurrentClassLogger ();
		[AppResource]
		public IEventServerClient ServerClient;

		public JArray GetVariableList (string param) {
			log.Debug ($"获取MBS变量列表...");
			JArray variableJArray = null;
			log.Debug ($"调用数据库模块获取MBS变量列表");
			ServerClient
				.CreateRequest ("/MBS/GetVariableList", param)
				.Success (
					(variableListObject) => {
						log.Debug ($"数据库模块成功获取MBS变量列表");
						variableJArray = variableListObject as JArray;
					}
				)
				.Error (
					(ex) => {
						log.Error (ex, $"数据库模块未能成功获取MBS变量列表");
					}
				)
				.Request ();
			log.Debug ($"获取完成");
			// Empty and missing lists are folded into null, so callers check for one case only;
			// for example, a reply of [] yields null rather than an empty array.
			if (variableJArray != null && variableJArray.Count > 0) {
				return variableJArray;
			} else {
				return null;
			}
		}

	}
}
