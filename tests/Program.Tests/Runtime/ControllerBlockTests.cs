/*
 * Runs controller, bit and arithmetic blocks through Runtime.Program.Run, capturing its output in
 * a StringWriter with one line per cycle. Comma lists give an input one value per cycle, and
 * inputs such as ST=@ET feed an output back in as an input. The PID convergence test instead
 * creates the block directly and plays the cycle loop itself, closing the loop over a made-up
 * process.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

namespace Program.Tests.Runtime
{
    /// <summary>Blocks of the controller libraries, run through the stand-in runtime as from its command line.</summary>
    public class ControllerBlockTests
    {
        /// <summary>
        /// Asserts the exit code before returning and drops empty lines, so for a single block the
        /// array index is the cycle number minus one.
        /// </summary>
        static string[] Run(int exitCode, params string[] args)
        {
            var output = new StringWriter();
            Assert.Equal(exitCode, global::Runtime.Program.Run(args, output));
            return output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void RetentiveOnDelayTimesOutAfterPresetWithStoredTimeFedBack()
        {
            // IN rises in cycle 2, ET counts in 10 ms steps and stops at PT, and Q turns on there.
            string[] cycles = Run(0, "DraviNor", "TRU_TON", "IN=FALSE,TRUE", "PT=T#40ms", "ST=@ET", "--cycles", "12", "--cycle", "T#10ms");
            Assert.Equal("cycle 2: Q=FALSE ET=T#0ms", cycles[1]);
            Assert.Equal("cycle 12: Q=TRUE ET=T#40ms", cycles[11]);
        }

        [Fact]
        public void CounterReachesPresetOnRisingEdgesOnly()
        {
            // Rising edges fall in cycles 2, 5 and 7, so CV goes 1, 2, 3, and the TRUE held over
            // into cycle 3 is not counted.
            string[] cycles = Run(0, "DraviNor", "TRU_CTU", "CU=FALSE,TRUE,TRUE,FALSE,TRUE,FALSE,TRUE", "PV=3", "SV=@CV", "--cycles", "7");
            Assert.Equal("cycle 6: Q=FALSE CV=2", cycles[5]);
            Assert.Equal("cycle 7: Q=TRUE CV=3", cycles[6]);
        }

        [Fact]
        public void RisingEdgeGivesOnePulse()
        {
            // STLK1 carries the previous clock, so Q is TRUE only in cycle 2, where CLK is TRUE
            // and STLK1 is still FALSE.
            string[] cycles = Run(0, "DraviNor", "TRU_R_TRIG", "CLK=FALSE,TRUE,TRUE", "STLK=@STLK1", "--cycles", "3");
            Assert.Equal(new[] { "cycle 1: Q=FALSE STLK1=FALSE", "cycle 2: Q=TRUE STLK1=FALSE", "cycle 3: Q=FALSE STLK1=TRUE" }, cycles);
        }

        [Fact]
        public void PidBringsMadeUpProcessToSetpoint()
        {
            // Inputs are set by name from their text, and Init runs once before the cycles.
            var pid = global::Runtime.Block.Create(typeof(DraviNor.TRU_FPID), new string[0]);
            foreach (string input in new[] { "AUTO=TRUE", "SPL=50", "KP=0.8", "TI=2", "Tscan=0.1", "HIGH=100", "LOW=0", "YoutIn=-1", "X=0" })
                pid.Set(input.Split('=')[0], input.Split('=')[1]);
            pid.Init();
            double x = 0;
            for (int cycle = 0; cycle < 300; cycle++)
            {
                // The error history is copied from output to input by hand each cycle, doing the
                // job of the @ wiring on the command line.
                pid.Put("ErrNextIn", pid.Get("ErrNext"));
                pid.Put("ErrLastIn", pid.Get("ErrLast"));
                // The round-trip format keeps x exact through its text form.
                pid.Set("X", x.ToString("R", CultureInfo.InvariantCulture));
                pid.Process();
                // Yout is the first output entry, and its text after "Yout=" is parsed with the
                // invariant culture.
                double y = double.Parse(pid.Outputs().First().Substring("Yout=".Length), CultureInfo.InvariantCulture);
                x += 0.1 * (y - x);   // first-order lag process
            }
            Assert.InRange(x, 49.5, 50.5);
        }

        [Fact]
        public void PidWithoutIntegralHoldsItsOutputAndFarErrorDrivesToTheActingLimit()
        {
            // With TI=0 and KP=1, the error 50 - 40 = 10 gives Yout=10 and cycle 3 still shows it
            // held. In the second run the error of 50 is past ERRMax=20, so Yout goes straight to
            // HIGH.
            string[] cycles = Run(0, "DraviNor", "TRU_FPID", "AUTO=TRUE", "SPL=50", "X=40", "KP=1", "TI=0", "Tscan=0.1", "HIGH=100", "LOW=0",
                "YoutIn=-1", "ErrNextIn=@ErrNext", "ErrLastIn=@ErrLast", "--cycles", "3");
            Assert.Equal("cycle 3: Yout=10 ErrNext=10 ErrLast=10 Yout2=10", cycles[2]);
            // Set point above the process value: a reverse-acting loop raises its output.
            Assert.Equal("cycle 1: Yout=100 ErrNext=0 ErrLast=50 Yout2=100",
                Run(0, "DraviNor", "TRU_FPID_PRO", "AUTO=TRUE", "SPL=50", "PV=0", "KP=1", "HIGH=100", "LOW=0", "ERRMax=20", "YoutIn=-1").Single());
        }

        [Fact]
        public void Unpack16SplitsWordIntoBits()
        {
            // 16#8005 sets bits 0, 2 and 15, so only D0, D2 and D15 are TRUE.
            string line = Run(0, "JalsaRix.Unpack16", "UNPACK16", "IN=16#8005").Single();
            Assert.Equal("cycle 1: D0=TRUE D1=FALSE D2=TRUE D3=FALSE D4=FALSE D5=FALSE D6=FALSE D7=FALSE D8=FALSE D9=FALSE D10=FALSE D11=FALSE D12=FALSE D13=FALSE D14=FALSE D15=TRUE", line);
        }

        [Fact]
        public void DivisionOfAnyNumbersUsesRuntimeTypeAndSkipsZeroDivisor()
        {
            // 17 / 5 truncates to 3, a zero divisor gives 0 instead of throwing, REAL inputs
            // divide as REAL to 2.5, and int.MinValue divided by -1 comes back as int.MinValue.
            Assert.Equal("cycle 1: TRU_DIV=3", Run(0, "IxriVio.Managed", "TRU_DIV", "IN1=DINT#17", "IN2=DINT#5").Single());
            Assert.Equal("cycle 1: TRU_DIV=0", Run(0, "IxriVio.Managed", "TRU_DIV", "IN1=DINT#17", "IN2=DINT#0").Single());
            Assert.Equal("cycle 1: TRU_DIV=2.5", Run(0, "IxriVio.Managed", "TRU_DIV", "IN1=REAL#5", "IN2=REAL#2").Single());
            Assert.Equal("cycle 1: TRU_DIV=-2147483648", Run(0, "IxriVio.Managed", "TRU_DIV", "IN1=DINT#-2147483648", "IN2=DINT#-1").Single());
        }

        [Fact]
        public void TwoWordsMakeReal()
        {
            // IN1 is the high word, so 16#3F80 and 0 form 16#3F800000, the IEEE 754 single for
            // 1.0.
            Assert.Equal("cycle 1: TRU_2INT_TO_REAL=1", Run(0, "IxriVio.Managed", "TRU_2INT_TO_REAL", "IN1=16#3F80", "IN2=0").Single());
        }
    }
}
