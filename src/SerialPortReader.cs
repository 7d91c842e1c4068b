using System;
using System.Net.Sockets;
using System.IO.Ports;


namespace UniLogNav
{
    /// <summary>
    /// Wraps up to two serial ports. Received lines are kept only as the last value read per port
    /// and are fetched by polling ReadData1 and ReadData2.
    /// </summary>
    public class SerialPortReader
    {
       
        private string received_data1;
        private string received_data2;
        private bool disposed = false;
        SerialPort ser1 = new SerialPort();
        SerialPort ser2 = new SerialPort();

        public SerialPortReader SetSer1(SerialPort modul)
        {
            ser1 = modul;
            return this;
        }
        public SerialPortReader SetSer2(SerialPort modul)
        {
            ser2 = modul;
            return this;
        }

        #region Serial
        /// <summary>
        /// Öffnen der Schnittstelle
        /// </summary>
        /// <param name="inittext"></param>
        /// <returns></returns>
        public string InitPort(string inittext)
        {
            Console.WriteLine(inittext);


            string[] ports = SerialPort.GetPortNames();
            try
            {

                // Port 1 takes the port saved on the Interface page when it is listed and not "COM1".
                // Otherwise it takes the last name; with no ports, Length - 1 is -1, which throws
                // IndexOutOfRangeException and produces the "1" result.
                // A port still open from an earlier call is closed first, since an open port's name
                // cannot be set.
                if (ser1.IsOpen) ser1.Close();
                string chosen = Properties.Settings.Default.Portname;
                ser1.PortName = chosen != "COM1" && Array.IndexOf(ports, chosen) >= 0 ? chosen : ports[ports.Length - 1];
                ser1.BaudRate = Properties.Settings.Default.Baudrate;

                // With two or more ports, port 2 takes the last name, or the one before it when the last
                // is port 1's. For example, COM3 and COM4 with no port chosen give ser1=COM4 and ser2=COM3.
                if (ports.Length > 1)
                {
                    if (ser2.IsOpen) ser2.Close();
                    // Waits one second after closing before the port names are reassigned.
                    System.Threading.Thread.Sleep(1000);

                    ser2.PortName = ports[ports.Length - 1] != ser1.PortName ? ports[ports.Length - 1] : ports[ports.Length - 2];
                    ser2.BaudRate = Properties.Settings.Default.Baudrate;
                }
            }
            catch (IndexOutOfRangeException)
            {
                return "1";
            }



            // The handlers are removed before they are added, so repeated calls to InitPort keep
            // one subscription per port.
            ser1.DataReceived -= new SerialDataReceivedEventHandler(Receive1);
            ser1.DataReceived += new SerialDataReceivedEventHandler(Receive1);
            ser1.Handshake = Handshake.None;
            ser1.Parity = Parity.None;
            ser1.DataBits = 8;
            ser1.StopBits = StopBits.One;
            ser1.ReadTimeout = 500;
            ser1.WriteTimeout = 500;
            // "COM1" acts as the marker for a port that is not used. A real second port named COM1
            // is therefore never opened.
            if (ser2.PortName != "COM1")
            {
                ser2.DataReceived -= new SerialDataReceivedEventHandler(Receive2);
                ser2.DataReceived += new SerialDataReceivedEventHandler(Receive2);
                ser2.Handshake = Handshake.None;
                ser2.Parity = Parity.None;
                ser2.DataBits = 8;
            }
            if (!ser1.IsOpen)
            {
                try
                {
                    ser1.Open();
                    if (ser2.PortName != "COM1")
                    {
                        ser2.Open();
                    }
                }

                catch ( Exception ex )
                {
                    Console.WriteLine(ex.Message) ;
                    return "2";
                }
            }
            return "0";




        }
        /// <summary>
        /// Nach Port Events filtern
        /// </summary>
        private void Receive1(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {

                // ReadLine blocks for up to ReadTimeout, 500 ms, waiting for a newline. A timeout
                // is caught below.
                if (ser1.IsOpen)  received_data1 = ser1.ReadLine();
                received_data1 = received_data1.Trim(new Char[] { ' ','\r','\n' });
                // Discards bytes received after the first line, so only one line per event is
                // kept.
                ser1.DiscardInBuffer();
            }
            catch (Exception ex) { Console.WriteLine(ex.Message); }
        }



        private void Receive2(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                // A read that fails, for example on a port closed while it waits for a newline, is
                // caught as in Receive1.
                if (ser2.IsOpen)   received_data2 = ser2.ReadLine();
                received_data2 = received_data2.Trim(new Char[] { ' ', '\r', '\n' });
            }
            catch (Exception ex) { Console.WriteLine(ex.Message); }
        }
        public string ReadData1(string text)
        {
            Console.WriteLine(text);
            return received_data1;
        }
        public string ReadData2(string text)
        {
            Console.WriteLine(text);
            return received_data2;
        }

        public string OpenPort(string text)
        {
            Console.WriteLine(text);

            // Returns "0" if port 1 is open after a 100 ms wait, otherwise "1". Open itself can
            // still throw.
            if (!ser1.IsOpen) ser1.Open();
            System.Threading.Thread.Sleep(100);
            if (ser1.IsOpen) return "0"; else return "1";


        }
        public string ClosePort(string text)
        {

            Console.WriteLine(text);

            ser1.Close();

            // Waits one second after closing before reporting "0".
            System.Threading.Thread.Sleep(1000);


            return "0";

        }
        #endregion

        #region Dispose
        /// <summary>
        /// Gibt die SerialPort Ressourcen frei.       
        /// </summary>
        public void Dispose()
        {
            // Dispose of the managed and unmanaged
            // resources used.
            Dispose(true);

            // Tell the GC that the Finalize process no longer needs
            // to be run for this object.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gibt die SerialPort Ressourcen frei.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {

            // Makes repeated Dispose calls do nothing.
            if (disposed)
            {
                // Already disposed.
                return;
            }

            if (disposing)
            {
                if (ser1 != null)
                {
                    ser1.Dispose();
                    ser1 = null;

                    // Keep track of the dispose state.
                    disposed = true;


                }

                if (ser2 != null)
                {
                    ser2.Dispose();
                    ser2 = null;
                    // Keep track of the dispose state.
                    disposed = true;
                }

                // Keep track of the dispose state.
                disposed = true;


            }
        }

        #endregion
    }

}
