/*
 * Tests SerialPortReader against two emulated analysers. Each test initialises the ports, writes
 * text to the analyser ends of the links, then polls the reader's two read methods until they stop
 * returning null or five seconds pass. The reader is disposed in a finally block so its ports are
 * closed even when an assertion fails. Which analyser becomes port 1 depends on the order of the
 * port names unless the Portname setting picks it, so the tests either send to both ends or set
 * that setting first.
 */
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace UniLogNav.Tests
{
    /// <summary>
    /// Runs inside stubs/serial-ports.sh, whose analyser ends of /dev/ttyUSB0 and /dev/ttyUSB1
    /// are /tmp/analyser0 and /tmp/analyser1.
    /// </summary>
    public class SerialPortReaderTests
    {
        private static void Send(int port, string line)
        {
            File.WriteAllText("/tmp/analyser" + port, line);
        }

        /// <summary>
        /// Polls every 50 ms and gives up after 5000 ms without failing itself, so a timeout shows
        /// up as a failed assertion on a null reading afterwards.
        /// </summary>
        private static void WaitFor(System.Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 5000) Thread.Sleep(50);
        }

        [Fact]
        public void Reading_gives_each_ports_last_line_trimmed()
        {
            SerialPortReader sr = new SerialPortReader();
            try
            {
                Assert.Equal("0", sr.InitPort("INIT"));
                Send(0, "T0.42\r\n");
                Send(1, "T1.50\r\n");
                WaitFor(() => sr.ReadData1("READ") != null && sr.ReadData2("READ2") != null);
                string[] pair = { sr.ReadData1("READ"), sr.ReadData2("READ2") };
                // Sorting removes the dependence on which analyser is port 1: whatever the port
                // order, the pair becomes "T0.42", "T1.50".
                System.Array.Sort(pair);
                Assert.Equal(new[] { "T0.42", "T1.50" }, pair);
            }
            finally { sr.Dispose(); }
        }

        [Fact]
        public void Ports_read_again_after_a_new_InitPort_while_port_2_waits_for_a_line_end()
        {
            SerialPortReader sr = new SerialPortReader();
            try
            {
                Assert.Equal("0", sr.InitPort("INIT"));
                // Each line is sent in two halves, and the second InitPort happens between them.
                // EndsWith is used because the test does not require the first half "T5" to
                // survive the reopen.
                Send(0, "T5");
                Send(1, "T5");
                Thread.Sleep(1000);
                // Closing port 2 fails its waiting read; uncaught, that ends the test process.
                Assert.Equal("0", sr.InitPort("INIT"));
                Send(0, ".00\r\n");
                Send(1, ".00\r\n");
                WaitFor(() => sr.ReadData1("READ") != null && sr.ReadData2("READ2") != null);
                Assert.EndsWith(".00", sr.ReadData1("READ"));
                Assert.EndsWith(".00", sr.ReadData2("READ2"));
            }
            finally { sr.Dispose(); }
        }

        [Fact]
        public void Port_reads_again_after_close_and_open()
        {
            SerialPortReader sr = new SerialPortReader();
            try
            {
                Assert.Equal("0", sr.InitPort("INIT"));
                Assert.Equal("0", sr.ClosePort("closeport"));
                Assert.Equal("0", sr.OpenPort("openport"));
                // Sent to both analyser ends, since the order of the port names decides which is port 1.
                Send(0, "T2.00\r\n");
                Send(1, "T2.00\r\n");
                WaitFor(() => sr.ReadData1("READ") != null);
                Assert.Equal("T2.00", sr.ReadData1("READ"));
            }
            finally { sr.Dispose(); }
        }

        [Fact]
        public void Port_saved_on_the_interface_page_is_port_1()
        {
            // The first listed name is not the last one, so it is not port 1 without the setting.
            string chosen = System.IO.Ports.SerialPort.GetPortNames()[0];
            // Reads the last character of the name as one digit, for example "/dev/ttyUSB1" gives
            // '1' - '0' = 1 and so targets /tmp/analyser1. This works only for a single-digit
            // suffix.
            int port = chosen[chosen.Length - 1] - '0';
            SerialPortReader sr = new SerialPortReader();
            try
            {
                Properties.Settings.Default.Portname = chosen;
                Assert.Equal("0", sr.InitPort("INIT"));
                Send(port, "T3.00\r\n");
                // 1 - port addresses the other analyser (0 becomes 1, 1 becomes 0), so port 2 must
                // read "T4.00".
                Send(1 - port, "T4.00\r\n");
                WaitFor(() => sr.ReadData1("READ") != null && sr.ReadData2("READ2") != null);
                Assert.Equal("T3.00", sr.ReadData1("READ"));
                Assert.Equal("T4.00", sr.ReadData2("READ2"));
            }
            finally
            {
                // Puts the shared setting back to COM1 so later tests in the same process do not
                // inherit the chosen name.
                Properties.Settings.Default.Portname = "COM1";
                sr.Dispose();
            }
        }
    }
}
