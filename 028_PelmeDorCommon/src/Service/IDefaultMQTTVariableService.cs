using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IDefaultMQTTVariableService接口定义了与默认变量相关的服务契约，包括：
     * 1. AddVariable(JToken param)   添加默认变量
     * 2. UpdateVariable(JToken param)   修改默认变量
     * 3. DeleteVariable(string param)  删除默认变量
     * 4. DeleteVariableList(string param)   批量删除默认变量
     * 5. GetVariable(string param) 获取指定的默认变量
     * 6. GetVariableList(string param) 获取变量列表
     * 7. GetVariableCount(string param)  获取变量个数
     */
    public interface IDefaultMQTTVariableService
    {
        //返回字符串结果
        //add
        string AddVariable(JToken param);

        //paramType: JToken
        //update
        void UpdateVariable(JToken param);

        //paramType: string
        //delete
        void DeleteVariable(string param);

        //paramType: string
        //delete
        void DeleteVariableList(string param);

        //paramType: string
        //返回的类型为MQTT变量
        //get
        JToken GetVariable(string param);

        //paramType：string
        //返回的类型为MQTT变量列表数组
        //getList
        JArray GetVariableList(string param);

        //paramType: string
        //返回变量的个数
        //getCount
        int GetVariableCount(string param);
    }
}
