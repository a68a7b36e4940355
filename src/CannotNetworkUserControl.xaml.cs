/*
 * Code-behind for the network-failure popup: it only loads the markup, and IntroViewModel wires
 * the confirm button's Click event.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Media;
using System.Net.NetworkInformation;
using System.Windows.Threading;
using Evravel.ViewModels;

namespace Evravel
{
    public partial class CannotNetworkUserControl : UserControl
    {
        public CannotNetworkUserControl()
        {
            InitializeComponent();
        }


    }
}
