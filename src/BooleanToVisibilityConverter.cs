/*
 * Converts a bound value to Visibility by parsing its string form as a boolean: true gives Visible
 * and false gives Collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Bricks.Silverlight
{
    public class BooleanToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            // Visible is the fallback when a null value or unparsable text throws inside the try.
            Visibility visibility = Visibility.Visible;
            try
            {
                bool b = bool.Parse(value.ToString());
                if (b)
                {
                    visibility = Visibility.Visible;
                }
                else
                {
                    visibility = Visibility.Collapsed;
                }
            }
            catch (Exception)
            { }
            return visibility;

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is handed back unchanged, with no conversion to a boolean.
            return value;
        }

        #endregion
    }
}
