namespace JalsaRix {
    using System.Iec61131Lib;

    [System.Iec61131Lib.FUNCTION_BLOCK()]
    public class UNPACK16 {
        
        /// <summary>
        /// Outputs change only inside __Process, so between cycles they keep the last unpacked
        /// value. Before the first cycle they hold the bool default of false.
        /// </summary>
        public bool D0;
        
        public bool D1;
        
        public bool D2;
        
        public bool D3;
        
        public bool D4;
        
        public bool D5;
        
        public bool D6;
        
        public bool D7;
        
        public bool D8;
        
        public bool D9;
        
        public bool D10;
        
        public bool D11;
        
        public bool D12;
        
        public bool D13;
        
        public bool D14;
        
        public bool D15;
        
        /// <summary>
        /// Being a ushort, IN has exactly sixteen bits, so D0 through D15 cover every bit and no
        /// input bit is ignored.
        /// </summary>
        public ushort IN;
        
        public void __Init() {
        }
        
        public void __RInit() {
        }
        
        public void rctor() {
        }
        
        /// <summary>
        /// Each output Dn becomes true exactly when bit n of IN is set, since the test reads as
        /// "masked value is not zero". For example, IN = 5 (binary 101) sets D0 and D2 and clears
        /// the other fourteen.
        /// </summary>
        public void __Process() {
            // Assign value to D0
            this.D0 = (((this.IN & 1) == 0) != true);
            // Assign value to D1
            this.D1 = (((this.IN & 2) == 0) != true);
            // Assign value to D2
            this.D2 = (((this.IN & 4) == 0) != true);
            // Assign value to D3
            this.D3 = (((this.IN & 8) == 0) != true);
            // Assign value to D4
            this.D4 = (((this.IN & 16) == 0) != true);
            // Assign value to D5
            this.D5 = (((this.IN & 32) == 0) != true);
            // Assign value to D6
            this.D6 = (((this.IN & 64) == 0) != true);
            // Assign value to D7
            this.D7 = (((this.IN & 128) == 0) != true);
            // Assign value to D8
            this.D8 = (((this.IN & 256) == 0) != true);
            // Assign value to D9
            this.D9 = (((this.IN & 512) == 0) != true);
            // Assign value to D10
            this.D10 = (((this.IN & 1024) == 0) != true);
            // Assign value to D11
            this.D11 = (((this.IN & 2048) == 0) != true);
            // Assign value to D12
            this.D12 = (((this.IN & 4096) == 0) != true);
            // Assign value to D13
            this.D13 = (((this.IN & 8192) == 0) != true);
            // Assign value to D14
            this.D14 = (((this.IN & 16384) == 0) != true);
            // Assign value to D15
            this.D15 = (((this.IN & 32768) == 0) != true);
        }
    }
}
