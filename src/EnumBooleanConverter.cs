/*
 * Binds an enum to boolean controls such as radio buttons: true when the bound value equals the
 * parameter.
 */
using System;
using System.Windows.Data;


namespace UniLogNav
{
    public class EnumBooleanConverter : IValueConverter
    {

        public object Convert(object value, Type targetType,
                                        object param, System.Globalization.CultureInfo culture)
        {
            return value.Equals(param);
        }

        public object ConvertBack(object value, Type targetType,
                                        object param, System.Globalization.CultureInfo culture)
        {
            // Unchecking returns Binding.DoNothing, so the source keeps the value set by whichever
            // control is now checked.
            return ((bool)value) ? param : Binding.DoNothing;
        }
    }
}
