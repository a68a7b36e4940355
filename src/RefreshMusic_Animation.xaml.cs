/*
 * User control with no behavior beyond loading its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evravel
{
    public partial class RefreshMusic_Animation : UserControl
    {
        public RefreshMusic_Animation()
        {
            InitializeComponent();
        }
    }
}
