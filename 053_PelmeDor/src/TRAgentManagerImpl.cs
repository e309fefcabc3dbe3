/*
 * Keeps open agents in a two-level map from configuration name to resource name to agent.
 * AddInstance wraps an ITRInstance in a "TRAgent" bean, opens it and files it. The Remove and Get
 * methods find an agent by the "Configuration" and "Resource" values of a JSON token. Enumeration
 * walks a snapshot list of every agent, and Dispose closes each agent and discards the map.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
//TRAgent Manager
namespace PelmeDor
{
    [AppUI(Name = "TRAgentManager", Type = typeof(ITRAgentManager))]
    public class TRAgentManagerImpl : ITRAgentManager
    {
        [AppResource]
        public IAppSession AppSession;

        /// <summary>
        /// Outer key is the configuration name and inner key is the resource name. Inner maps are
        /// created on the first add and are not removed when they become empty.
        /// </summary>
        private Dictionary<string, Dictionary<string, ITRAgent>> AgentList = new Dictionary<string, Dictionary<string, ITRAgent>>();

        public List<string> GetConfigurationList()
        {
            List<string> list = new List<string>();

            list.AddRange(AgentList.Keys);

            // An empty map yields null rather than an empty list. Otherwise the names come back
            // sorted with the default string comparer.
            if (list.Count > 0)
            {
                list.Sort();
                return list;
            }

            return null;
        }

        public List<string> GetResourceList(string param)
        {
            List<string> list = new List<string>();

            Dictionary<string, ITRAgent> coll = null;
            // A configuration that exists but has no resources left also yields null, because only
            // the count is checked. A null param makes TryGetValue throw ArgumentNullException.
            AgentList.TryGetValue(param, out coll);
            if (coll != null)
            {
                list.AddRange(coll.Keys);
            }

            if (list.Count > 0)
            {
                list.Sort();
                return list;
            }

            return null;
        }

        /// <summary>
        /// Expects a token with string properties Configuration, Resource and ProcessorType. A
        /// missing property reads as null, and a null Configuration makes the dictionary lookup
        /// throw.
        /// </summary>
        public void AddInstance(JToken param, ITRInstance instance)
        {
            string configuration = param.Value<string>("Configuration");
            string resource = param.Value<string>("Resource");
            string processorType = param.Value<string>("ProcessorType");

            Dictionary<string, ITRAgent> coll = null;
            AgentList.TryGetValue(configuration, out coll);
            if (coll == null)
            {
                coll = new Dictionary<string, ITRAgent>();
                AgentList.Add(configuration, coll);
            }

            // The agent from the session's "TRAgent" bean is opened before it is stored. If the
            // resource name is already present under this configuration, Add throws
            // ArgumentException.
            ITRAgent agent = AppSession.GetAppBean("TRAgent").GetValue<ITRAgent>();
            agent.TR = instance;
            agent.Configuration = configuration;
            agent.Resource = resource;
            agent.ProcessorType = processorType;
            agent.Open();
            coll.Add(resource, agent);
        }

        /// <summary>
        /// Detaches the agent without closing it, so the caller becomes responsible for Close; the
        /// agent is returned through its ITRInstance type. The empty inner map stays, so the
        /// configuration still appears in GetConfigurationList.
        /// </summary>
        public ITRInstance RemoveInstance(JToken param)
        {
            string configuration = param.Value<string>("Configuration");
            string resource = param.Value<string>("Resource");
            ITRAgent agent = null;

            Dictionary<string, ITRAgent> coll = null;
            AgentList.TryGetValue(configuration, out coll);
            if (coll != null)
            {
                coll.TryGetValue(resource, out agent);
                if (agent != null)
                {
                    coll.Remove(resource);
                }
            }

            return agent;
        }

        /// <summary>
        /// Same lookup and removal as RemoveInstance, but returned as ITRAgent; the result is null
        /// when either name is unknown.
        /// </summary>
        public ITRAgent RemoveAgent(JToken param)
        {
            string configuration = param.Value<string>("Configuration");
            string resource = param.Value<string>("Resource");
            ITRAgent agent = null;

            Dictionary<string, ITRAgent> coll = null;
            AgentList.TryGetValue(configuration, out coll);
            if (coll != null)
            {
                coll.TryGetValue(resource, out agent);
                if (agent != null)
                {
                    coll.Remove(resource);
                }
            }

            return agent;
        }

        /// <summary>
        /// Returns the agent itself, typed as ITRInstance, without removing it.
        /// </summary>
        public ITRInstance GetInstance(JToken param)
        {
            string configuration = param.Value<string>("Configuration");
            string resource = param.Value<string>("Resource");
            ITRAgent agent = null;

            Dictionary<string, ITRAgent> coll = null;
            AgentList.TryGetValue(configuration, out coll);
            if (coll != null)
            {
                coll.TryGetValue(resource, out agent);
            }

            return agent;
        }

        public ITRAgent GetAgent(JToken param)
        {
            string configuration = param.Value<string>("Configuration");
            string resource = param.Value<string>("Resource");
            ITRAgent agent = null;

            Dictionary<string, ITRAgent> coll = null;
            AgentList.TryGetValue(configuration, out coll);
            if (coll != null)
            {
                coll.TryGetValue(resource, out agent);
            }

            return agent;
        }

        /// <summary>
        /// Copies every agent into a new list before enumerating, so adding or removing agents
        /// during a foreach does not disturb the loop. Example: configurations holding two
        /// resources and one resource give a list of three, and MoveNext returns true three times,
        /// then false.
        /// </summary>
        public IEnumerator<ITRAgent> GetEnumerator()
        {
            List<ITRAgent> list = new List<ITRAgent>();

            if (AgentList != null)
            {
                if (AgentList.Count > 0)
                {
                    foreach (string configuration in AgentList.Keys)
                    {
                        Dictionary<string, ITRAgent> coll = AgentList[configuration];
                        if (coll != null)
                        {
                            if (coll.Count > 0)
                            {
                                foreach (string resource in coll.Keys)
                                {
                                    ITRAgent item = coll[resource];
                                    list.Add(item);
                                }
                            }
                        }
                    }
                }
            }

            return new TRAgentEnumerator(list);
        }

        /// <summary>
        /// Non-generic form that builds the same snapshot.
        /// </summary>
        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            List<ITRAgent> list = new List<ITRAgent>();

            if (AgentList != null)
            {
                if (AgentList.Count > 0)
                {
                    foreach (string configuration in AgentList.Keys)
                    {
                        Dictionary<string, ITRAgent> coll = AgentList[configuration];
                        if (coll != null)
                        {
                            if (coll.Count > 0)
                            {
                                foreach (string resource in coll.Keys)
                                {
                                    ITRAgent item = coll[resource];
                                    list.Add(item);
                                }
                            }
                        }
                    }
                }
            }

            return new TRAgentEnumerator(list);
        }

        /// <summary>
        /// Index-based enumerator over a snapshot list; it starts before the first item, at index
        /// -1.
        /// </summary>
        internal class TRAgentEnumerator : IEnumerator<ITRAgent>
        {
            private List<ITRAgent> AgentList;
            /// <summary>
            /// Fixed at construction; a null list leaves it at 0, so MoveNext returns false at
            /// once.
            /// </summary>
            private int AgentCount;

            private int __Index = -1;
            private ITRAgent __Current;

            public ITRAgent Current
            {
                get { return __Current; }
            }

            object IEnumerator.Current
            {
                get { return __Current; }
            }

            public TRAgentEnumerator(List<ITRAgent> param)
            {
                AgentList = param;
                if (param != null)
                {
                    AgentCount = param.Count;
                }
            }

            public bool MoveNext()
            {
                // Current is set only on success, so it keeps the last item after MoveNext returns
                // false. The index keeps rising on each further call.
                __Index++;
                if (__Index >= AgentCount)
                {
                    return false;
                }
                else
                {
                    __Current = AgentList[__Index];
                    return true;
                }
            }

            public void Reset()
            {
                __Index = -1;
            }

            /// <summary>
            /// Clears only the snapshot list handed over by GetEnumerator and leaves the manager's
            /// map untouched. After this, MoveNext returns false even following Reset, because the
            /// count is 0.
            /// </summary>
            public void Dispose()
            {
                if (AgentList != null)
                {
                    if (AgentList.Count > 0)
                    {
                        AgentList.Clear();
                        AgentCount = 0;
                    }
                    AgentList = null;
                    __Index = -1;
                }
            }
        }

        /// <summary>
        /// Closes every agent before clearing the maps. Afterwards AgentList is null: GetEnumerator
        /// then yields nothing, while the add, remove and lookup methods throw
        /// NullReferenceException.
        /// </summary>
        public void Dispose()
        {
            if (AgentList != null)
            {
                if (AgentList.Count > 0)
                {
                    foreach (string configuration in AgentList.Keys)
                    {
                        Dictionary<string, ITRAgent> coll = AgentList[configuration];
                        if (coll != null)
                        {
                            if (coll.Count > 0)
                            {
                                foreach (string resource in coll.Keys)
                                {
                                    ITRAgent item = coll[resource];
                                    item.Close();
                                }
                                coll.Clear();
                            }
                            coll = null;
                        }
                    }
                    AgentList.Clear();
                }
                AgentList = null;
            }
        }
    }
}
