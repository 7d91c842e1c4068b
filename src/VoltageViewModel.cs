using System;
using System.Collections.ObjectModel;

namespace UniLogNav.VoltageViewModel
{
    /// <summary>
    /// One point of the chart: the three readings, their time and the limit value.
    /// </summary>
    public class VoltagePoint
    {
        public double VoltageTHC { get; set; }
        public double VoltageCH4 { get; set; }
        public double VoltageNMHC { get; set; }
        public DateTime Date { get; set; }
        public double GwVoltage { get; set; }

        public VoltagePoint(double thc, double ch4, double nmhc, DateTime date, double gw)
        {
            VoltageTHC = thc;
            VoltageCH4 = ch4;
            VoltageNMHC = nmhc;
            Date = date;
            GwVoltage = gw;
        }
    }

    /// <summary>
    /// Tells its listeners of every added point, so each line that shares it redraws.
    /// </summary>
    public class VoltagePointCollection : ObservableCollection<VoltagePoint>
    {
    }
}
