/*
 * Shows the live readings from a shared Transfer object as line graphs over time. The constructor
 * reads the sampling interval index, the chart type and the GW value from the application
 * settings, adds a first point with the current readings and adds the graphs chosen by the chart
 * type. A DispatcherTimer then appends a point with the current Transfer values on every tick and
 * refits the view; it is stopped while the page is unloaded and started again when it loads. All
 * graphs read from the same point collection, each mapping a different value to Y.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Windows.Shapes;
using System.Windows.Threading;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Path = System.IO.Path;
using System.Windows.Markup;
using UniLogNav.VoltageViewModel;

namespace UniLogNav
{
    /// <summary>
    /// Interaktionslogik für Graphic1.xaml
    /// </summary>
    /// 
    public partial class Graphic1 : PageFunction<object>, INotifyPropertyChanged
    {
        /// <summary>
        /// Backs MaxVoltage; the constructor sets it from the settings without notification and
        /// announces it later through the property.
        /// </summary>
        double _maxVoltage;
        public double MaxVoltage
        {
            get { return _maxVoltage; }
            set
            {
                _maxVoltage = value;
                this.OnPropertyChanged("MaxVoltage");
            }
        }
        /// <summary>
        /// Interval in seconds for each settings index: index 3 gives a point every 30 s, index 8
        /// one every hour; an index outside 0 to 8 throws in the constructor.
        /// </summary>
        double[] TimerRate = { 1.0, 5.0, 10.0, 30.0, 60.0, 300.0, 600.0, 1800.0, 3600.0 };
        private VoltageViewModel.VoltagePointCollection voltagePointCollection;
        private DispatcherTimer updateCollectionTimer;
        
        int dtype; double tra;
        double mwTHCg; double mwCH4g; double mwNMHCg; double gw;

        int selectedIndex;
        Transfer transgra = new Transfer();
        
        public Graphic1(ref Transfer transfer)
        {
            InitializeComponent();
            transgra = transfer;
            this.DataContext = this;
            selectedIndex = UniLogNav.Properties.Settings.Default.Index;
            dtype = UniLogNav.Properties.Settings.Default.DType;
            tra = TimerRate[selectedIndex];
            _maxVoltage = UniLogNav.Properties.Settings.Default.GW;
            this.voltagePointCollection = new VoltageViewModel.VoltagePointCollection();
            gw = transgra.GW;


            this.updateCollectionTimer = new DispatcherTimer();
            this.updateCollectionTimer.Interval = TimeSpan.FromSeconds(tra);
            this.updateCollectionTimer.Tick += updateCollectionTimer_Tick;
            this.updateCollectionTimer.Start();
            // The timer stops while another page is shown and starts again when this one returns.
            this.Unloaded += (s, e) => this.updateCollectionTimer.Stop();
            this.Loaded += (s, e) => this.updateCollectionTimer.Start();

            // The first point takes the current readings, as each tick does.
            mwTHCg = transgra.MWTHCg;
            mwCH4g = transgra.MWCH4g;
            mwNMHCg = transgra.MWNMHCg;
            voltagePointCollection.Add(new VoltagePoint(mwTHCg, mwCH4g, mwNMHCg, DateTime.Now, gw));

            // Chart type 1 draws THC, 2 adds CH4, 3 adds NMHC; 4 draws the THC and CH4 values
            // labelled THC1 and THC2; any other value adds no graph.
            switch (dtype)
            {
                case 1:
                    plotTHC();
                    break;
                case 2:
                    plotTHC();
                    plotCH4();
                    break;
                case 3:
                    plotTHC();
                    plotCH4();
                    plotNMHC();
                    break;
                case 4:
                    plotTHC1();
                    plotTHC2();
                    break;
            }
             
            // Assigning through the property raises PropertyChanged, so bindings on this
            // DataContext read the settings value.
            MaxVoltage = _maxVoltage;
            this.plotter.FitToView();
        }
        public void plotTHC()
        {
            // Each graph gets its own data source over the shared collection; X is the point's
            // date converted by the date axis.
            var ds = new EnumerableDataSource<VoltagePoint>(voltagePointCollection);
            ds.SetXMapping(x => dateAxis.ConvertToDouble(x.Date));
            ds.SetYMapping(y => y.VoltageTHC);
            plotter.AddLineGraph(ds, Colors.Green, 2, "THC");
        }
        public void plotCH4()
        {
            var ds = new EnumerableDataSource<VoltagePoint>(voltagePointCollection);
            ds.SetXMapping(x => dateAxis.ConvertToDouble(x.Date));
            ds.SetYMapping(y => y.VoltageCH4);
            plotter.AddLineGraph(ds, Colors.Blue, 2, "CH4");
        }

        public void plotNMHC()
        {
            var ds = new EnumerableDataSource<VoltagePoint>(voltagePointCollection);
            ds.SetXMapping(x => dateAxis.ConvertToDouble(x.Date));
            ds.SetYMapping(y => y.VoltageNMHC);
            plotter.AddLineGraph(ds, Colors.Brown, 2, "NMHC");
            // Unlike the other plot methods, this one also refits the view right after adding its
            // graph.
            this.plotter.FitToView();

        }
        public void plotGW()
        {
            var ds = new EnumerableDataSource<VoltagePoint>(voltagePointCollection);
            ds.SetXMapping(x => dateAxis.ConvertToDouble(x.Date));
            // Plots the GW value carried by each point, drawn in red.
            ds.SetYMapping(y => y.GwVoltage);
            plotter.AddLineGraph(ds, Colors.Red, 2, "GW");
        }
        public void plotTHC1()
        {
            var ds = new EnumerableDataSource<VoltagePoint>(voltagePointCollection);
            ds.SetXMapping(x => dateAxis.ConvertToDouble(x.Date));
            ds.SetYMapping(y => y.VoltageTHC);
            plotter.AddLineGraph(ds, Colors.Green, 2, "THC1");
        }
        public void plotTHC2()
        {
            var ds = new EnumerableDataSource<VoltagePoint>(voltagePointCollection);
            ds.SetXMapping(x => dateAxis.ConvertToDouble(x.Date));
            ds.SetYMapping(y => y.VoltageCH4);
            plotter.AddLineGraph(ds, Colors.Blue, 2, "THC2");
        }
        
        /// <summary>
        /// A DispatcherTimer tick runs on the UI thread, so the collection and the plotter can be
        /// changed here directly.
        /// </summary>
        private void updateCollectionTimer_Tick(object sender, EventArgs e)
        {
                mwTHCg = transgra.MWTHCg;
                mwCH4g = transgra.MWCH4g;
                mwNMHCg = transgra.MWNMHCg;
                gw = transgra.GW;

                voltagePointCollection.Add(new VoltagePoint(mwTHCg, mwCH4g, mwNMHCg, DateTime.Now, gw));
                this.plotter.FitToView();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
