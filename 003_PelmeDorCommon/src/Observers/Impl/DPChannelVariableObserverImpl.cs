/*
 * Validates an edit to a variable and, when allowed, copies its new name, OPC flag and comment
 * onto both the variable and its DP channel. Data type and address must stay as they were, and a
 * new name must not belong to another variable; each breach shows a translated warning and sets
 * Cancel. The channel is looked up by the variable's DataId, and both server updates run inside
 * one SQL transaction that is rolled back, with Cancel set, if either fails.
 */
using SYRITIALib;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.Common.Observers.Impl{
	[AppService(Names = new[]{"DPChannelVariableObserver"}, Types = new[]{typeof(IDPChannelVariableObserver)})]
	public class DPChannelVariableObserverImpl : IDPChannelVariableObserver {
		private static Logger log = LogManager.GetCurrentClassLogger();
		[AppResource]
		public IEventServerClient ServerClient;
		[AppResource("TransactionSqlSession")]
		public ITransactionSqlSession SqlSession;
		[AppResource("LanguageHelper")]
		public ILanguageHelper LanguageHelper;

		public void BeforeChange(JToken oldVariableJToken, ref Variable NewVariable, ref bool Cancel)
		{
			string oldVariableName = oldVariableJToken.Value<string>("Name");
			string oldVariableDataType = oldVariableJToken.Value<string>("DataType");
			string oldVariableAddress = oldVariableJToken.Value<string>("Address");
			String errorMessage1 = LanguageHelper.Translate("${DP.Observer.VariableNameRepeat}");
			String errorMessage2 = LanguageHelper.Translate("${DP.Observer.VariableDataTypeEditError}");
			String errorMessage3 = LanguageHelper.Translate("${DP.Observer.VariableAddressEditError}");
			String title = LanguageHelper.Translate("${DP.MessageType.Warning}");
			
			// Data type is checked before address, so when both changed only the data type warning
			// is shown.
			if(oldVariableDataType != NewVariable.DataType){
				MessageBox.Show(errorMessage2, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
				Cancel = true;
			}else if(oldVariableAddress != NewVariable.IecAddress){
				MessageBox.Show(errorMessage3, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
				Cancel = true;
			}else{
				// The name lookup runs only on an actual rename; a lookup error is only logged and
				// counts as the name being free.
				if(oldVariableName != NewVariable.Name){
					string newVariableName = NewVariable.Name;
					log.Debug("调用公共模块获取变量");
					JToken variableJToken = null;
					ServerClient.CreateRequest(
						"/CALVOMEX/GetVariableByName",
						newVariableName
					).Success(delegate(object variableObject){
						log.Debug("公共模块成功获取变量");
						variableJToken = variableObject as JToken;
					}).Error(delegate(Exception ex){
						log.Error(ex,"公共模块未能成功获取变量");
					}).Request();
					if(variableJToken != null){
						MessageBox.Show(errorMessage1, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
						Cancel = true;
					}
				}
				// Cancel is read back here, so a true value passed in by the caller also skips the
				// update.
				if(!Cancel){
					String dataId = oldVariableJToken.Value<String>("DataId");
					log.Debug("调用数据库模块获取DP通道");
					JToken channelJToken = null;
					bool lookupFailed = false;
					ServerClient.CreateRequest(
						"/DP/GetChannel",
						dataId
					).Success(delegate(object variableObject){
						log.Debug("数据库模块成功获取DP通道");
						channelJToken = variableObject as JToken;
					}).Error(delegate(Exception ex){
						log.Error(ex,"数据库模块未能成功获取DP通道");
						lookupFailed = true;
					}).Request();
					// This overwrites Cancel, but it is false on this path, so only a failed
					// channel lookup sets it.
					Cancel = lookupFailed;
					// With no matching channel nothing is updated, and the change still goes
					// through; a failed lookup cancels it.
					if(channelJToken != null){
						// Both payloads get the same three values, with Comment stored under
						// Description; the variable copy is a deep clone, so oldVariableJToken
						// stays unchanged.
						JToken variableJToken = oldVariableJToken.DeepClone();
						variableJToken["Name"] = NewVariable.Name;
						variableJToken["OPC"] = NewVariable.OPC;
						variableJToken["Description"] = NewVariable.Comment;
						channelJToken["Name"] = NewVariable.Name;
						channelJToken["OPC"] = NewVariable.OPC;
						channelJToken["Description"] = NewVariable.Comment;
						SqlSession.BeginTransaction();
						try{
							log.Debug("调用公共模块修改变量");
							// The variable is updated before the channel; a channel failure after
							// a successful variable update still ends in Rollback and Cancel.
							ServerClient.CreateRequest(
								"/CALVOMEX/Observer/UpdateVariable",
								variableJToken
							).Success(delegate(object _){
								log.Debug("公共模块成功修改变量");
							}).Error(delegate(Exception ex){
								throw new Exception("公共模块未能成功修改变量",ex);
							}).Request();
							log.Debug("调用数据库模块修改DP通道");
							ServerClient.CreateRequest(
								"/DP/UpdateChannel",
								channelJToken
							).Success(delegate(object _){
								log.Debug("数据库模块成功修改DP通道");
							}).Error(delegate(Exception ex){
								throw new Exception("数据库模块未能成功修改DP通道",ex);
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
}
