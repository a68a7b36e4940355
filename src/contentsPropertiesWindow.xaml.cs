/*
 * Builds a borderless window that lists one media item's properties as label–value rows. The
 * constructor picks one row set by whether the LibraryContainer is a video, photo or music item.
 * Each set calls AddProperties or AddPropertiesRating, which append rows to PropertiesList, and
 * the server-name row goes into DmsName below it. The Convert helpers turn raw field strings into
 * display text and fall back to an empty string on bad input. Window_Loaded then sizes the window
 * to the laid-out grid and centers it on the primary screen.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DMCStack.Common;
namespace Evravel
{
    public partial class contentsPropertiesWindow : Window
    {
        /// <summary>
        /// Item being shown; set once in the constructor and read by every row builder and by
        /// Converter to choose the star colour.
        /// </summary>
        LibraryContainer libraryContainer;
        public contentsPropertiesWindow(LibraryContainer item)
        {
            InitializeComponent();
            libraryContainer = item;
            // The checks are exclusive and run in this order, so an item flagged as more than one
            // kind gets only the first matching set. An item with none of the flags gets no
            // property rows, only the server name.
            if (libraryContainer.IsVideoItem)
                SetVideoContentsProperties();
            else if (libraryContainer.IsPhotoItem)
                SetPhotoContentsProperties();
            else if (libraryContainer.IsMusicItem)
                SetMusicContentsProperties();
            // Built like an AddProperties row (85-wide label, separator, 110-wide wrapping value)
            // but without its vertical margin, and added to DmsName, which sits in the grid row
            // below PropertiesList.
            StackPanel itemNamePanel = new StackPanel();
            itemNamePanel.Orientation = Orientation.Horizontal;
            itemNamePanel.Children.Add(GetTextBlock(Evravel.Properties.Resources.resource_str_DMSName, 85));
            itemNamePanel.Children.Add(GetTextBlock(":  "));
            TextBlock itemName = GetTextBlock(libraryContainer.Server.Name);
            itemName.Width = 110;
            itemNamePanel.Children.Add(itemName);
            DmsName.Children.Add(itemNamePanel);
            // With a manual startup location, placement is left entirely to Window_Loaded, which
            // sets Left and Top.
            this.VerticalAlignment = VerticalAlignment.Top;
            this.HorizontalAlignment = HorizontalAlignment.Left;
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The markup gives no Height, so it is taken from the grid's laid-out height, which
            // grows with the number of rows added in the constructor.
            this.Height = properties.ActualHeight;
            // Centers on the primary screen's full bounds in device-independent units, not its
            // working area; a 1920x1080 screen and the 240-wide window give Left = (1920 - 240) / 2 = 840.
            Size size = new Size(SystemParameters.PrimaryScreenWidth, SystemParameters.PrimaryScreenHeight);
            this.Left = (size.Width - this.Width) / 2;
            this.Top = (size.Height - this.Height) / 2;
        }

        /// <summary>
        /// Rows appear in call order. Duration, size and date pass through their converters first,
        /// so a null or unparsable value shows as an empty value instead of stopping the window
        /// from opening.
        /// </summary>
        public void SetVideoContentsProperties()
        {
            AddProperties(Evravel.Properties.Resources.resource_str_Title, libraryContainer.Title);

            AddProperties(Evravel.Properties.Resources.resource_str_Duration, ConvertToDuration(libraryContainer.Duration));

            AddProperties(Evravel.Properties.Resources.resource_str_FrameSize, libraryContainer.Resolution);

            AddProperties(Evravel.Properties.Resources.resource_str_Size, ConvertToSize(libraryContainer.Size));

            AddProperties(Evravel.Properties.Resources.resource_str_Date, ConvertToDate(libraryContainer.Date));

            AddPropertiesRating(Evravel.Properties.Resources.resource_str_Rating, libraryContainer.Rating);

            AddProperties(Evravel.Properties.Resources.resource_str_Comments, libraryContainer.Description);

            AddProperties(Evravel.Properties.Resources.resource_str_Publisher, libraryContainer.Publisher); 
        }

        /// <summary>
        /// Same layout as the video set, but with no duration row and with the creator taken from
        /// the Director field.
        /// </summary>
        public void SetPhotoContentsProperties()
        {
            AddProperties(Evravel.Properties.Resources.resource_str_Title, libraryContainer.Title);

            AddProperties(Evravel.Properties.Resources.resource_str_PhotoSize, libraryContainer.Resolution);

            AddProperties(Evravel.Properties.Resources.resource_str_Size, ConvertToSize(libraryContainer.Size));

            AddProperties(Evravel.Properties.Resources.resource_str_Date, ConvertToDate(libraryContainer.Date));

            AddPropertiesRating(Evravel.Properties.Resources.resource_str_Rating, libraryContainer.Rating);

            AddProperties(Evravel.Properties.Resources.resource_str_Comments, libraryContainer.Description);

            AddProperties(Evravel.Properties.Resources.resource_str_Creator, libraryContainer.Director);
        }

        /// <summary>
        /// Music rows have no date row; bit rate is converted here in addition to duration and
        /// size.
        /// </summary>
        public void SetMusicContentsProperties()
        {
            AddProperties(Evravel.Properties.Resources.resource_str_Title, libraryContainer.Title);

            AddProperties(Evravel.Properties.Resources.resource_str_Duration, ConvertToDuration(libraryContainer.Duration));

            AddProperties(Evravel.Properties.Resources.resource_str_Author, libraryContainer.Author);

            AddProperties(Evravel.Properties.Resources.resource_str_AlbumName, libraryContainer.Album);

            AddProperties(Evravel.Properties.Resources.resource_str_Genre, libraryContainer.Genre);

            AddProperties(Evravel.Properties.Resources.resource_str_TrackNum, libraryContainer.TrackNumber);

            AddProperties(Evravel.Properties.Resources.resource_str_Artist, libraryContainer.Artist);

            AddProperties(Evravel.Properties.Resources.resource_str_BitRate, ConvertToBitRate(libraryContainer.BitRate));
           
            AddProperties(Evravel.Properties.Resources.resource_str_Size, ConvertToSize(libraryContainer.Size));

            AddPropertiesRating(Evravel.Properties.Resources.resource_str_Rating, libraryContainer.Rating);

            AddProperties(Evravel.Properties.Resources.resource_str_Comments, libraryContainer.Description);
        }

        /// <summary>
        /// Label fixed at 85 wide, a colon separator, then the value at 110 wide with wrapping, so
        /// long values make the row taller instead of widening the 240-wide window.
        /// </summary>
        public void AddProperties(string name, string value)
        {
            StackPanel rowPanel = new StackPanel();
            rowPanel.Orientation = Orientation.Horizontal;
            rowPanel.Children.Add(GetTextBlock(name, 85));
            rowPanel.Children.Add(GetTextBlock(":  "));
            TextBlock valueText = GetTextBlock(value);
            valueText.Width = 110;
            rowPanel.Children.Add(valueText);
            rowPanel.Margin = new Thickness(0, 2, 0, 2);
            PropertiesList.Children.Add(rowPanel);
        }

        public void AddPropertiesRating(string name, string rate)
        {
            // A null or non-numeric rating, such as an empty string, throws in int.Parse and falls
            // back to 0, which draws five gray stars.
            int rating;
            try
            {
                rating = int.Parse(rate);
            }
            catch
            {
                rating = 0;
            }
            StackPanel rowPanel = new StackPanel();
            rowPanel.Orientation = Orientation.Horizontal;
            rowPanel.Children.Add(GetTextBlock(name, 85));
            rowPanel.Children.Add(GetTextBlock(":  "));
            StackPanel starsPanel = new StackPanel();
            starsPanel.Orientation = Orientation.Horizontal;
            // Star i+1 is lit when the rating reaches it: for rating 3, stars 1 to 3 are coloured
            // and stars 4 and 5 are gray. Ratings above 5 light all five stars and negative
            // ratings light none.
            for (int i = 0; i < 5; i++)
            {
                Image star = new Image();
                star.Height = 16;
                star.Width = 15;
                star.Source = Converter(rating, i + 1);
                starsPanel.Children.Add(star);
            }
            rowPanel.Children.Add(starsPanel);
            rowPanel.Margin = new Thickness(0, 2, 0, 2);
            PropertiesList.Children.Add(rowPanel);
        }

        /// <summary>
        /// Picks the image for star position pos: coloured by media kind when rate &gt;= pos,
        /// otherwise gray. An item that is none of the three kinds gets gray even for lit
        /// positions. Every star gets its own new BitmapImage.
        /// </summary>
        private BitmapImage Converter(int rate, int pos)
        {
            if (rate >= pos)
            {
                if (libraryContainer.IsVideoItem)
                    return new BitmapImage(new Uri("/Evravel;component/Images/common_Images/iconStar_movie.png", UriKind.Relative));
                else if (libraryContainer.IsPhotoItem)
                    return new BitmapImage(new Uri("/Evravel;component/Images/common_Images/iconStar_photo.png", UriKind.Relative));
                else if (libraryContainer.IsMusicItem)
                    return new BitmapImage(new Uri("/Evravel;component/Images/common_Images/iconStar_music.png", UriKind.Relative));
                return new BitmapImage(new Uri("/Evravel;component/Images/common_Images/iconStar_gray.png", UriKind.Relative));
            }
            else
                return new BitmapImage(new Uri("/Evravel;component/Images/common_Images/iconStar_gray.png", UriKind.Relative));
        }

        public TextBlock GetTextBlock(string text)
        {
            return new TextBlock { Text = text, TextWrapping = TextWrapping.Wrap };
        }

        /// <summary>
        /// The width overload is used for the label column so the colon separators line up from row
        /// to row.
        /// </summary>
        public TextBlock GetTextBlock(string text, int width)
        {
            return new TextBlock { Text = text, Width = width, TextWrapping = TextWrapping.Wrap };
        }

        /// <summary>
        /// Wired to the X button in the top grid, the only close control, since the window has no
        /// system title bar.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Treats the value as bytes per second and converts it to kilobits with integer division:
        /// 16000 gives 16000 * 8 / 1000 = 128Kbps. A null value or non-integer text is caught and
        /// yields an empty string.
        /// </summary>
        public string ConvertToBitRate(object value)
        {
            int bytesPerSecond;
            string bitRate;
            try
            {
                bytesPerSecond = int.Parse(value.ToString());
                bitRate = (bytesPerSecond * 8 / 1000).ToString() + "Kbps";
            }
            catch
            {
                bitRate = "";
            }
           return bitRate;
        }

        /// <summary>
        /// Drops everything from the last dot onward, so "0:03:25.000" becomes "0:03:25". Null, a
        /// string with no dot, or one whose only dot is first all yield an empty string.
        /// </summary>
        public string ConvertToDuration(object value)
        {
            string str = (string)value;
            if (str != null)
            {
                int pos = str.LastIndexOf('.');
                if (pos > 0)
                {
                    return str.Substring(0, pos);
                }
                else
                    return "";
            }
            else
                return "";
        }

        /// <summary>
        /// An empty string gives "0KB". Any count below 1024 bytes, including 0, shows as "1KB".
        /// Counts below 1024 * 1024 show as KB with two decimals, and larger ones as MB: "1536"
        /// gives 1536 / 1024 = "1.50KB", and "3145728" gives "3.00MB". Null or unparsable text
        /// gives an empty string.
        /// </summary>
        public string ConvertToSize(object value)
        {
            string str = (string)value;
            try
            {
                if (String.Equals(str, string.Empty))
                    return "0KB";
                if (str != null)
                {
                    double size = Double.Parse(str);
                    if (size < 1024)
                        str = "1KB";
                    else if (size < 1024 * 1024)
                    {
                        size = size / 1024;
                        str = size.ToString("0.00") + "KB";
                    }
                    else
                    {
                        size = size / (1024 * 1024);
                        str = size.ToString("0.00") + "MB";
                    }
                    return str;
                }
                else
                    return "";
            }
            catch
            { 
                return ""; 
            }
        }

        /// <summary>
        /// Parses with the current culture and returns the date in yyyy-MM-dd form. Null or
        /// unparsable input returns an empty string.
        /// </summary>
        public string ConvertToDate(object value)
        {
            try
            {
                string str = (string)value;
                if (str != null)
                {
                    DateTime dateTime = DateTime.Parse(str);
                    str = dateTime.ToShortDateString();
                    return dateTime.ToString("yyyy-MM-dd");
                }
                else
                    return str;
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// The 30-high top grid serves as the drag handle for this borderless window. DragMove
        /// needs the left button held down, which this event ensures, and marking the event handled
        /// stops the press from reaching parent elements.
        /// </summary>
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
            e.Handled = true;
        }
    }
}
