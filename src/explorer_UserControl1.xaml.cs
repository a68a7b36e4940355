/*
 * User control with no behavior beyond loading its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evravel
{
    public partial class explorer_UserControl1 : UserControl
    {
        public explorer_UserControl1()
        {
            InitializeComponent();
        }
    }
}
