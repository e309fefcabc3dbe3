/*
 * Returns the hash code of a fixed string as the module code.
 */
namespace TorvoLin.Common.TATK
{
	/// \brief 网络通讯模块

	public static class NetworkModule
	{
		/// \brief 获取编码

		public static int GetCode()
		{
			string tipCode = "TATKNetwork";
	
			return tipCode.GetHashCode();
		}
	}
}
