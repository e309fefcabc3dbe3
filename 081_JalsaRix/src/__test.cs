/*
 * Acts as a task wrapper whose lifecycle methods each forward directly to the single static
 * program instance tr.
 */
using System.Iec61131Lib;

namespace JalsaRix {
    [TASK]
    public class __test {

        public static Eclr.Pcos.Task __EclrObj;
        [PROGRAM]
        public static test tr;
        public void __Init() {
            tr.__Init();
        }
        
        public void __RInit() {
            tr.__RInit();
        }
        
        public void rctor() {
            tr.rctor();
        }
        
        public void __Process() {
            tr.__Process();
        }
    }
}
