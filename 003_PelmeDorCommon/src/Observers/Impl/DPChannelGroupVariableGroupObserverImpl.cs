/*
 * Checks a variable-group rename before it is applied: a name already used by another group
 * cancels the change with a warning box, and otherwise the renamed group is sent to the server for
 * update inside a SQL transaction. Cancel is only ever set to true here, and an empty or null new
 * name leaves everything untouched.
 */
using SYRITIALib;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.Observers.Impl{
	[AppService(Names = new[]{"DPChannelGroupVariableGroupObserver"}, Types = new[]{typeof(IDPChannelGroupVariableGroupObserver)})]
	public class DPChannelGroupVariableGroupObserverImpl : IDPChannelGroupVariableGroupObserver{
		private static Logger log = LogManager.GetCurrentClassLogger();
		[AppResource]
		public IEventServerClient ServerClient;
		[AppResource("TransactionSqlSession")]
		public ITransactionSqlSession SqlSession;
		[AppResource("LanguageHelper")]
		public ILanguageHelper LanguageHelper;

		public void BeforeChange(JToken oldGroupJToken, ref VariableGroup NewVariableGroup, ref bool Cancel)
		{
			string newGroupName = NewVariableGroup.Name;
			if(newGroupName != null && newGroupName.Length > 0){
				log.Debug("调用公共模块获取变量分组");
				JToken newGroupJToken = null;
				ServerClient.CreateRequest(
					"/CALVOMEX/GetGroupByName",
					newGroupName
				).Success(delegate(object groupObject){
					log.Debug("公共模块成功获取变量分组");
					newGroupJToken = groupObject as JToken;
				}).Error(delegate(Exception ex){
					log.Error(ex,"公共模块未能成功获取变量分组");
				}).Request();
				// A lookup error is only logged and leaves the token null, so it counts as no
				// clash; a match whose name equals the old name is the group itself, so keeping
				// "A" as "A" goes on to the update.
				if(newGroupJToken != null && newGroupName != (string)oldGroupJToken["Name"]){
					String errorMessage = LanguageHelper.Translate("${DP.Observer.VariableGroupNameRepeat}");
					String title = LanguageHelper.Translate("${DP.MessageType.Warning}");
					MessageBox.Show(errorMessage, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
					Cancel = true;
				}else{
					// The update payload is a deep copy of the old group with only Name replaced,
					// so every other field is kept and oldGroupJToken itself is not changed.
					newGroupJToken = oldGroupJToken.DeepClone();
					newGroupJToken["Name"] = newGroupName;
					SqlSession.BeginTransaction();
					try{
						log.Debug("调用公共模块修改变量分组");
						ServerClient.CreateRequest(
							"/CALVOMEX/Observer/UpdateGroup",
							newGroupJToken
						).Success(delegate(object _){
							log.Debug("公共模块成功修改变量分组");
						}).Error(delegate(Exception ex){
							// A failed update is thrown so that the catch below can roll back and
							// set Cancel.
							throw new Exception("公共模块未能成功修改变量分组",ex);
						}).Request();
						SqlSession.Commit();
					}catch(Exception ex){
						SqlSession.Rollback();
						log.Error(ex);
						Cancel = true;
					}
				}
			}
		}
	}
}
