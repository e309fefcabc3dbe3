/*
 * Each test passes the library name, a block name, NAME=value inputs and run options to
 * StandInRuntime.Run, which checks the exit code and returns the non-empty output lines, one
 * "cycle N: ..." line per cycle; a comma list feeds one value per cycle. The last two tests call
 * the typed ENO forms directly instead, since the runtime does not pick them.
 */
using System;
using System.Linq;
using Xunit;
using static Program.Tests.Runtime.StandInRuntime;

namespace Program.Tests.Runtime
{
    /// <summary>Blocks of the IEC standard library (017), run through the stand-in runtime as from its command line; the ENO forms and typed overloads, which it does not pick, called directly.</summary>
    public class StandardLibraryTests
    {
        const string Library = "JalsaRix.Iec61131Standard";

        [Fact]
        public void TimersDelayStretchAndPulse()
        {
            // Array index k holds cycle k+1, so on[1] is cycle 2, where IN first reads TRUE and ET
            // still shows 0. With 10 ms cycles, ET reaches the 40 ms preset by cycle 6, and the
            // test expects it to stay there through cycle 12.
            string[] on = Run(0, Library, "TON", "IN=FALSE,TRUE", "PT=T#40ms", "--cycles", "12", "--cycle", "T#10ms");
            Assert.Equal("cycle 2: Q=FALSE ET=T#0ms", on[1]);
            Assert.Equal("cycle 12: Q=TRUE ET=T#40ms", on[11]);
            string[] off = Run(0, Library, "TOF", "IN=TRUE,FALSE", "PT=T#30ms", "--cycles", "12", "--cycle", "T#10ms");
            Assert.Equal("cycle 2: Q=TRUE ET=T#0ms", off[1]);
            Assert.Equal("cycle 12: Q=FALSE ET=T#30ms", off[11]);
            // IN drops at cycle 3, but the pulse is expected to last its full 30 ms; by cycle 12
            // it has ended, and ET is back at 0 because IN is FALSE.
            string[] pulse = Run(0, Library, "TP", "IN=FALSE,TRUE,FALSE", "PT=T#30ms", "--cycles", "12", "--cycle", "T#10ms");
            Assert.Equal("cycle 2: Q=TRUE ET=T#0ms", pulse[1]);
            Assert.Equal("cycle 12: Q=FALSE ET=T#0ms", pulse[11]);
            string[] retained = Run(0, Library, "TON_R", "IN=FALSE,TRUE", "PT=T#40ms", "--cycles", "12", "--cycle", "T#10ms");
            Assert.Equal(new[] { "cycle 2: Q=FALSE ET=T#0ms", "cycle 12: Q=TRUE ET=T#40ms" }, new[] { retained[1], retained[11] });
        }

        [Fact]
        public void CountersCountEdgesToPresetAndReset()
        {
            // Rising CU edges fall at cycles 2, 5 and 7 (cycle 3 holds TRUE and cycle 8 has no
            // edge), so CV is 2 at cycle 6 and hits PV=3 at cycle 7; RESET clears it at cycle 8.
            string[] up = Run(0, Library, "CTU", "CU=FALSE,TRUE,TRUE,FALSE,TRUE,FALSE,TRUE,TRUE", "RESET=FALSE,FALSE,FALSE,FALSE,FALSE,FALSE,FALSE,TRUE", "PV=3", "--cycles", "8");
            Assert.Equal(new[] { "cycle 6: Q=FALSE CV=2", "cycle 7: Q=TRUE CV=3", "cycle 8: Q=FALSE CV=0" }, new[] { up[5], up[6], up[7] });
            // LOAD sets CV to PV=2 in cycle 1, and the CD edges at cycles 2 and 4 bring it to 0.
            // The edge at cycle 6 is expected to leave CV at 0 rather than go below it.
            string[] down = Run(0, Library, "CTD", "CD=FALSE,TRUE,FALSE,TRUE,FALSE,TRUE", "LOAD=TRUE,FALSE", "PV=2", "--cycles", "6");
            Assert.Equal(new[] { "cycle 1: Q=FALSE CV=2", "cycle 4: Q=TRUE CV=0", "cycle 6: Q=TRUE CV=0" }, new[] { down[0], down[3], down[5] });
            // The CU edges at cycles 2 and 4 bring CV to PV=2, which sets QU; the CD edge at cycle
            // 5 takes CV back down to 1.
            string[] both = Run(0, Library, "CTUD", "CU=FALSE,TRUE,FALSE,TRUE,FALSE", "CD=FALSE,FALSE,FALSE,FALSE,TRUE", "PV=2", "--cycles", "5");
            Assert.Equal(new[] { "cycle 4: QU=TRUE QD=FALSE CV=2", "cycle 5: QU=FALSE QD=FALSE CV=1" }, new[] { both[3], both[4] });
        }

