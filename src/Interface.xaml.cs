/*
 * Lets the user pick a serial port name on a navigation page and hands it back to the caller. The
 * constructor lists the names reported by SerialPort.GetPortNames in a ComboBox. The OK button
 * takes the selected name, saves it to the application settings, writes it to the Transfer object
 * and returns that object through OnReturn, while Cancel returns null. Lines received from the
 * port are read on the port's thread and marshalled to the UI thread before they are appended to a
 * paragraph.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using System.IO.Ports;
using System.Windows.Markup;

namespace UniLogNav
{
    /// <summary>
    /// Interaktionslogik für Interface.xaml
    /// </summary>
    /// 

    
    public partial class Interface : PageFunction<object>
    {
        /// <summary>
        /// Source for the ComboBox; being observable, later additions would show up in the list.
        /// </summary>
        public ObservableCollection<string> ElementList;
        private delegate void UpdateUiTextDelegate(string text);
        private string _myFileName { get; set; }

        public string MyFileName
        {
            get { return _myFileName; }
            set { _myFileName = value; }
        }

        private bool disposed = false;

        public string Ser { get; set; }

        FlowDocument mcFlowDoc = new FlowDocument();
        Paragraph para = new Paragraph();

        public object SelObject = null;
        string[] ports;


        SerialPort serial = new SerialPort();

        string recieved_data;

        public Interface(ref Transfer transfer)
        {
            InitializeComponent();
            // The caller's Transfer replaces the one created by the field initializer, which runs
            // before this body.
            trans2 = transfer;

            this.ElementList = new ObservableCollection<string>();

            ports = SerialPort.GetPortNames();
            
            try
            {
                foreach (string port in ports)
                {                 
                    ElementList.Add(port);
                }
                ComPortNames.ItemsSource = ElementList;
                // The ComboBox has no selection yet, so the text here is normally empty and the port
                // keeps its default name.
                if (ComPortNames.Text != string.Empty) serial.PortName = ComPortNames.Text;
            }

            catch
            {
                // Any exception while filling the list disposes the port object instead of
                // propagating.
                serial.Dispose();
            }
        }

        Transfer trans2 = new Transfer();
        Transfer trans4 = new Transfer();

       
        void ComPortNames_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            trans2.PortName1 = serial.PortName;
            UniLogNav.Properties.Settings.Default.Portname = serial.PortName;
            UniLogNav.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Matches the SerialPort.DataReceived signature; that event is raised on a worker thread,
        /// so the line goes to the UI thread through Dispatcher.Invoke, and ReadLine blocks until a
        /// full line arrives.
        /// </summary>
        private void Recieve(object sender, SerialDataReceivedEventArgs e)
        {
            recieved_data = serial.ReadLine();
            this.Dispatcher.Invoke(DispatcherPriority.Send, new UpdateUiTextDelegate(WriteData), recieved_data);
        }

        private void WriteData(string text)
        {

            para.Inlines.Add(text);
            mcFlowDoc.Blocks.Add(para);
        }

        private void Send_Data(object sender, RoutedEventArgs e)
        {
        }
        
        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected, the port keeps its current name, which is then saved as well.
            if (ComPortNames.SelectedItem != null) serial.PortName = ComPortNames.SelectedItem.ToString();
            UniLogNav.Properties.Settings.Default.Portname = serial.PortName;
            UniLogNav.Properties.Settings.Default.Save();
            trans2.PortName1 = serial.PortName;
            ReturnEventArgs<object> args = new ReturnEventArgs<object>(trans2);
            OnReturn(args);
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            OnReturn(null);
        }

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only a call with disposing true releases the port and sets the flag; later calls return
        /// at once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed) return;

            if (disposing)
            {
                if (serial != null)
                {
                    serial.Dispose();
                    serial = null;
                    disposed = true;
                }
                disposed = true;
            }
        }
        #endregion
    }
}
