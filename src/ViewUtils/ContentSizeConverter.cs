/*
 * Binding converter that turns a byte count held as a string into display text. Under 1024 bytes
 * it shows 1KB; below 1024*1024 it shows kilobytes, and above that megabytes, both with two
 * decimals. Null or empty input gives empty text.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Evravel.ViewUtils
{
    class ContentSizeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string Size = (string)value;

            if (Size != null && !Size.Equals(""))
            {
                // double.Parse uses the current culture and throws on non-numeric text, and
                // nothing here catches it.
                double s = double.Parse(Size);
                if (s < 1024)
                    Size = "1KB";
                else if (s < 1024 * 1024)
                {
                    // For "1536", 1536/1024 = 1.5, shown as "1.50KB". For "3145728", the else
                    // branch divides by 1048576, giving "3.00MB".
                    s = s / 1024;
                    Size = s.ToString("0.00") + "KB";
                }
                else
                {
                    s = s / (1024 * 1024);
                    Size = s.ToString("0.00") + "MB";
                }

                return Size;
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
