/*
 * Declares MQTT constants and the contracts other parts of the program implement. They are grouped
 * by sub-namespace: actuators, builder, tree GUI node, services and XML conversion. Data crosses
 * most contracts as Newtonsoft JToken or JArray values, with plain strings for the other
 * parameters. The three actuator contracts are implemented by the DataLinkMQTT actuator classes.
 * Those classes relay each call to a /Business/MQTT route on the event server.
 */
using Newtonsoft.Json.Linq;
using System.Data.Linq.Mapping;
using System.Xml;
using TorvoLin;
using TorvoLin.Common;

namespace PelmeDor
{
    namespace Common
    {
        
        public static class MQTTConstantClass { 
            
            /// <summary>
            /// Compile-time constant, so its value is copied into referencing code at build time.
            /// Changing it requires rebuilding those callers.
            /// </summary>
            public const int MAX_VARIABLE = 1000;
        }
        
        /// <summary>
        /// Static classes of string constants rather than enums. Values are compared as plain
        /// strings, and any other string passes the type system unchecked.
        /// </summary>
        public static class MQTTTopicTypeEnum {
            
            public const string Producer = "Producer";
            
            public const string Subscriber = "Subscriber";
        }
        
        /// <summary>
        /// The codes are the strings "0" through "4", not integers. They match only text that is
        /// exactly those digits.
        /// </summary>
        public static class MQTTTypeEnum {
            
            public const string OneNet = "0";
            
            public const string Aliyun = "1";
            
            public const string Azure = "2";
            
            public const string Zallanex = "3";
            
            public const string Sytavik = "4";
        }
    }
}

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// Implemented by DataLinkMQTTCActuatorImpl. It sends the token to /Business/MQTT/AddMQTTByName
    /// and returns the id string, or null when the request fails or no task lock is obtained.
    /// </summary>
    public interface IDataLinkMQTTCActuator
    {
        string AddMQTTByName(JToken param);
    }
}

namespace PelmeDor.Common.Actuator
{
    
    /// <summary>
    /// Implemented by DataLinkMQTTDActuatorImpl with the route /Business/MQTT/AddMQTT. It returns
    /// null on failure.
    /// </summary>
    public interface IDataLinkMQTTDActuator
    {
        string AddMQTT(JToken param);
    }
}

namespace PelmeDor.Common.Actuator
{
    
    /// <summary>
    /// Takes a string rather than a JToken. The implementation forwards it unchanged and reports
    /// failure only through logging.
    /// </summary>
    public interface IDataLinkMQTTFActuator
    {
        void DeleteMQTT(string param);
    }
}

namespace PelmeDor.Common.Builder
{
    
    public interface IMQTTBuilder
    {
        JToken GetMQTTByParentId(string param);
    }
}

namespace PelmeDor.Common.GUI
{
    
    public interface IMQTTHubTreeNode
    {
        void FlushMQTT();
    }
}

namespace PelmeDor.Common.Service
{
    
    public interface IDataLinkMQTTAService
    {
        /// <summary>
        /// Takes a template token on top of the two tokens that IDataLinkMQTTBService and
        /// IDataLinkMQTTService accept.
        /// </summary>
        string AddMQTT(JToken addMQTTParam, JToken mqttJToken, JToken mqttTemplateJToken);
    }
}

namespace PelmeDor.Common.Service
{
    
    public interface IDataLinkMQTTBService
    {
        string AddMQTT(JToken addMQTTParam, JToken mqttJToken);
    }
}

namespace PelmeDor.Common.Service
{
    
    public interface IDataLinkMQTTCBusinessService
    {
        string AddMQTTByName(JToken param);
    }
}

namespace PelmeDor.Common.Service
{
    
    public interface IDataLinkMQTTCService
    {
        string AddMQTTByName(JToken param);
    }
}

namespace PelmeDor.Common.Service
{
    
    public interface IDataLinkMQTTDBusinessService
    {
        string AddMQTT(JToken param);
    }
}

namespace PelmeDor.Common.Service
{
    
    public interface IDataLinkMQTTDService
    {
        string AddMQTT(JToken param);
    }
}

namespace PelmeDor.Common.Service
{
    
