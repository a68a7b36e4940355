/*
 * Gives list rows alternating backgrounds: it finds the item's owning ListView and its index,
 * returning white for even rows such as 0 and 2 and the other value for odd rows.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Evravel.ViewUtils
{
    public sealed class BackgroundConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ListViewItem item = (ListViewItem)value;
            // Assumes value is a ListViewItem hosted in a ListView; anything else fails the cast
            // or leaves listView null.
            ListView listView = ItemsControl.ItemsControlFromItemContainer(item) as ListView;
            int index = listView.ItemContainerGenerator.IndexFromContainer(item);

            if ((index % 2) == 0)
                return Brushes.White;
            else
                return new BrushConverter().ConvertFromString("#FFeCeCeC");
        }

        /// <summary>
        /// One-way only; converting back yields null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
