/*
 * Code-behind for a layout of five images; it only loads the markup from the matching XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Evravel
{
    public partial class musicImg_UserControl1 : UserControl
    {
        public musicImg_UserControl1()
        {
            InitializeComponent();
        }
    }
}
