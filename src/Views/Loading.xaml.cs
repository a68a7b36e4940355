/*
 * Code-behind for the loading window, which only loads its XAML layout.
 */
namespace Evravel.Views {

    public partial class Loading {

        public Loading() {
            InitializeComponent();
        }
    }
}
