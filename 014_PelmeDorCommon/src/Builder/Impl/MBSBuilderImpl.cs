/*
 * Fetches an MBS record by parent id from the view module over the event bus. When the record is
 * enabled, it attaches the record's variable list, taken from MBSVariableBuilder by the record's
 * Id. The record is read only from the success callback, so an error or a reply that is not a
 * JToken leaves the result null.
 */
using System;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.Builder.Impl {
	[AppService (Name = "MBSBuilder", Type = typeof (IMBSBuilder))]
	public class MBSBuilderImpl: IMBSBuilder {
		private static Logger log = LogManager.GetCurrentClassLogger ();
		[AppResource]
		public IEventServerClient ServerClient;
		[AppResource ("MBSVariableBuilder")]
		public IMBSVariableBuilder VariableBuilder;

		public JToken GetMBSByParentId (string param) {
			log.Debug ($"获取MBS...");
			JToken mbsJToken = null;
			log.Debug ($"调用数据库模块获取MBS");
			ServerClient
				.CreateRequest ("/View/MBS/GetMBSByParentId", param)
				.Success (
					(mbsObject) => {
						log.Debug ($"数据库模块成功获取MBS");
						mbsJToken = mbsObject as JToken;
					}
				)
				.Error (
					(ex) => {
						log.Error (ex, $"数据库模块未能成功获取MBS配置");
					}
				)
				.Request ();
			if (mbsJToken != null) {
				// 启用的mbs才会有变量列表
				bool enable = mbsJToken.Value<bool> ("Enable");
				// A disabled record is returned without a variable lookup.
				if (enable) {
					string mbsId = mbsJToken.Value<string> ("Id");
					JArray variableJArray = VariableBuilder.GetVariableList (mbsId);
					// A null or empty list adds no VariableList field; for example, a reply of []
					// leaves the record as fetched.
					if (variableJArray != null && variableJArray.Count > 0) {
						mbsJToken["VariableList"] = variableJArray;
					}
				}

			}
			log.Debug ($"获取完成");
			return mbsJToken;
		}
	}
}
