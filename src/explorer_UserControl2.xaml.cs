/*
 * Code-behind for a layout of two images; it only loads the markup from the matching XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Evravel
{
    public partial class explorer_UserControl2 : UserControl
    {
        public explorer_UserControl2()
        {
            InitializeComponent();
        }
    }
}
