using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.Converters;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace UniLogNav
{
    /// <summary>
    /// Converts DateTime point values to axis double (needed
    /// for plotting on calibrated axis).
    /// </summary>
    /// <remarks>This is simple converter wich only converts DateTime
    /// values to double; converting back is not supported</remarks>
    public class Date2AxisConverter : IValueConverter
    {
        /// <summary>
        /// Only a DateTime converted to double yields a value; every other input gives null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DateTime && targetType == typeof(double))
            {
                // Ticks are 100 ns, so dividing by 1e10 gives units of 1000 seconds; one hour is
                // 3.6 on this scale.
                return((DateTime)value).Ticks / 10000000000.0;
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
