/*
 * Exposes one shared program instance as a task, forwarding each lifecycle call unchanged to
 * PROG_1.
 */
namespace JalsaRix {
	using System.Iec61131Lib;
	using Eclr.Pcos;

	[TASK]
	public class __DEFAULT {
		public static Task __EclrObj;
		[PROGRAM]
		public static UNTITLE PROG_1;

		public void __Init() {
			PROG_1.__Init();
		}

		public void __RInit() {
			PROG_1.__RInit();
		}

		public void rctor() {
			PROG_1.rctor();
		}

		public void __Process() {
			PROG_1.__Process();
		}
	}
}
