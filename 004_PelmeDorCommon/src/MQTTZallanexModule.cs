namespace PelmeDor.Common {
	/// <summary>
	/// 施耐德MQTT模块实现类。
	/// </summary>
	public static class MQTTZallanexModule {

		/// <summary>
		/// 获取模块编码的Int类型值。
		/// </summary>
		public static int GetCode() {
			// string.GetHashCode is not guaranteed stable across .NET runtimes or processes, so
			// this code should not be persisted or compared between them.
			return "MQTTZallanex".GetHashCode();
		}
	}
}
