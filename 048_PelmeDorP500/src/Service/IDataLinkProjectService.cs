/*
 * Startup and shutdown contract that DataLinkProjectServiceImpl implements for the project.
 */
namespace PelmeDor.P500.Service
{
    /// <summary>
    /// <para>数据链接工程服务</para>
    /// </summary>
    public interface IDataLinkProjectService
	{
        void Startup();

		void Shutdown();
	}
}