    public interface IDataLinkMQTTEService
    {
        /// <summary>
        /// Takes a JToken, while IDataLinkMQTTFService and IDataLinkMQTTFBusinessService take a
        /// string for deletion.
        /// </summary>
        void DeleteMQTT(JToken param);
    }
}

namespace PelmeDor.Common.Service
{
    
    public interface IDataLinkMQTTFBusinessService
    {
        void DeleteMQTT(string param);
    }
}

namespace PelmeDor.Common.Service
{
    
    public interface IDataLinkMQTTFService
    {
        void DeleteMQTT(string param);
    }
}

namespace PelmeDor.Common.Service
{
    
    public interface IDataLinkMQTTGService
    {
        void DeleteMQTTByParentId(string param);
    }
}

namespace PelmeDor.Common.Service
{
    
    public interface IDataLinkMQTTHardwareService
    {
        /// <summary>
        /// The list query returns a JArray, while GetMQTTType returns an int from a string
        /// argument.
        /// </summary>
        JArray GetMQTTList();
        
        int GetMQTTType(string param);
    }
}

namespace PelmeDor.Common.Service
{
    
    public interface IDataLinkMQTTMemoryHelper
    {
        string AllocMemory(JToken param);
        
        string GetFreePointerId(string param);
        
        bool AllocPointer(JToken param);
        
        /// <summary>
        /// Both memory contracts declare GetGroupId(string), so one class implementing both can
        /// serve them with a single method.
        /// </summary>
        string GetGroupId(string param);
    }
}

namespace PelmeDor.Common.Service
{
    
    public interface IDataLinkMQTTMemoryReleaser
    {
        void FreeMemory(JToken param);
        
        string GetPointerId(JToken param);
        
        void FreePointer(string param);
        
        string GetGroupId(string param);
        
        void ClearGroup(string param);
    }
}

namespace PelmeDor.Common.Service
{
    
    public interface IDataLinkMQTTService
    {
        string AddMQTT(JToken addMQTTParam, JToken mqttJToken);
        
        void DeleteMQTTByParentId(string param);
    }
}

namespace PelmeDor.Common.Service
{
    
    public interface IMQTTAMemoryHelper
    {
        /// <summary>
        /// Declares the same three members as IMQTTMemoryPredistributionService. A class
        /// implementing both can satisfy them with one set of methods.
        /// </summary>
        void Predistribution(JToken param);
        
        string AddPointer(string param);
        
        void AddGroup(JToken param);
    }
}

namespace PelmeDor.Common.Service
{
    
    /// <summary>
    /// The list query returns a JArray and the by-value lookup a single JToken, the same pairing as
    /// IMQTTQoSConfigService.
    /// </summary>
    public interface IMQTTIOTypeConfigService
    {
        JArray GetIOTypeList();
        
        JToken GetIOTypeByValue(string param);
    }
}

namespace PelmeDor.Common.Service
{
    
    public interface IMQTTMemoryPredistributionService
    {
        void Predistribution(JToken param);
        
        string AddPointer(string param);
        
        void AddGroup(JToken param);
    }
}

namespace PelmeDor.Common.Service
{
    
    public interface IMQTTQoSConfigService
    {
        JArray GetAllQosList();
        
        JToken GetQoSByValue(string param);
    }
}

namespace PelmeDor.Common.Service
{
    
    public interface IMQTTService
    {
        string AddMQTT(JToken param);
        
        void DeleteMQTT(string param);
        
        JToken GetMQTT(string param);
        
        /// <summary>
        /// Shares its signature with IMQTTBuilder.GetMQTTByParentId.
        /// </summary>
        JToken GetMQTTByParentId(string param);
    }
}

namespace PelmeDor.Common.Service
{
    
    public interface ITransportMQTTHardwareService
    {
        JToken GetMQTTByName(string param);
        
        JToken GetMQTTByType(string param);
    }
}

namespace PelmeDor.Common.XML
{
    
    public interface IMQTTXmlReader
    {
        /// <summary>
        /// Converts a node to a JToken. IMQTTXmlWriter.ToNode goes the other way.
        /// </summary>
        JToken ToView(XmlNode param);
    }
}

namespace PelmeDor.Common.XML
{
    
    public interface IMQTTXmlWriter
    {
        /// <summary>
        /// Receives the owning XmlDocument alongside the parent node and returns the resulting
        /// XmlNode.
        /// </summary>
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken mqttJToken);
    }
}
