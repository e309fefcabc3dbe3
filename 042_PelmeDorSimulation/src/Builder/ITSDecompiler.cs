namespace PelmeDor.Simulation.Builder {
	/// <summary>
	/// 模拟器反编译器接口
	/// </summary>
	public interface ITSDecompiler {
		/// <summary>
		/// Reads the project's boot file and registers a matching simulator; failures are logged,
		/// not thrown.
		/// </summary>
		void Decompile();
	}
}
