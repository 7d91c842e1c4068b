using System;
using System.Linq;
using System.Windows.Data;
using System.Globalization;


namespace UniLogNav
{
    /// Converts a string into a string with a possible additional format defined
    /// in ConverterParameter.
    /// For more format details on format parameter information see
    /// http://msdn.microsoft.com/en-us/library/txafckwd.aspx.

    [ValueConversion(typeof(object), typeof(String))]
    public class StringFormatConverter : IValueConverter
    {

       

        // Convert value from CLR instance to display string.  Apply display
        // formatting specified by parameter (if any).
        public object Convert(
            object value,
            System.Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
            {
            string s = parameter as string;

            if (!string.IsNullOrEmpty(s))
            {
                // The parameter is a composite format with the value as {0}. For example, "{0:F2}"
                // with 3.14159 gives "3.14" in the binding's culture.
                return string.Format(culture, s, value);
            }
            else
            {
                // A null value with no format gives an empty string.
                return (value?.ToString() ?? string.Empty);
            }



        }
        // Two way converter is not needed.
        public object ConvertBack(
            object value,
            System.Type targetType,
            object parameter,
            System.Globalization.CultureInfo culture)
        {
            // Returning null means edits from the target are not converted back to the source.
            return null;
        }

        



    }





}
