/*
 * Polls one or two serial ports on a 100 ms UI-thread timer. When the interval chosen in the
 * settings comes due, it averages and scales the readings taken so far, plots them, adds a row to
 * the list view and appends a semicolon-separated record to the measurement file. The constructor
 * retries port initialization until it succeeds or the user quits, then loads the settings, makes
 * sure the log and data files exist, starts the timer and calls Init to add one chart line per
 * channel of the device type. Each tick calls Actualize to reload the settings, then WriteData1,
 * OutData and WriteData2 in that order, sharing state through running sums, counts, the latest
 * values and the sequence number zv, which is persisted in the settings. Menu handlers navigate to
 * sub-pages, handing over transfer by reference, and apage_Return takes the result back and
 * reopens the port.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Research.DynamicDataDisplay;

namespace UniLogNav
{
    /// <summary>
    /// Interaktionslogik für Page1.xaml
    /// </summary>
    public partial class Page1 : Page, INotifyPropertyChanged
    {
        /// <summary>
        /// All chart lines read from this one collection, so every point OutData adds feeds the
        /// THC, CH4, NMHC and limit lines at once; each line picks its own property from the point.
        /// </summary>
        private VoltageViewModel.VoltagePointCollection voltagePointCollection = new VoltageViewModel.VoltagePointCollection();

        /// <summary>
        /// Raw line from the first port. Its prefix is stripped in place, and it is set to empty
        /// once parsed so that later checks in WriteData1 skip it.
        /// </summary>
        private string received_data1;
        private string received_data2;
        /// <summary>
        /// value1 to value3 hold the "N"-formatted numbers of the last record, shared by the list
        /// row and the file line.
        /// </summary>
        private string value1;
        private string value2;
        private string value3;
        public string myDateSeparator;
        /// <summary>
        /// Number of THC readings added for device type 2 since the last output; OutData divides
        /// the THC sum by it for that type and then resets it.
        /// </summary>
        public int thcCountType2;
        /// <summary>
        /// Number of values added to the CH4 sum since the last output, by both WriteData1 and
        /// WriteData2; OutData divides by it and resets it to 0.
        /// </summary>
        public int ch4Count;
        /// <summary>
        /// Number of THC readings added for types 1, 3 and 4 since the last output.
        /// </summary>
        public int thcCount;
        /// <summary>
        /// Used only to create the measurement file; the stream is disposed straight away and
        /// records are appended by path.
        /// </summary>
        public System.IO.FileStream lf;
        public System.IO.FileStream logf;
        /// <summary>
        /// Interval length in seconds taken from TimerRate; exactly one of tra_sec and tra_min is
        /// non-zero after Periodic_RefreshLogging runs.
        /// </summary>
        private int tra;
        private int tra_sec;
        private int tra_min;
        public string receivedData;
        /// <summary>
        /// Clock minute and second of the current tick, tested against the interval.
        /// </summary>
        private int CurMinutes;
        private int CurSeconds;
        /// <summary>
        /// Index into TimerRate, loaded from the settings on every tick.
        /// </summary>
        private int selectedIndex;
        /// <summary>
        /// Remainder of the current second or minute by the interval; 0 means the interval is due.
        /// </summary>
        private int cmod;
        /// <summary>
        /// Index into Ranges, which picks the factor applied to every average.
        /// </summary>
        private int rangeIndex;
        /// <summary>
        /// Passed into every VoltagePoint; PlotGW draws the points' GwVoltage as the red "Limit"
        /// line.
        /// </summary>
        private double gw;

        /// <summary>
        /// Handed by reference to every sub-page and replaced by the page's result in apage_Return;
        /// OutData stores the latest scaled values in it.
        /// </summary>
        private Transfer transfer = new Transfer();
        /// <summary>
        /// Record sequence number. It is loaded from the Lfn setting so numbering continues across
        /// runs, set to 0 when a new data file is created, and raised by one before each record.
        /// </summary>
        private int zv = 0;
        /// <summary>
        /// Holds a running sum between outputs: WriteData1 adds each parsed reading, and OutData
        /// divides it by the count and then sets it to 0.
        /// </summary>
        public double mittelwert_thc = 0.0;        /// Mittelwert THC
        /// <summary>
        /// Running sum for the CH4 (or second THC) channel. WriteData2 saves it to the CH4 setting,
        /// and Actualize reads it back from that setting on every tick.
        /// </summary>
        public double mittelwert_ch4 = 0.0;        /// Mittelwert CH4
        /// <summary>
        /// Device types: 1 THC, 2 THC and CH4, 3 THC, CH4 and NMHC, 4 two THC channels. Type 4
        /// carries its second THC channel in the CH4 fields (rwCH4, mittelwert_ch4, ch4Count).
        /// </summary>
        private int dtype = 1;    /// Gerätetype 1: THC, 2: THC CH4, 3: THC CH4 NMHC 4: THC THC
        /// <summary>
        /// Holds the last parsed raw reading until OutData replaces it with the scaled average; the
        /// status label shows whichever is current.
        /// </summary>
        private double rwTHC = 0.0;                // Messwert THC
        private double rwCH4 = 0.0;	               //          CH4
        private double rwNMHC = 0.0;               //          NMHC
        /// <summary>
        /// Carries the sums from WriteData1 and WriteData2 to OutData through sValue1 and sValue2,
        /// and serves as DataContext after each output.
        /// </summary>
        private readonly LogData logData = new LogData("", "", "", "", "");
        /// <summary>
        /// Read-only, but still assigned in the constructor's catch block, which C# allows inside a
        /// constructor.
        /// </summary>
        private readonly string logpath = "D:\\log2.txt";      //   default log file
        /// <summary>
        /// The paths are rebuilt from the settings on every tick in Actualize, so a change of
        /// folder or file name takes effect on the next record.
        /// </summary>
        private string fullpath = string.Empty;
        private string fullpath_en = string.Empty;
        private string fulldir = string.Empty;
        private string fulldir_en = string.Empty;
        private string fullfile = string.Empty;
        /// <summary>
        /// Interval lengths in seconds, indexed by selectedIndex. Values of 60 and over are
        /// scheduled in whole minutes: 600 gives 10 minutes, 3600 gives 60.
        /// </summary>
        public int[] TimerRate = new int[] { 1, 5, 10, 30, 60, 600, 1800, 3600 };
        /// <summary>
        /// Guard that stops one due second or minute from producing a record on each of its ten 100
        /// ms ticks.
        /// </summary>
        private int ac = 0;
        public string pdfpath = string.Empty;
        /// <summary>
        /// Every port operation wraps a method of sr in this delegate and calls it with a command
        /// string, getting a status or data string back.
        /// </summary>
        public delegate string SerialHandler(string value1);
        /// <summary>
        /// Last raw line from the first port. "err" means no data; it is reset to "err" after each
        /// due tick.
        /// </summary>
        public string inbyte = "err";
        /// <summary>
        /// Range factors indexed by rangeIndex: index 2 multiplies each average by 100.
        /// </summary>
        private readonly int[] Ranges = new int[] { 1, 10, 100, 1000, 10000 };
        private readonly SerialPortReader sr = new SerialPortReader();
        public ListView Items { get; set; }
        /// <summary>
        /// Makes a file-error message box appear once per session instead of on every tick;
        /// Actualize and the type 1 output share it.
        /// </summary>
        private bool first = true;
        /// <summary>
        /// Ticks on the UI dispatcher, so its handler may touch controls directly and runs OutData
        /// synchronously.
        /// </summary>
        private readonly DispatcherTimer dispatcherTimer = new DispatcherTimer();

        /// <summary>
        /// Only stores the reader and builds the UI; port initialization, settings loading, file
        /// checks, the timer and Init run only in the parameterless constructor.
        /// </summary>
        public Page1(SerialPortReader reader)
        {
            sr = reader;
            InitializeComponent();
        }
        public Page1()
        {
            // A failure while building the UI is logged and construction goes on, so later control
            // access can still throw.
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                WriteLog(ex.ToString());
            }
            // Checks the language menu entry whose Tag equals the current UI culture name, for
            // example "de-DE".
            foreach (System.Windows.Controls.MenuItem item in menuItemLanguages.Items)
            {
                if (item.Tag.ToString().Equals(CultureInfo.CurrentUICulture.Name))
                    item.IsChecked = true;
            }
            // Starts the static five-second timer, which only writes a console line.
            SetTimer();
            inbytes = null;
            DataContext = this;         //  prepare to display serial data
            gw = Properties.Settings.Default.GW;
            // Blocks construction until InitPort returns "0": each failed attempt shows the
            // Check_serial message, waits one second and asks whether to quit, and Yes ends the
            // process.
            serialHandler = new SerialHandler(sr.InitPort);        //  serial port initialization
            do
            {
                inbytes = serialHandler(value1: "INIT");
                Check_serial(inbytes);
                Thread.Sleep(1000);

                if (inbytes != "0")
                {
                    MessageBoxResult mres = MessageBox.Show("Programm beenden?", "UniLog", System.Windows.MessageBoxButton.YesNo, MessageBoxImage.Question, System.Windows.MessageBoxResult.No);
                    switch (mres)
                    {
                        case System.Windows.MessageBoxResult.Yes:
                            Environment.Exit(0);
                            break;
                        case System.Windows.MessageBoxResult.No:
                            break;
                    }
                }

            } while (inbytes != "0");
            // The interval and range indexes are copied into transfer so sub-pages start from the
            // current choice.
            rangeIndex = Properties.Settings.Default.Rindex;
            selectedIndex = Properties.Settings.Default.Index;  //  Messintervall
            transfer.IntervalIndex = selectedIndex;             //    an Page2
            transfer.RangeIndex = rangeIndex;                   //     Messbereich
            fulldir = Properties.Settings.Default.FullDir;      //   Verzeichnis   
            fulldir_en = Properties.Settings.Default.FullDir_en;//   Verzeichnis  
            fullfile = Properties.Settings.Default.FullFile;    //   Datei
            // Both language variants of the path are built, but records are written only to
            // fullpath.
            fullpath_en = System.IO.Path.Combine(fulldir_en, fullfile); //  voller Pfad EN
            fullpath = System.IO.Path.Combine(fulldir, fullfile);       //  voller Pfad D    
            // If the data file turns out to be missing below, zv is reset to 0 so that the new
            // file's first record is numbered 1.
            zv = Properties.Settings.Default.Lfn;                       //   aktuelle LFN

            try
            {
                // Creating the file and disposing it at once only makes sure the log file exists.
                // WriteLog reopens it by path for every entry.
                if (!System.IO.File.Exists(logpath))   //   Logfile auf D protokollieren
                {
                    logf = System.IO.File.Create(logpath);
                    logf.Dispose();
                    WriteLog("Logfile created");
                }
            }
            catch (Exception exlog)
            {
                // For de-DE and en-US the log file is created once more and a message appears only
                // if that also leaves logf null; any other culture gets the message at once.
                switch (CultureInfo.CurrentCulture.Name)
                {
                    case "de-DE":
                        {
                            logpath = "D:\\log2.txt";   //   letztmalig versuchen
                            try
                            {
                                logf = System.IO.File.Create(logpath);
                            }
                            catch (Exception) { }
                            if (logf == null) MessageBox.Show("Der Ordner  D:\\ ist schreibgeschützt oder nicht vorhanden", "Dateifehler");
                        }
                        break;
                    case "en-US":
                        {
                            logpath = "D:\\log2.txt";   //   letztmalig versuchen
                            try
                            {
                                logf = System.IO.File.Create(logpath);
                            }
                            catch (Exception) { }
                            if (logf == null) MessageBox.Show("The Folder  D:\\  is not availlable or write-protected ", "File Error!");
                        }
                        break;
                    default:

                        MessageBox.Show("The Folder     C:\\users\\Public\\  is not availlable or write-protected ", "File Error!");
                        break;
                }
                // WriteLog swallows its own errors, so this entry is lost if the log file still
                // cannot be opened.
                WriteLog(exlog.ToString());
            }
            finally
            {
                // Releases the handle in every case so that WriteLog can reopen the file by path.
                if (logf != null) logf.Dispose();     //  Log als Textdatei auf D
            }

            try
            {
                // A missing measurement file is created empty here; records are then appended by
                // OutData.
                if (!System.IO.File.Exists(fullpath))   //   Meßdatei anlegen
                {
                    try
                    {
                        lf = System.IO.File.Create(fullpath);
                    }
                    catch (Exception) { }
                    // Runs whether or not the create succeeded, because the inner catch hides the
                    // failure.
                    zv = 0;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                WriteLog(ex.ToString());
                switch (CultureInfo.CurrentCulture.Name)
                {
                    case "de-DE":
                        MessageBox.Show("Das Verzeichnis:   D:\\Data\\   ist nicht vorhanden oder schreibgeschützt", "Dateifehler!");
                        break;
                    case "en-US":
                        MessageBox.Show("The Folder     D:\\Data\\  is not availlable or write-protected ", "File Error!");
                        break;
                    default:
                        MessageBox.Show("The Folder     D:\\Data\\  is not availlable or write-protected ", "File Error!");
                        break;
                }
            }
            finally
            {
                if (lf != null) lf.Dispose();             //  Meßdatei
            }

            // Ticks every 100 ms; a one-second interval therefore spans ten ticks, and ac lets
            // only the first of them record.
            dispatcherTimer.Tick += DispatcherTimer_Tick;
            dispatcherTimer.Interval = TimeSpan.FromMilliseconds(100);   //   Anzeige
            dispatcherTimer.Start();
            // Must be set before Init, which picks the chart lines by device type; Actualize also
            // reloads it on every tick.
            dtype = Properties.Settings.Default.DType;   //  welches Gerät?

            Init();
        }
        /// <summary>
        /// Static, so it is shared by all instances of the page, and each SetTimer call replaces
        /// it.
        /// </summary>
        private static System.Timers.Timer aTimer;
        private static void SetTimer()
        {
            // Create a timer with a five second interval.
            aTimer = new System.Timers.Timer(5000);
            // Hook up the Elapsed event for the timer. 
            aTimer.Elapsed += OnTimedEvent;
            // AutoReset makes the event repeat every five seconds until the timer is stopped.
            aTimer.AutoReset = true;
            aTimer.Enabled = true;
        }
        /// <summary>
        /// Turns the InitPort result into a user message: "0" returns silently, "1" means no port
        /// is installed, "2" means opening failed, and any other code shows nothing.
        /// </summary>
        private void Check_serial(string initresult)
        {
            switch (initresult)
            {
                case "0": return;
                case "1":
                    {
                        switch (CultureInfo.CurrentCulture.Name)
                        {
                            case "de-DE":
                                MessageBox.Show("Installieren Sie einen COM-Port", "Kein Com port verfügbar!");
                                break;
                            case "en-US":
                                MessageBox.Show("Install a COM-Port", "No Com port available!");
                                break;
                            case "fr-FR":
                                MessageBox.Show("Installez um port COM!", "Aucun port COM disponible");
                                break;
                            default:
                                MessageBox.Show("Install a COM-Port", "No Com port available!");
                                break;
                        }
                        break;
                    }
                case "2":
                    {
                        MessageBox.Show("Fehler beim Öffnen von COM-Ports", "Com port nicht verfügbar!");
                        break;
                    }
            }
        }
        /// <summary>
        /// Raised on a thread-pool thread, so it touches no controls and only logs the signal time
        /// to the console.
        /// </summary>
        private static void OnTimedEvent(object source, ElapsedEventArgs e)
        {
            Console.WriteLine("The Elapsed event was raised at {0:HH:mm:ss.fff}", e.SignalTime);
        }

        /// <summary>
        /// Adds one starting point and then one line graph per channel of dtype: type 4 draws its
        /// second THC channel from the CH4 property, and a type outside 1 to 4 gets no lines.
        /// </summary>
        public void Init()
        {
            //    a dummy point needed otherwise Y Axis minimum as well as thc line disappear
            VoltageViewModel.VoltagePoint dummy = new VoltageViewModel.VoltagePoint(rwTHC, rwCH4, rwNMHC, DateTime.Now, gw);
            voltagePointCollection.Add(dummy);
            switch (dtype)
            {
                case 1:
                    {
                        PlotGW();
                        PlotTHC();
                        break;
                    }
                case 2:
                    {
                        PlotGW();
                        PlotTHC();
                        PlotCH4();
                        break;
                    }
                case 3:
                    {
                        PlotGW();
                        PlotTHC();
                        PlotCH4();
                        PlotNMHC();
                        break;
                    }
                case 4:
                    {
                        PlotGW();
                        PlotTHC1();
                        PlotTHC2();
                        break;
                    }
            }
        }
        /// <summary>
        /// Appends "date;time;text" in the current culture's short date and long time formats.
        /// Opening the file per entry means no handle is kept, and any error is ignored so logging
        /// never throws.
        /// </summary>
        private void WriteLog(string logstring)
        {
            try
            {
                StreamWriter swl = System.IO.File.AppendText(logpath);
                if (swl != null)
                {
                    swl.Write(DateTime.Now.ToShortDateString());
                    swl.Write(";");
                    swl.Write(DateTime.Now.ToLongTimeString());
                    swl.Write(";");
                    swl.Write(logstring);
                    swl.WriteLine();
                    swl.Close();
                }
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Each Plot method builds its own data source over the shared collection, using time on X
        /// through the date axis, so calling one twice adds a duplicate line.
        /// </summary>
        public void PlotTHC()
        {

            var datasource = new Microsoft.Research.DynamicDataDisplay.DataSources.EnumerableDataSource<VoltageViewModel.VoltagePoint>(voltagePointCollection);
            datasource.SetXMapping(x => kdateAxis.ConvertToDouble(x.Date));
            datasource.SetYMapping(y => y.VoltageTHC);
            kplotter.AddLineGraph(datasource, Colors.Green, 2, "THC");

        }
        /// <summary>
        /// Same pattern as PlotTHC, drawing VoltageCH4 in blue.
        /// </summary>
        public void PlotCH4()
        {
            var datasource = new Microsoft.Research.DynamicDataDisplay.DataSources.EnumerableDataSource<VoltageViewModel.VoltagePoint>(voltagePointCollection);
            datasource.SetXMapping(x => kdateAxis.ConvertToDouble(x.Date));
            datasource.SetYMapping(y => y.VoltageCH4);
            kplotter.AddLineGraph(datasource, Colors.Blue, 2, "CH4");

        }
        /// <summary>
        /// Draws VoltageNMHC, which only type 3 fills in OutData.
        /// </summary>
        public void PlotNMHC()
        {
            var datasource = new Microsoft.Research.DynamicDataDisplay.DataSources.EnumerableDataSource<VoltageViewModel.VoltagePoint>(voltagePointCollection);
            datasource.SetXMapping(x => kdateAxis.ConvertToDouble(x.Date));
            datasource.SetYMapping(y => y.VoltageNMHC);
            kplotter.AddLineGraph(datasource, Colors.Brown, 2, "NMHC");

        }
        /// <summary>
        /// Draws the limit value stored with each point as a red reference line.
        /// </summary>
        public void PlotGW()
        {
            var datasource = new Microsoft.Research.DynamicDataDisplay.DataSources.EnumerableDataSource<VoltageViewModel.VoltagePoint>(voltagePointCollection);
            datasource.SetXMapping(x => kdateAxis.ConvertToDouble(x.Date));
            datasource.SetYMapping(y => y.GwVoltage);
            kplotter.AddLineGraph(datasource, Colors.Red, 2, "Limit");
            
        }

        /// <summary>
        /// Line for the first channel of type 4; same data as PlotTHC with another label.
        /// </summary>
        public void PlotTHC1()
        {
            var datasource = new Microsoft.Research.DynamicDataDisplay.DataSources.EnumerableDataSource<VoltageViewModel.VoltagePoint>(voltagePointCollection);
            datasource.SetXMapping(x => kdateAxis.ConvertToDouble(x.Date));
            datasource.SetYMapping(y => y.VoltageTHC);
            kplotter.AddLineGraph(datasource, Colors.Green, 2, "THC1");
        }

        /// <summary>
        /// Line for the second channel of type 4, which reads VoltageCH4 because that channel is
        /// stored in the CH4 fields.
        /// </summary>
        public void PlotTHC2()
        {
            var datasource = new Microsoft.Research.DynamicDataDisplay.DataSources.EnumerableDataSource<VoltageViewModel.VoltagePoint>(voltagePointCollection);
            datasource.SetXMapping(x => kdateAxis.ConvertToDouble(x.Date));
            datasource.SetYMapping(y => y.VoltageCH4);
            kplotter.AddLineGraph(datasource, Colors.Blue, 2, "THC2");

        }
        /// <summary>
        /// Aktualisierung aller Einstellungen
        /// </summary>
        private void Actualize()
        {
            // Runs on every tick before the interval test, so settings changed on another page
            // apply within 100 ms. If the data file has vanished, it is recreated and zv goes back
            // to 0.
            try
            {
                DataContext = this;
                // A negative index read here is replaced by 1 in Periodic_RefreshLogging.
                selectedIndex = Properties.Settings.Default.Index;
                rangeIndex = Properties.Settings.Default.Rindex;
                gw = Properties.Settings.Default.GW;
                dtype = Properties.Settings.Default.DType;
                // Overwrites the running sums with the saved values on every tick; for CH4 that is
                // the sum WriteData2 stored.
                mittelwert_thc = Properties.Settings.Default.MWTHC;
                mittelwert_ch4 = Properties.Settings.Default.CH4;
                // Rescales the chart on every tick so that all points, including the new ones,
                // stay visible.
                kplotter.FitToView();
                fulldir = Properties.Settings.Default.FullDir;      //   Verzeichnis
                fulldir_en = Properties.Settings.Default.FullDir_en;//   Verzeichnis
                fullfile = Properties.Settings.Default.FullFile;
                fullpath_en = System.IO.Path.Combine(fulldir_en, fullfile);    //   neuer Pfad
                fullpath = System.IO.Path.Combine(fulldir, fullfile);          //   neuer Pfad
                dateiname.Content = fullpath;
                if (!System.IO.File.Exists(fullpath))   //   ggf. Meßdatei anlegen
                {
                    try
                    {
                        lf = System.IO.File.Create(fullpath);      //   Meßdatei 
                        zv = 0;
                        aTimer.Stop();
                    }
                    catch (Exception) { }
                    finally { lf.Dispose(); }
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                WriteLog(ex.ToString());
                string cultureName = CultureInfo.CurrentCulture.Name;
                // Without this flag the message box would reappear on every 100 ms tick while the
                // folder stays unusable.
                if (first)
                {
                    first = false;
                    switch (cultureName)
                    {
                        case "de-DE":
                            MessageBox.Show("Das Verzeichnis:   C:\\Benutzer\\Öffentlich\\Öffentliche Dokumente\\   ist nicht vorhanden oder schreibgeschützt", "Dateifehler!");
                            aTimer.Start();
                            break;
                        case "en-US":
                            MessageBox.Show("The Folder     C:\\users\\Public\\Ducuments\\  is not availlable or write-protected ", "File Error!");
                            break;
                        default:
                            MessageBox.Show("The Folder     C:\\users\\Public\\Ducuments\\  is not availlable or write-protected ", "File Error!");
                            break;
                    }
                }
            }
        }
        public System.Windows.Input.Key Val2a
        {
            get;
            set;
        }
        public System.Collections.ObjectModel.ObservableCollection<LogData> MyList
        {
            get;
            set;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when a handler is attached.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Daten anzeigen, in DataGrid anfügen und speichern
        /// </summary>
        private void OutData()
        {
            // Builds one record for the current device type. Each branch raises zv, turns the sums
            // into scaled averages, saves zv, adds chart points and a list row, and appends a file
            // line. Types 3 and 4 add two points per record.
            switch (dtype)
            {
                case 1:
                    {
                        Val1.Text = "THC";
                        try
                        {
                            // Raised before use, so after a reset to 0 the first record is number
                            // 1.
                            zv++;
                            mittelwert_thc = logData.sValue1;
                            // thcCount counts the readings since the last output. With no readings
                            // the average is 0 rather than a division by zero. Example: 3 readings
                            // summing to 1.5 give 0.5.
                            if (thcCount != 0) rwTHC = mittelwert_thc / thcCount;
                            else rwTHC = 0;
                            thcCount = 0;
                            mittelwert_thc = 0.0;
                            // The scaling comes after averaging: an average of 0.5 with rangeIndex
                            // 1 becomes 0.5 × 10 = 5.
                            rwTHC *= Ranges[rangeIndex];
                            transfer.MWTHCg = rwTHC;
                            Properties.Settings.Default.Lfn = zv;                    //   Aktualisiere letzte Folgenummer
                            Properties.Settings.Default.Save();                      //   und sichere sie
                            //  add to property
                            VoltageViewModel.VoltagePoint vp = new VoltageViewModel.VoltagePoint(rwTHC, rwCH4, rwNMHC, DateTime.Now, gw);
                            voltagePointCollection.Add(vp);
                            value1 = rwTHC.ToString("N");
                            // Actualize sets the DataContext back to the page on the next tick.
                            DataContext = logData;
                            // The list row takes its time from the label set on the last tick,
                            // while the file line uses DateTime.Now, so the two can differ by up
                            // to one tick.
                            dgListView.Items.Add(new LogData(zv.ToString(), actualDateTime.Content.ToString(), value1, "", ""));

                            // Scrolls to the new row by walking the template: the first visual
                            // child is expected to be a Decorator holding a ScrollViewer, and if
                            // either is missing no scrolling happens.
                            if (dgListView.Items.Count >0)
                            {
                                var border = VisualTreeHelper.GetChild(dgListView, 0) as Decorator;

                                if (border != null)
                                {
                                    var scroll = border.Child as ScrollViewer;

                                    scroll?.ScrollToEnd();
                                }
                            }
                            try
                            {
                                // File line format: "zv;date;time;THC", with date and time in the
                                // current culture's formats.
                                StreamWriter swl = System.IO.File.AppendText(fullpath);
                                if (swl != null)
                                {
                                    swl.Write(zv);
                                    swl.Write(";");
                                    swl.Write(DateTime.Now.ToShortDateString());
                                    swl.Write(";");
                                    swl.Write(DateTime.Now.ToLongTimeString());
                                    swl.Write(";");
                                    swl.Write(value1);
                                    swl.WriteLine();
                                    swl.Flush();
                                    swl.Close();
                                    aTimer.Stop();
                                }
                            }
                            catch (Exception exl)
                            {
                                //    entweder nicht vorhanden oder write protected
                                string cultureName = CultureInfo.CurrentCulture.Name;
                                WriteLog(exl.ToString());
                                // The message is shown only for the first failure; every failure
                                // is logged.
                                if (first)
                                {
                                    first = false;
                                    switch (cultureName)
                                    {
                                        case "de-DE":
                                            MessageBox.Show("Das Verzeichnis:   C:\\Benutzer\\Öffentlich\\Öffentliche Dokumente\\   ist nicht vorhanden oder schreibgeschützt", "Dateifehler!");
                                            aTimer.Start();
                                            break;
                                        case "en-US":
                                            MessageBox.Show("The Folder     C:\\users\\Public\\Ducuments\\  is not availlable or write-protected ", "File Error!");
                                            break;
                                        default:
                                            MessageBox.Show("The Folder     C:\\users\\Public\\Ducuments\\  is not availlable or write-protected ", "File Error!");
                                            break;
                                    }
                                }
                            }
                        }
                        catch (Exception exs)
                        {
                            WriteLog(exs.ToString());
                        }
                        break;
                    }
                case 2:
                    {
                        Val1.Text = "THC";
                        Val2.Text = "CH4";
                        //        THC
                        try
                        {
                            // Same sequence as type 1, but the THC count comes from thcCountType2
                            // and a CH4 value follows.
                            zv++;
                            mittelwert_thc = logData.sValue1;
                            // Device type 2 counts its THC readings in thcCountType2, not thcCount,
                            // because WriteData1 only increments thcCountType2 for type 2.
                            if (thcCountType2 != 0) rwTHC = mittelwert_thc / thcCountType2;
                            else
                                rwTHC = 0;
                            thcCountType2 = 0;
                            mittelwert_thc = 0.0;
                            rwTHC *= Ranges[rangeIndex];
                            transfer.MWTHCg = rwTHC;
                            Properties.Settings.Default.Lfn = zv;                    //   Aktualisiere letzte Folgenummer
                            Properties.Settings.Default.Save();                      //   und sichere sie
                            // Formatted here because value1 goes into both the list row and the
                            // file line below.
                            value1 = rwTHC.ToString("N");

                            //        CH4
                            mittelwert_ch4 = logData.sValue2;
                            // With no CH4 readings, rwCH4 keeps its previous value, which is
                            // already scaled.
                            if (ch4Count != 0) rwCH4 = mittelwert_ch4 / ch4Count * Ranges[rangeIndex];
                            ch4Count = 0;
                            mittelwert_ch4 = 0.0;
                            // Stores the scaled value, or the previous one if no CH4 reading came
                            // in.
                            transfer.MWCH4g = rwCH4;
                            //  add to property
                            VoltageViewModel.VoltagePoint vp = new VoltageViewModel.VoltagePoint(rwTHC, rwCH4, rwNMHC, DateTime.Now, gw);
                            voltagePointCollection.Add(vp);
                            value2 = rwCH4.ToString("N");
                            DataContext = logData;
                            // The NMHC column stays empty for this type.
                            dgListView.Items.Add(new LogData(zv.ToString(), actualDateTime.Content.ToString(), value1, value2, ""));
                            if (dgListView.Items.Count > 0)
                            {
                                var border = VisualTreeHelper.GetChild(dgListView, 0) as Decorator;

                                if (border != null)
                                {
                                    var scroll = border.Child as ScrollViewer;

                                    scroll?.ScrollToEnd();
                                }
                            }
                            try
                            {
                                // File line format: "zv;date;time;THC;CH4".
                                StreamWriter swl = System.IO.File.AppendText(fullpath);
                                if (swl != null)
                                {
                                    swl.Write(zv);
                                    swl.Write(";");
                                    swl.Write(DateTime.Now.ToShortDateString());
                                    swl.Write(";");
                                    swl.Write(DateTime.Now.ToLongTimeString());
                                    swl.Write(";");
                                    swl.Write(value1);
                                    swl.Write(";");
                                    swl.Write(value2);
                                    swl.WriteLine();
                                    swl.Close();
                                }
                            }
                            catch (Exception exl)
                            {
                                //    entweder nicht vorhanden oder write protected
                                WriteLog(exl.ToString());
                            }
                        }
                        catch (Exception exs)
                        {
                            WriteLog(exs.ToString());
                        }
                        break;
                    }
                case 3:
                    {
                        Val1.Text = "THC";
                        Val2.Text = "CH4";
                        Val3.Text = "NMHC";
                        //        THC
                        try
                        {
                            // WriteData1 counts type 3 THC values in thcCount. With no reading,
                            // rwTHC keeps its previous scaled value.
                            zv++;
                            mittelwert_thc = logData.sValue1;
                            if (thcCount != 0) rwTHC = mittelwert_thc / thcCount * Ranges[rangeIndex];
                            thcCount = 0;
                            mittelwert_thc = 0.0;
                            transfer.MWTHCg = rwTHC;
                            Properties.Settings.Default.Lfn = zv;                    //   Aktualisiere letzte Folgenummer
                            Properties.Settings.Default.Save();                      //   und sichere sie
                            //  add to property THC
                            VoltageViewModel.VoltagePoint vp = new VoltageViewModel.VoltagePoint(rwTHC, rwCH4, rwNMHC, DateTime.Now, gw);
                            voltagePointCollection.Add(vp);
                            value1 = rwTHC.ToString("N");

                            //        CH4
                            mittelwert_ch4 = logData.sValue2;
                            // The CH4 sum for type 3 holds values from both ports: "C" lines from
                            // port 1 and "T" or "C" lines from port 2.
                            if (ch4Count != 0) rwCH4 = mittelwert_ch4 / ch4Count * Ranges[rangeIndex];
                            ch4Count = 0;
                            mittelwert_ch4 = 0.0;
                            transfer.MWCH4g = rwCH4;
                            //  add to property CH4
                            vp = new VoltageViewModel.VoltagePoint(rwTHC, rwCH4, rwNMHC, DateTime.Now, gw);
                            voltagePointCollection.Add(vp);
                            value2 = rwCH4.ToString("N");
                            // NMHC is taken from the already scaled THC and CH4 values. Example at
                            // factor 10: THC 5 and CH4 2 give NMHC 5 − 2 = 3.
                            rwNMHC = rwTHC - rwCH4;
                            // The NMHC value is saved in the settings as well as passed to
                            // transfer.
                            Properties.Settings.Default.NMHC = rwNMHC;
                            transfer.MWNMHCg = rwNMHC;
                            Properties.Settings.Default.Save();                      //   und sichere sie
                            value3 = rwNMHC.ToString("N");
                            // If anything above throws, the list row is skipped, but the file
                            // block below still runs.
                            DataContext = logData;
                            dgListView.Items.Add(new LogData(zv.ToString(), actualDateTime.Content.ToString(), value1, value2, value3));
                            if (dgListView.Items.Count > 0)
                            {
                                var border = VisualTreeHelper.GetChild(dgListView, 0) as Decorator;

                                if (border != null)
                                {
                                    var scroll = border.Child as ScrollViewer;

                                    scroll?.ScrollToEnd();
                                }
                            }
                        }
                        catch (Exception exs)
                        {
                            WriteLog(exs.ToString());
                        }
                        //        File
                        try
                        {
                            // Kept outside the averaging try, so a line is written even after an
                            // error above, holding whatever value strings were last set. Format:
                            // "zv;date;time;THC;CH4;NMHC".
                            StreamWriter swl = System.IO.File.AppendText(fullpath);
                            if (swl != null)
                            {
                                swl.Write(zv);
                                swl.Write(";");
                                swl.Write(DateTime.Now.ToShortDateString());
                                swl.Write(";");
                                swl.Write(DateTime.Now.ToLongTimeString());
                                swl.Write(";");
                                swl.Write(value1);
                                swl.Write(";");
                                swl.Write(value2);
                                swl.Write(";");
                                swl.Write(value3);
                                swl.WriteLine();
                                swl.Flush();
                                swl.Close();
                            }
                        }
                        catch (Exception exl)
                        {
                            //    entweder nicht vorhanden oder write protected
                            WriteLog(exl.ToString());
                        }
                        break;
                    }
                case 4:
                    {
                        // Labels for two THC channels; the third column header is blanked.
                        Val1.Text = "THC1";
                        Val2.Text = "THC2";
                        Val3.Text = " ";
                        //        THC1
                        try
                        {
                            zv++;
                            mittelwert_thc = logData.sValue1;
                            // First channel: "T"-prefixed or unprefixed lines from port 1, counted
                            // in thcCount.
                            if (thcCount != 0) rwTHC = mittelwert_thc / thcCount * Ranges[rangeIndex];
                            thcCount = 0;
                            mittelwert_thc = 0.0;
                            transfer.MWTHCg = rwTHC;
                            Properties.Settings.Default.Lfn = zv;                    //   Aktualisiere letzte Folgenummer
                            Properties.Settings.Default.Save();                      //   und sichere sie
                            VoltageViewModel.VoltagePoint vp = new VoltageViewModel.VoltagePoint(rwTHC, rwCH4, rwNMHC, DateTime.Now, gw);
                            voltagePointCollection.Add(vp);
                            value1 = rwTHC.ToString("N");
                            //        CH4
                            mittelwert_ch4 = logData.sValue2;
                            if (ch4Count != 0) rwCH4 = mittelwert_ch4 / ch4Count * Ranges[rangeIndex];
                            ch4Count = 0;
                            mittelwert_ch4 = 0.0;
                            transfer.MWCH4g = rwCH4;
                            // Second point with the new second-channel value, as for type 3.
                            vp = new VoltageViewModel.VoltagePoint(rwTHC, rwCH4, rwNMHC, DateTime.Now, gw);
                            voltagePointCollection.Add(vp);
                            value2 = rwCH4.ToString("N");
                            //        File
                            try
                            {
                                // For this type the file line is written before the list row, so a
                                // failing row does not stop the file record. Format:
                                // "zv;date;time;THC1;THC2".
                                StreamWriter swl = System.IO.File.AppendText(fullpath);
                                if (swl != null)
                                {
                                    swl.Write(zv);
                                    swl.Write(";");
                                    swl.Write(DateTime.Now.ToShortDateString());
                                    swl.Write(";");
                                    swl.Write(DateTime.Now.ToLongTimeString());
                                    swl.Write(";");
                                    swl.Write(value1);
                                    swl.Write(";");
                                    swl.Write(value2);
                                    swl.WriteLine();
                                    swl.Flush();
                                    swl.Close();
                                }
                            }
                            catch (Exception exl)
                            {
                                //    entweder nicht vorhanden oder write protected
                                WriteLog(exl.ToString());
                            }
                            dgListView.Items.Add(new LogData(zv.ToString(), actualDateTime.Content.ToString(), value1, value2, ""));
                            if (dgListView.Items.Count > 0)
                            {
                                var border = VisualTreeHelper.GetChild(dgListView, 0) as Decorator;

                                if (border != null)
                                {
                                    var scroll = border.Child as ScrollViewer;

                                    scroll?.ScrollToEnd();
                                }
                            }
                        }
                        catch (Exception exs)
                        {
                            WriteLog(exs.ToString());
                        }
                        break;
                    }
            }
        }
        /// <summary>
        /// Stops the 100 ms tick, which halts reading, averaging, display and file output.
        /// </summary>
        public void StopDispatcher()
        {
            dispatcherTimer.Stop();
        }
        /// <summary>
        /// Anzeige 100 ms
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Any exception from one tick is logged and swallowed, so the timer keeps ticking.
            try
            {
                Periodic_RefreshLogging();
            }
            catch (Exception exs)
            {
                WriteLog(exs.ToString());
            }
        }

        /// <summary>
        /// öffentliche Anzeige
        /// </summary>
        private void Periodic_RefreshLogging()
        {
            // Runs first so that the interval, range and type from the settings apply to this
            // tick's test.
            Actualize();        //  prüfen ob sich Einstellungen seit letztem Aufruf geändert haben

            // A negative index, such as -1 for no selection, falls back to index 1, a 5 second
            // interval.
            if (selectedIndex < 0) selectedIndex = 1;
            // Example: index 2 gives 10, so tra_sec = 10 and the label shows " 10   sek."; index 5
            // gives 600, so tra_min = 10 and it shows " 10   min.".
            tra = TimerRate[selectedIndex];
            if (tra <= 59)
            {
                tra_sec = tra;
                tra_min = 0;
                interval.Content = " " + tra_sec.ToString() + "   sek.";
            }
            else
            {
                tra_sec = 0;
                tra_min = tra / 60;
                interval.Content = " " + tra_min.ToString() + "   min.";
            }
            // The status text shows the latest values; before the first record these are raw
            // readings from WriteData1.
            switch (dtype)
            {
                case 1:
                    st_value.Content = "THC: " + rwTHC.ToString("N");
                    break;
                case 2:
                    st_value.Content = "THC: " + rwTHC.ToString("N") + "      CH4: " + rwCH4.ToString("N");
                    break;
                case 3:

                    st_value.Content = "THC: " + rwTHC.ToString("N") + " CH4: " + rwCH4.ToString("N") + " NMHC: " + rwNMHC.ToString("N");
                    break;
                case 4:
                    // The second THC channel is shown from rwCH4.
                    st_value.Content = "THC1: " + rwTHC.ToString("N") + "      THC2: " + rwCH4.ToString("N") + "";
                    break;
            }
            // This label also supplies the timestamp of the next list row.
            actualDateTime.Content = System.DateTime.Now.ToString();   //   Zeit aktualisieren  
            CurMinutes = System.DateTime.Now.Minute;
            CurSeconds = System.DateTime.Now.Second;
            // Minute intervals test only the minute: with 10 minutes, minutes 0, 10, 20 and so on
            // are due for all their 60 seconds. Second intervals test the second: with 30 seconds,
            // seconds 0 and 30 are due.
            if (tra_sec == 0) cmod = CurMinutes % tra_min;
            else
                cmod = CurSeconds % tra_sec;
            // ac holds the due second (positive) or minute (negative) last taken, so each due second
            // or minute gives one reading on its many 100 ms ticks. It is cleared once cmod leaves 0.
            int due = tra_sec == 0 ? -1 - CurMinutes : 1 + CurSeconds;
            // Due and not yet taken for this second or minute; on the other ticks of the same
            // second or minute ac already equals due.
            if (cmod == 0 && ac != due)
            {
                ac = due; //   wir nehmen alles was wir kriegen können
                // Takes one reading from port 1 and adds it to the sums before the record is
                // built.
                WriteData1();
                // WriteData1 sets inbyte to the line as read. If the port returns "err", nothing is
                // output for this interval and the THC sum is cleared.
                if (inbyte != "err") this.Dispatcher.Invoke(new Action(OutData));
                else
                {
                    // The THC sum is dropped so the failed interval adds nothing to the next
                    // average.
                    received_data1 = string.Empty;
                    mittelwert_thc = 0.0;
                    switch (CultureInfo.CurrentCulture.Name)
                    {
                        case "de-DE":
                            MessageBox.Show("Keine Daten verfügbar!", "Fehler COM-Port");
                            break;
                        case "de-CH":
                            MessageBox.Show("Keine Daten verfügbar!", "Fehler COM-Port");
                            break;
                        case "en-US":
                            MessageBox.Show("No data available!", "Error COM-Port");
                            break;
                        case "fr-FR":
                            MessageBox.Show("Aucun port COM disponible", "Erreur port COM");
                            break;
                        default:
                            MessageBox.Show("No data available!", "Error COM-Port");
                            break;
                    }
                }
                // Set back so the next due tick can output only if a fresh read replaces it.
                inbyte = "err";
                // Port 2 is read after OutData has taken the record, so its sum enters the next one.
                WriteData2();
            }
            // Once the second or minute is no longer due, the guard clears so the next due one can
            // record.
            if (cmod != 0) ac = 0;
        }



        /// <summary>
        /// Result of ClosePort; it is only written to the console.
        /// </summary>
        private string outbytes;
        /// <summary>
        /// Status from InitPort or OpenPort; "0" ends the constructor's retry loop.
        /// </summary>
        private string inbytes;
        /// <summary>
        /// Reassigned to the sr method needed just before each port call.
        /// </summary>
        private SerialHandler serialHandler;
        private bool disposed;

        /// <summary>
        /// Sub-page navigation passes transfer by reference; on return apage_Return takes the
        /// page's result and reopens the port.
        /// </summary>
        private void NewFile_Click(object sender, RoutedEventArgs e)
        {
            UniLogNav.Page4 goNextPage = new
            UniLogNav.Page4(ref transfer);
            goNextPage.Return += new ReturnEventHandler<object>
         (apage_Return);
            NavigationService.Navigate(goNextPage);
        }
        private void Open_Click(object sender, RoutedEventArgs e)
        {
            UniLogNav.Page5 goNextPage = new
            UniLogNav.Page5(ref transfer);
            goNextPage.Return += new ReturnEventHandler<object>
         (apage_Return);
            NavigationService.Navigate(goNextPage);

        }
        /// <summary>
        /// Unchecks all language entries and hands the clicked entry's Tag, a culture name, to the
        /// application.
        /// </summary>
        private void Language_Click(object sender, RoutedEventArgs e)
        {
            foreach (System.Windows.Controls.MenuItem item in menuItemLanguages.Items)
            {
                item.IsChecked = false;
            }
            System.Windows.Controls.MenuItem selectedMenu = sender as System.Windows.Controls.MenuItem;
            App.Instance.SwitchLanguage(selectedMenu.Tag.ToString());
        }
        private void MyInterface_Click(object sender, RoutedEventArgs e)
        {
            UniLogNav.Interface goNextPage = new
            UniLogNav.Interface(ref transfer);
            goNextPage.Return += new ReturnEventHandler<object>
         (apage_Return);
            NavigationService.Navigate(goNextPage);
        }
        /// <summary>
        /// Closes the port before device selection; apage_Return opens it again when the page
        /// returns.
        /// </summary>
        private void MyDevice_Click(object sender, RoutedEventArgs e)
        {
            serialHandler = new SerialHandler(sr.ClosePort);
            outbytes = serialHandler(value1: "closeport");
            Console.WriteLine(outbytes);
            UniLogNav.DevSel goNextPage = new
            UniLogNav.DevSel(ref transfer);
            goNextPage.Return += new ReturnEventHandler<object>
         (apage_Return);
            NavigationService.Navigate(goNextPage);
        }
        private void Datei_beenden_Click(object sender, RoutedEventArgs e)
        {
            // These two entries navigate by XAML address, so no Return handler is attached and
            // transfer is not handed over.
            NavigationService ns = NavigationService.GetNavigationService(this);
            Uri u = new Uri("Page7.xaml", UriKind.RelativeOrAbsolute);
            ns.Navigate(u);
        }
        private void About_Click(object sender, RoutedEventArgs e)
        {
            NavigationService ns = NavigationService.GetNavigationService(this);
            Uri u = new Uri("WPFAboutBox1.xaml", UriKind.RelativeOrAbsolute);
            ns.Navigate(u);
        }
        /// <summary>
        /// Einstellungen Logging
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MyLogging_Click(object sender, RoutedEventArgs e)
        {

            UniLogNav.Page6 goNextPage = new
            UniLogNav.Page6(ref transfer);
            goNextPage.Return += new ReturnEventHandler<object>
         (apage_Return);
            NavigationService.Navigate(goNextPage);
        }

        /// <summary>
        /// Replaces transfer only when a result is given; a result that cannot be cast is ignored.
        /// The port is reopened after every sub-page return, matching the close in MyDevice_Click.
        /// </summary>
        private void apage_Return(object sender,
            ReturnEventArgs<object> e)
        {
            try
            {
                if (e.Result != null)
                {
                    transfer = (Transfer)e.Result;
                }
            }
            catch { }
            serialHandler = new SerialHandler(sr.OpenPort);
            inbytes = serialHandler(value1: "openport");
        }
        /// <summary>
        /// Reads one line from the first port and adds it to the running sums. A leading "T" marks
        /// THC and a leading "C" marks CH4. For types 1, 3 and 4 any value not starting with "C" is
        /// parsed as THC and counted in thcCount. For types 2 and 3, "C" values go to the CH4 sum
        /// (ch4Count) and "T" values to the THC sum (thcCountType2). A parse error clears the THC sum
        /// and shows a message box.
        /// </summary>
        private void WriteData1()
        {
            // A new delegate is bound for each read because serialHandler is shared with the other
            // port calls.
            serialHandler = new SerialHandler(sr.ReadData1);
            received_data1 = serialHandler(value1: "READ");
            // Keeps the unaltered line so Periodic_RefreshLogging can test for "err" after the
            // prefix has been cut off here.
            inbyte = received_data1;
            // If the port returns "err", these types reach the parse below, which throws, so the
            // THC sum is cleared and a message shown here as well.
            if (dtype == 1 || dtype == 3 || dtype == 4)
            {
                if (received_data1.StartsWith("T"))
                {
                    received_data1 = received_data1.Remove(0, 1);
                }
                if (!received_data1.StartsWith("C"))
                {
                    try
                    {
                        // Invariant format, so a dot is the decimal separator in every culture:
                        // "T0.25" becomes 0.25.
                        rwTHC = double.Parse(received_data1, NumberFormatInfo.InvariantInfo); //  true float value
                        // Emptied after parsing so the type 2 and 3 checks below do not take the
                        // same value again.
                        received_data1 = string.Empty;
                        mittelwert_thc += rwTHC;
                        thcCount++;
                    }
                    catch (Exception exs)
                    {
                        WriteLog(exs.ToString());
                        received_data1 = string.Empty;
                        mittelwert_thc = 0.0;
                        MessageBox.Show("Fehler serieller Port", exs.Message);
                    }
                }
            }
            // For type 3, "T" lines were already stripped and parsed above, so only "C" lines
            // reach a parse here.
            if (dtype == 2 || dtype == 3)
            {
                if (received_data1.StartsWith("C"))      //     CH4
                {
                    received_data1 = received_data1.Remove(0, 1);
                    try
                    {
                        rwCH4 = double.Parse(received_data1, NumberFormatInfo.InvariantInfo); //  true float value
                        received_data1 = string.Empty;
                        mittelwert_ch4 += rwCH4;
                        ch4Count++;
                    }
                    catch (Exception exs)
                    {
                        WriteLog(exs.ToString());
                        received_data1 = string.Empty;
                        mittelwert_ch4 = 0.0;
                        MessageBox.Show("Fehler serieller Port", exs.Message);
                    }
                }
                // Reached with a "T" line only for type 2, whose THC readings are counted in
                // thcCountType2.
                if (received_data1.StartsWith("T"))      //     THC analog 402
                {
                    received_data1 = received_data1.Remove(0, 1);
                    try
                    {
                        rwTHC = double.Parse(received_data1, NumberFormatInfo.InvariantInfo); //  true float value
                        received_data1 = string.Empty;
                        mittelwert_thc += rwTHC;
                        thcCountType2++;
                    }
                    catch (Exception exs)
                    {
                        WriteLog(exs.ToString());
                        received_data1 = string.Empty;
                        mittelwert_thc = 0.0;
                        MessageBox.Show("Fehler serieller Port", exs.Message);
                    }
                }
            }
            // OutData reads the sums from here rather than from the fields.
            logData.sValue1 = mittelwert_thc;
            logData.sValue2 = mittelwert_ch4;
        }
        /// <summary>
        ///        zweiter COM Port Gerät 4 oder 7 erfasst THC
        /// </summary>
        private void WriteData2()
        {
            // Reads the second port; its line is used only by types 3 and 4.
            serialHandler = new SerialHandler(sr.ReadData2);
            received_data2 = serialHandler(value1: "READ2");
            // Either prefix counts as the second channel: "C1.5" adds 1.5 to the CH4 sum and
            // raises ch4Count. Lines without a prefix are ignored.
            if (dtype == 3 || dtype == 4)
            {
                if (received_data2.StartsWith("T") || received_data2.StartsWith("C"))
                {
                    received_data2 = received_data2.Remove(0, 1);
                    try
                    {
                        rwCH4 = double.Parse(received_data2, NumberFormatInfo.InvariantInfo); //  true float value
                        mittelwert_ch4 += rwCH4;
                        ch4Count++;
                    }
                    catch (Exception exs)
                    {
                        WriteLog(exs.ToString());
                        received_data2 = string.Empty;
                        mittelwert_ch4 = 0.0;
                        MessageBox.Show("Fehler serieller Port", exs.Message);
                    }
                }
            }
            // Saved on every due tick so that Actualize, which reloads mittelwert_ch4 from this
            // setting each tick, carries the sum on to the next record.
            logData.sValue2 = mittelwert_ch4;
            Properties.Settings.Default.CH4 = mittelwert_ch4;
            Properties.Settings.Default.Save();
        }
        private void DataGrid1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        { }
        private void MyGraphic_Click(object sender, RoutedEventArgs e)
        {
            UniLogNav.Graphic1 goNextPage = new
            UniLogNav.Graphic1(ref transfer);
            goNextPage.Return += new ReturnEventHandler<object>
         (apage_Return);
            NavigationService.Navigate(goNextPage);
        }
        private void Help_Click(object sender, RoutedEventArgs e)
        {
            Help goNextPage = new Help();
            NavigationService.Navigate(goNextPage);

        }

        private void Image_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }
        /// <summary>
        /// Managed resources will be disposed including file handles and the serial handle
        /// </summary>
        public void Dispose()
        {
            // Call our own closing and disposing function
            Dispose(true);
            // Part of the usual dispose pattern: no finalizer work is needed once Dispose has run.
            GC.SuppressFinalize(this);
        }

        //  Protected implementation of our cleanup method
        protected virtual void Dispose(bool disposing)
        {
            // Don't do this twice
            if (disposed) return;

            // Only the managed streams are released, and only when called with true; disposed is
            // set inside this branch, so a call with false leaves it unset.
            if (disposing)
            {

                if (lf != null)
                {
                    // Set to null after disposing so that a repeated call skips it.
                    lf.Dispose();
                    lf = null;
                }
                if (logf != null)
                {
                    logf.Dispose();
                    logf = null;
                }
                disposed = true;
            }


        }
    }
}
