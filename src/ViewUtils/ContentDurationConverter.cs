/*
 * Binding converter that cuts a duration string at its last dot, dropping the fractional part.
 * Null or dotless input gives empty text, and converting back gives null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Evravel.ViewUtils
{
    class ContentDurationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string Duration = (string)value;

            if (Duration != null)
            {
                // For "0:03:25.500" the last dot is at index 7, giving "0:03:25". A dot at index 0
                // also yields empty text.
                int Dot = Duration.LastIndexOf('.');

                if (Dot > 0)
                    return Duration.Substring(0, Dot);
                else
                    return "";
            }
            else
                return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
