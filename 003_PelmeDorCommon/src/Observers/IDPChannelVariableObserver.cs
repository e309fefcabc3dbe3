using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using SYRITIALib;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Observers
{
	public interface IDPChannelVariableObserver
	{
		//变量信息修改之前
		//oldVariableJToken 老的变量信息JToken
		//NewVariable 变更为的新的变量信息
		//Cancel 是否终止本次变更
        //变量名称和描述发生修改,会触发BeforeChange
        //双击OPC按钮,触发BeforeChange
		void BeforeChange(JToken oldVariableJToken,ref Variable NewVariable,ref bool Cancel);
	}
}
