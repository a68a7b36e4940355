/*
 * Code-behind for a control whose markup stacks sixteen photo images; it only loads that markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Evravel
{
    public partial class RefreshPhoto_Animation : UserControl
    {
        public RefreshPhoto_Animation()
        {
            InitializeComponent();
        }
    }
}
