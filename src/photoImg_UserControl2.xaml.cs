/*
 * Code-behind for a control made of stacked images; it only loads the markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Evravel
{
    public partial class photoImg_UserControl2 : UserControl
    {
        public photoImg_UserControl2()
        {
            InitializeComponent();
        }
    }
}
