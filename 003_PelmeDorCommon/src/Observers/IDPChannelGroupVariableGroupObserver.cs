using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using SYRITIALib;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Observers
{
	public interface IDPChannelGroupVariableGroupObserver
	{
		//变量组信息修改之前
		//oldGroupJToken 老的变量组信息JToken
		//NewVariableGroup 变更为的新的变量组信息
		//Cancel 是否终止本次变更
        //变量组名称和描述    发生修改,会触发BeforeChange
		void BeforeChange(JToken oldGroupJToken,ref VariableGroup NewVariableGroup,ref bool Cancel);
		
	}
}
