/*
 * Manages PROFINET data length presets. Creating, deleting and reading presets go through the
 * injected DbContext, while the separate input and output length counts are changed through the
 * mapper. Each preset gets a generated GUID string as its key and is grouped under a parent id.
 * The by-parent methods match that id with a WHERE clause built here. Reads return a JSON object,
 * or null when no row matches.
 */
using System;
using System.Text;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET数据长度预设数据服务实现
    /// </summary>
    [AppService(Name = "ProfiNetDataLengthPresetService", Type = typeof(IProfiNetDataLengthPresetService))]
    public class ProfiNetDataLengthPresetServiceImpl : IProfiNetDataLengthPresetService
    {
        /// <summary>
        /// 注入DAO
        /// </summary>
        [AppResource("ProfiNetDataLengthPresetDbContext")]
        public ProfiNetDataLengthPresetDbContext PresetDbContext;

        /// <summary>
        /// 注入数据映射
        /// </summary>
        [AppResource("ProfiNetDataLengthPresetMapper")]
        public IProfiNetDataLengthPresetMapper PresetMapper;

        public string AddPreset(JToken param)
        {
            string result = null;
            // The incoming JSON is bound by property name to the entity, so keys that match no
            // entity property are ignored.
            ProfiNetDataLengthPresetEntity entity = param.ToObject<ProfiNetDataLengthPresetEntity>();

            // A new GUID in its 36-character hyphenated form overwrites any Id the caller sent. It
            // is returned so the caller can link later records to this preset.
            result = Guid.NewGuid().ToString();
            entity.Id = result;

            this.PresetDbContext.Add(entity);

            return result;
        }

        public void UpdateInputLengthCount(JToken param)
        {
            // Both count updates read the same two keys, Id and Count, and pass them to the mapper
            // as they are. They differ only in which mapper method, and so which count, is
            // changed.
            string presetId = param.Value<string>("Id");
            int count = param.Value<int>("Count");
            this.PresetMapper.UpdateInputLengthCount(presetId, count);
        }

        public void UpdateOutputLengthCount(JToken param)
        {
            string presetId = param.Value<string>("Id");
            int count = param.Value<int>("Count");
            this.PresetMapper.UpdateOutputLengthCount(presetId, count);
        }

        public void DeletePreset(string param)
        {
            // Removes a single preset by its GUID key. DeletePresetByParentId instead removes
            // every preset whose parent_id matches.
            this.PresetDbContext.DeleteByPrimaryKey(param);
        }

        public void DeletePresetByParentId(string param)
        {
            // Each single quote in the id is doubled so the value stays inside the quoted literal;
            // a'b becomes parent_id = 'a''b'. A null id concatenates as empty text, giving
            // parent_id = ''.
            this.PresetDbContext.DeleteByWhere("parent_id = '" + param?.Replace("'", "''") + "'");
        }

        public JToken GetPreset(string param)
        {
            JToken result = null;
            ProfiNetDataLengthPresetEntity entity = this.PresetDbContext.SelectByPrimaryKey(param);
            if (entity != null)
            {
                result = JObject.FromObject(entity);
            }
            return result;
        }

        public JToken GetPresetByParentId(string param)
        {
            JToken result = null;
            // Builds the same parent_id clause as DeletePresetByParentId. The StringBuilder only
            // changes how the text is assembled.
            StringBuilder criteria = new StringBuilder("parent_id = '");
            criteria.Append(param?.Replace("'", "''"));
            criteria.Append("'");

            // Only one entity comes back, so this method exposes a single preset per parent id.
            ProfiNetDataLengthPresetEntity entity = this.PresetDbContext.SelectOneByWhere(criteria.ToString());
            if (entity != null)
            {
                result = JObject.FromObject(entity);
            }

            return result;
        }
    }
}