        [Fact]
        public void EdgeDetectorsGiveOnePulse()
        {
            Assert.Equal(new[] { "cycle 1: Q=FALSE", "cycle 2: Q=TRUE", "cycle 3: Q=FALSE" }, Run(0, Library, "R_TRIG", "CLK=FALSE,TRUE,TRUE", "--cycles", "3"));
            Assert.Equal(new[] { "cycle 1: Q=FALSE", "cycle 2: Q=TRUE", "cycle 3: Q=FALSE" }, Run(0, Library, "F_TRIG", "CLK=TRUE,FALSE,FALSE", "--cycles", "3"));
        }

        [Fact]
        public void ByteOrderIsSwappedOnlyTowardsBigEndian()
        {
            Assert.Equal("cycle 1: TO_BIG_ENDIAN=13330", Run(0, Library, "TO_BIG_ENDIAN", "IN=INT#16#1234").Single());          // 16#3412
            // 4660 is 16#1234 unchanged, so the little-endian direction is expected to leave the
            // value as it is.
            Assert.Equal("cycle 1: TO_LITTLE_ENDIAN=4660", Run(0, Library, "TO_LITTLE_ENDIAN", "IN=INT#16#1234").Single());
        }

        [Fact]
        public void ReplaceSubstitutesCharactersAtPosition()
        {
            // P counts from 1: position 7 of 'Hello world' is 'w', and L=5 covers 'world'.
            Assert.Equal("cycle 1: REPLACE='Hello there'", Run(0, Library, "REPLACE", "IN1='Hello world'", "IN2='there'", "L=5", "P=7")[0]);
        }

        [Fact]
        public void ReplaceAtPositionZeroLogsErrorAndStopsProgram()
        {
            Assert.Equal(new[] { "error 16#8000 20", "program aborted with code 9" }, Run(1, Library, "REPLACE", "IN1='Hello world'", "IN2='there'", "L=5", "P=0"));
        }

        [Fact]
        public void TypedLiteralBeyondTargetTypeLogsErrorAndStopsProgram()
        {
            // 300 is beyond the range of BYTE, which is 0 to 255.
            Assert.Equal(new[] { "error 16#8000 24", "program aborted with code 9" }, Run(1, Library, "STRING_TO_BYTE", "IN='DWORD#300'"));
        }

        [Fact]
        public void SmallestDintByMinusOneGivesResultOrEno()
        {
            // -2147483648 / -1 would be 2147483648, one past int.MaxValue, so DIV reports ENO
            // false. The remainder is 0, so MOD succeeds.
            Assert.False(JalsaRix.DIV.__Process_ENO(out int quotient, int.MinValue, -1));
            Assert.True(JalsaRix.MOD.__Process_ENO(out int remainder, int.MinValue, -1));
            Assert.Equal(0, remainder);
            Assert.Equal(0, JalsaRix.MOD.__Process(int.MinValue, -1));
        }

        [Fact]
        public void EnoIsFalseForResultsOutOfRange()
        {
            // 50000 * 50000 = 2500000000, far above ushort's 65535. 2147483648 is one past
            // int.MaxValue, -3 is below ulong's range, and 16#8000000000000000 is one past
            // long.MaxValue.
            Assert.False(JalsaRix.MUL.__Process_ENO(out ushort product, 50000, 50000));
            Assert.False(JalsaRix.TRUNC.__Process_ENO(out int truncated, 2147483648f));
            Assert.False(JalsaRix.REAL_TO_ULINT.__Process_ENO(out ulong rounded, -3f));
            Assert.False(JalsaRix.LWORD_TO_LINT.__Process_ENO(out long signed, 0x8000000000000000));
        }
    }
}
