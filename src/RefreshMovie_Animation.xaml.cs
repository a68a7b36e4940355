/*
 * Code-behind for a loading animation control. It only loads the XAML, which stacks sixteen named
 * images in one grid.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evravel
{
    public partial class RefreshMovie_Animation : UserControl
    {
        public RefreshMovie_Animation()
        {
            InitializeComponent();
        }
    }
}
