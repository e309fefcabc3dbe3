/*
 * Runs buffer, file, clock and control blocks of the SystemLib library through Run. Several blocks
 * can run together: each "name:BLOCK" starts a block followed by its inputs, and "@name.OUTPUT"
 * wires one block's output into another's input. Every cycle prints one line per block, in the
 * order the blocks were given. Staggered Execute lists make the file blocks act one per cycle on
 * the handle opened first.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;
using static Program.Tests.Runtime.StandInRuntime;

namespace Program.Tests.Runtime
{
    /// <summary>Buffer, file and controller blocks of 075, run through the stand-in runtime as from its command line.</summary>
    public class SystemLibraryTests
    {
        const string Library = "JalsaRix.SystemLib";

        /// <summary>
        /// Takes the last line, which belongs to the last block given, finds "output=" in it and
        /// parses the number that follows, up to the next space.
        /// </summary>
        static float Last(string[] lines, string output)
        {
            string line = lines.Last();
            int at = line.IndexOf(output + "=") + output.Length + 1;
            return float.Parse(line.Substring(at).Split(' ')[0], CultureInfo.InvariantCulture);
        }

        [Theory]
        [InlineData("TRUE", "873594880")]     // big endian: 12 34 at bytes 2 and 3
        [InlineData("FALSE", "305397760")]    // little endian: 34 12
        public void ValueWrittenToBufferIsReadBack(string bigEndian, string buffer)
        {
            // Lines alternate per block, so index 2 is the write line of cycle 2 and index 3 the
            // read line. The read block is asked only in cycle 2, on the buffer the write block
            // produced.
            string[] cycles = Run(0, Library,
                "write:INT_TO_BUF", "REQ=TRUE", "BUF_FORMAT=" + bigEndian, "BUF_OFFS=2", "BUF_CNT=2", "SRC=INT#16#1234", "BUFFER=LWORD#0",
                "read:BUF_TO_INT", "REQ=FALSE,TRUE", "BUF_FORMAT=" + bigEndian, "BUF_OFFS=2", "BUF_CNT=2", "BUFFER=@write.BUFFER", "DST=INT#0", "--cycles", "2");
            Assert.Equal("cycle 2 write: DONE=TRUE ERROR=FALSE STATUS=0 SRC=4660 BUFFER=" + buffer, cycles[2]);
            Assert.Equal("cycle 2 read: DONE=TRUE ERROR=FALSE STATUS=0 DST=4660", cycles[3]);
        }

        [Fact]
        public void BufferTooShortIsRefusedWithStatus()
        {
            // An INT buffer has 2 bytes, but offset 1 plus count 2 needs 3, so the write is
            // refused with STATUS=3. With REQ FALSE in cycle 2, ERROR and STATUS are back to FALSE
            // and 0.
            Assert.Equal(new[] { "cycle 1: DONE=FALSE ERROR=TRUE STATUS=3 SRC=5 BUFFER=0", "cycle 2: DONE=FALSE ERROR=FALSE STATUS=0 SRC=5 BUFFER=0" },
                Run(0, Library, "INT_TO_BUF", "REQ=TRUE,FALSE", "BUF_FORMAT=FALSE", "BUF_OFFS=1", "BUF_CNT=2", "SRC=INT#5", "BUFFER=INT#0", "--cycles", "2"));
        }

        [Fact]
        public void FileIsWrittenSoughtReadClosedAndRemoved()
        {
            // Each run gets a fresh random folder, removed with its contents in finally even when
            // an assertion fails.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "data.bin");
            try
            {
                // Each Execute rises one cycle after the one before, so open, write, seek, read,
                // close and remove run in that order, all on the handle from open.
                string[] cycles = Run(0, Library,
                    "open:FILE_OPEN", "Execute=FALSE,TRUE", "Name='" + file + "'",
                    "write:FILE_WRITE", "Execute=FALSE,FALSE,TRUE", "Handle=@open.Handle", "Buffer=DINT#16#12345678", "Length=4",
                    "seek:FILE_SEEK", "Execute=FALSE,FALSE,FALSE,TRUE", "Handle=@open.Handle", "Position=1", "Mode=1",
                    "read:FILE_READ", "Execute=FALSE,FALSE,FALSE,FALSE,TRUE", "Handle=@open.Handle", "Buffer=DINT#0", "MaxLength=3",
                    "close:FILE_CLOSE", "Execute=FALSE,FALSE,FALSE,FALSE,FALSE,TRUE", "Handle=@open.Handle",
                    "remove:FILE_REMOVE", "Execute=FALSE,FALSE,FALSE,FALSE,FALSE,FALSE,TRUE", "Name='" + file + "'", "--cycles", "7");
                Assert.Contains("cycle 3 write: Buffer=305419896 Done=TRUE LengthWritten=4 Error=FALSE ErrorID=0", cycles);
                // The write stores 16#12345678 as 78 56 34 12, and after the seek the 3-byte read
                // starts at byte 1, giving 16#123456.
                Assert.Contains("cycle 5 read: Buffer=1193046 Done=TRUE LengthRead=3 Error=FALSE ErrorID=0", cycles);   // 56 34 12
                Assert.Contains("cycle 6 close: Done=TRUE Error=FALSE ErrorID=0", cycles);
                Assert.Contains("cycle 7 remove: Done=TRUE Error=FALSE ErrorID=0", cycles);
                Assert.False(File.Exists(file));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ControllersBringIntegratingProcessToSetpoint()
        {
            // The process block integrates the controller output and feeds it back as PV, so the
            // value ends near 50 only if the loop settles. CYCLE gives both blocks their 100 ms
            // step.
            string[] pid = Run(0, Library, "pid:PID", "ENABLE=TRUE", "AUTO=TRUE", "PV=@proc.XOUT", "SP=50", "KP=-0.5", "TR=2", "TD=0", "CYCLE=T#100ms",
                "proc:INTEGRAL", "ENABLE=TRUE", "RUN=TRUE", "R1=FALSE", "XIN=@pid.XOUT", "CYCLE=T#100ms", "--cycles", "400", "--cycle", "0");
            // Last picks the proc line, so XOUT here is the process value, not the controller
            // output.
            Assert.InRange(Last(pid, "XOUT"), 49.9f, 50.1f);
            string[] fpid = Run(0, Library, "pid:FPID", "AUTO=TRUE", "SPL=50", "X=@proc.XOUT", "KP=0.5", "TI=5", "TD=0", "Tscan=0.1", "HIGH=100", "LOW=-100",
                "proc:INTEGRAL", "ENABLE=TRUE", "RUN=TRUE", "R1=FALSE", "XIN=@pid.Yout", "CYCLE=T#100ms", "--cycles", "600", "--cycle", "0");
            Assert.InRange(Last(fpid, "XOUT"), 49.9f, 50.1f);
        }

        [Fact]
        public void ClockIsReadAsDateAndTime()
        {
            // The clock is read between two local times, and the lower bound is widened by a
            // second because the value read is cut to hundredths.
            DateTime before = DateTime.Now;
            string line = Run(0, Library, "RTC_S", "EN=TRUE").Single();
            DateTime after = DateTime.Now;
            // 25 characters: the hundredths of a second are cut off.
            Assert.Matches(@"^cycle 1: Q=TRUE CDT='DT#\d{4}-\d\d-\d\d-\d\d:\d\d:\d\d\.\d\d'$", line);
            // The 22 characters after '#' hold the date and time without the DT# prefix.
            DateTime read = DateTime.ParseExact(line.Substring(line.IndexOf('#') + 1, 22), "yyyy-MM-dd-HH:mm:ss.ff", CultureInfo.InvariantCulture);
            Assert.InRange(read, before.AddSeconds(-1), after);
        }

        [Fact]
        public void IntegralSumsAndDerivativeFollowsRamp()
        {
            // R1 in cycle 1 resets XOUT to X0=1, and in cycle 2 XIN=2 over 0.1 s adds 0.2, giving
            // 1.2.
            Assert.Equal(new[] { "cycle 1: Q=FALSE XOUT=1", "cycle 2: Q=TRUE XOUT=1.2" },
                Run(0, Library, "INTEGRAL", "ENABLE=TRUE", "RUN=TRUE", "R1=TRUE,FALSE", "X0=1", "XIN=2", "CYCLE=T#100ms", "--cycles", "2", "--cycle", "0"));
            // XIN rises by 1 every 100 ms, a slope of 10 per second.
            Assert.Equal("cycle 6: XOUT=10",
                Run(0, Library, "DERIVAT", "ENABLE=TRUE", "RUN=FALSE,TRUE", "XIN=0,1,2,3,4,5", "CYCLE=T#100ms", "--cycles", "6", "--cycle", "0")[5]);
        }
    }
}
