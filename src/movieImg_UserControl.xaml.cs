/*
 * Code-behind for an image layout whose XAML starts a storyboard when loaded; the class only loads
 * that markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Evravel
{
    public partial class movieImg_UserControl : UserControl
    {
        public movieImg_UserControl()
        {
            InitializeComponent();
        }
    }
}
