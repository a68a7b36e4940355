/*
 * User control with no behavior beyond loading its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evravel
{
    public partial class photoImg_UserControl : UserControl
    {
        public photoImg_UserControl()
        {
            InitializeComponent();
        }
    }
}
