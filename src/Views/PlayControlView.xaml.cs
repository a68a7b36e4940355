/*
 * Passes the user's input from the seek sliders and the slideshow interval text box to the
 * PlayControlViewModel held in DataContext. Pressing a slider suspends position tracking and sets
 * _sliderMouseDown. Releasing it clears the flag and seeks to the slider value, which turns
 * tracking back on. The text box handlers keep the typed seconds at 60 or below. They save values
 * of 10 or more to the view model and UserSettings. They fall back to 10 when focus leaves or
 * Return is pressed with one character or fewer.
 */
namespace Evravel.Views {
    using System;
    using System.Windows.Controls;
    using System.Windows.Input;
    using DMCStack.Utils;
    using Evravel.ViewModels;

    public partial class PlayControlView {

        /// <summary>
        /// True between a slider press and its release. SeekPosition returns at once while it is
        /// set.
        /// </summary>
        private bool _sliderMouseDown;

        public PlayControlView() {
            InitializeComponent();
        }

        private void SeekPosition(double value) {
            if (_sliderMouseDown) {
                return;
            }
            PlayControlViewModel viewModel = this.DataContext as PlayControlViewModel;
            if (ReferenceEquals(viewModel.Dmr.CurrentPlayItem, null)) {
                return;
            }
            // Photo items are never seeked.
            if (viewModel.Dmr.CurrentPlayItem.LibraryContainer.IsPhotoItem) {
                return;
            }
            // Ceiling rounds the value up, so 42.3 becomes 43. The position is applied before
            // tracking is turned back on.
            viewModel.Dmr.CurrentPosition.PositionView = Math.Ceiling(value);
            viewModel.Dmr.CurrentPosition.ApplyPositionChange();
            viewModel.DisableTrackPositionUpdates(false);
        }

        private void Slider_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            PlayControlViewModel viewModel = this.DataContext as PlayControlViewModel;
            if (viewModel != null) {
                // No item or a photo item returns before the flag is set or tracking is suspended.
                if (ReferenceEquals(viewModel.Dmr.CurrentPlayItem, null) || viewModel.Dmr.CurrentPlayItem.LibraryContainer.IsPhotoItem) {
                    return;
                }
                viewModel.DisableTrackPositionUpdates(true);
            }
            _sliderMouseDown = true;
        }

        private void Slider_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            // This must be cleared before SeekPosition runs, or SeekPosition would return without
            // seeking.
            _sliderMouseDown = false;
            Slider slider = (Slider)sender;
            SeekPosition(slider.Value);
        }

        private void PART_EditableTextBox_TextChanged(object sender, TextChangedEventArgs e) {
            try {
                TextBox textBox = (TextBox)sender;
                PlayControlViewModel viewModel = this.DataContext as PlayControlViewModel;
                // Empty text is ignored, so the user can clear the box while typing.
                if (viewModel == null || textBox.Text.Length == 0) {
                    return;
                }
                // Non-numeric or overflowing text throws, and the catch block removes the last
                // character.
                int seconds = int.Parse(textBox.Text);
                // Setting Text here runs this handler again with the corrected value.
                if (seconds < 1) {
                    seconds = 10;
                    textBox.Text = seconds.ToString();
                }
                if (seconds > 60) {
                    seconds = 60;
                    textBox.Text = seconds.ToString();
                }
                // The values 1 to 9 stay in the box but are not saved, so typing "2" on the way to
                // "25" stores nothing.
                if (seconds >= 10) {
                    viewModel.PlayPhotoTimerSeconds = seconds;
                    UserSettings.Instance.SlideShowTimeout = (int)viewModel.PlayPhotoTimerSeconds;
                }
            } catch {
                TextBox textBox = (TextBox)sender;
                string trimmed = textBox.Text.Remove(textBox.Text.Length - 1, 1);
                textBox.Text = trimmed;
                textBox.SelectionStart = trimmed.Length;
            }
        }

        private void PART_EditableTextBox_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) {
            try {
                TextBox textBox = (TextBox)sender;
                PlayControlViewModel viewModel = this.DataContext as PlayControlViewModel;
                // An empty box or a single digit is replaced by the default of 10.
                if (viewModel != null && textBox.Text.Length <= 1) {
                    viewModel.PlayPhotoTimerSeconds = 10d;
                    UserSettings.Instance.SlideShowTimeout = (int)viewModel.PlayPhotoTimerSeconds;
                    textBox.Text = viewModel.PlayPhotoTimerSeconds.ToString();
                }
            } catch {
            }
        }

        private void PART_EditableTextBox_PreviewKeyDown(object sender, KeyEventArgs e) {
            try {
                // Return gets the same fallback as losing focus.
                if (e.Key != Key.Return) {
                    return;
                }
                TextBox textBox = (TextBox)sender;
                PlayControlViewModel viewModel = this.DataContext as PlayControlViewModel;
                if (viewModel != null && textBox.Text.Length <= 1) {
                    viewModel.PlayPhotoTimerSeconds = 10d;
                    UserSettings.Instance.SlideShowTimeout = (int)viewModel.PlayPhotoTimerSeconds;
                    textBox.Text = viewModel.PlayPhotoTimerSeconds.ToString();
                }
            } catch {
            }
        }
    }
}
