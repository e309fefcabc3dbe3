using System;
using System.Iec61131Lib;
using Eclr;

namespace JalsaRix
{
/* STRUKTUR

ENABLE
  Bestimmt das Verhalten des FB.
ENABLE = FALSE
  d.h. der Baustein wird nicht bearbeitet, die Ausgänge bleiben unverändert.
RUN
  ENABLE = TRUE
    d.h. der Änderung-Ausgang is der aktuellen Änderung an Eingängen.
  RUN = TRUE
    d.h. Änderung-Berechenung geschehen auf normalen Weise*.
 RUN = FALSE
    d.h. nur 0.0 ist der Ausgang.

*/
    [FUNCTION_BLOCK]
    public class DERIVAT
    {
        [VAR_INPUT("BOOL")]
        public bool ENABLE;
        [VAR_INPUT("BOOL")]
        public bool RUN;
        [VAR_INPUT("REAL")]
        public float XIN;
        [VAR_INPUT("TIME")]
        public UInt32 CYCLE;
        [VAR_OUTPUT("REAL")]
        public float XOUT;
        public float D_X1;
        public float D_X2;
        public float D_X3;
        public void __Init()
        {
        }
        /// <summary>
        /// Estimates the slope from the current sample and the last three, dividing by ten cycle
        /// times in seconds.
        /// </summary>
        public void __Process()
        {
            if (ENABLE)
            {
                if (RUN)
                {
                    // CYCLE is in milliseconds; with CYCLE 100 and samples 0, 1, 2, 3 the result
                    // is (3*3 + 2 - 1) / 1.0 = 10 per second.
                    XOUT = (3 * (XIN - D_X3) + D_X1 - D_X2) / (10 * (CYCLE / 1000.0f));
                    // Shifted oldest first so no stored sample is lost before it moves.
                    D_X3 = D_X2;
                    D_X2 = D_X1;
                    D_X1 = XIN;
                }
                else
                {
                    // While stopped, all history takes the current input so the first running
                    // cycle gives no jump.
                    XOUT = 0;
                    D_X3 = XIN;
                    D_X2 = XIN;
                    D_X1 = XIN;
                }
            }
        }
    }

}
