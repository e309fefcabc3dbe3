namespace PelmeDor.Simulation.Dao {
	/// <summary>
	/// 项目数据访问接口
	/// </summary>
	public interface IProjectMapper {

		/// <summary>
		/// The result is ignored by the caller.
		/// </summary>
		int UpdateSplitterDistance(int param);
	}
}
