/*
 * Binding converter that parses a date string and shows it as year-month-day. Null or empty input
 * gives empty text, and text that fails to parse is returned unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Evravel.ViewUtils
{
    class ContentDateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string strDateTime = (string)value;

            try
            {
                if (strDateTime != null && !strDateTime.Equals(""))
                {
                    // Parsing follows the current thread culture, so ambiguous day and month text
                    // is read in that culture's order.
                    DateTime dt = DateTime.Parse(strDateTime);
                    strDateTime = dt.ToShortDateString();

                    // The fixed format makes the displayed text the same in every culture, unlike
                    // the parsing above.
                    return dt.ToString("yyyy-MM-dd");
                }
            }
            catch
            {
                return strDateTime;
            }

            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
