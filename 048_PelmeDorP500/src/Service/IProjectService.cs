/*
 * Contract for storing and reading the single project record, including its splitter distance and
 * simulation flag.
 */
using System;

using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    /// <summary>
    /// <para>工程服务</para>
    /// </summary>
    public interface IProjectService
	{
		String AddProject(JToken param);

		JToken GetProject();

		void UpdateSplitterDistance(int param);

		int GetSplitterDistance();

		bool IsSimulation();
	}
}
