/*
 * Pins the bit and string helpers of the BitUtil library through Run, each call a single cycle
 * with literal inputs.
 */
using System;
using Xunit;
using static Program.Tests.Runtime.StandInRuntime;

namespace Program.Tests.Runtime
{
    /// <summary>Bit functions of 010, run through the stand-in runtime as from its command line.</summary>
    public class BitFunctionTests
    {
        const string Library = "JalsaRix.BitUtil";

        [Fact]
        public void BitsAreTestedSetAndBytesSwapped()
        {
            // 16#0004 has only bit 2 set, so NO=2 tests TRUE and NO=3 tests FALSE.
            Assert.Equal("cycle 1: BIT_TEST=TRUE", Run(0, Library, "BIT_TEST", "IN=WORD#16#0004", "NO=2")[0]);
            Assert.Equal("cycle 1: BIT_TEST=FALSE", Run(0, Library, "BIT_TEST", "IN=WORD#16#0004", "NO=3")[0]);
            // Setting bit 3 in 1 gives 1 + 8 = 9.
            Assert.Equal("cycle 1: S_BIT_IN_WORD=9", Run(0, Library, "S_BIT_IN_WORD", "ENAB=TRUE", "IN=16#0001", "BIT_NO=3")[0]);
            // 16#1234 with its bytes swapped is 16#3412, which is 13330.
            Assert.Equal("cycle 1: SWAP=13330", Run(0, Library, "SWAP", "IN=16#1234")[0]);
        }

        [Fact]
        public void CharacterBeyondStringLogsErrorAndStopsProgram()
        {
            // N=2 of 'ABC' gives 66, the code of 'B', so N counts from 1, and N=5 lies past the
            // end and ends the run with exit code 1.
            Assert.Equal("cycle 1: GET_CHAR=66", Run(0, Library, "GET_CHAR", "IN='ABC'", "N=2")[0]);
            Assert.Equal(new[] { "error 16#8000 19", "program aborted with code 9" }, Run(1, Library, "GET_CHAR", "IN='ABC'", "N=5"));
        }
    }
}
