/*
 * Binding converter that picks one star image for a single rating slot. The binding parameter
 * packs the slot's threshold digit and a media type, such as "3Music". The star is drawn in that
 * type's color when the rating reaches the threshold, and gray otherwise. Converting back gives
 * null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Evravel.ViewUtils
{
    class ContentRatingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The rating stays 0 for null or empty values and for values whose first character is
            // not a digit, so every slot with a threshold above 0 then shows gray.
            int rating = 0;

            if (null != value && value.ToString() != string.Empty)
            {
                string strValue = (string)value;
                if (strValue[0] >= '0' && strValue[0] <= '9')
                    rating = int.Parse(value.ToString());
            }

            // The parameter must be a non-empty string starting with a digit; otherwise Substring
            // or int.Parse throws.
            string imagetype = (string)parameter;
            string type = imagetype.Substring(1);
            // For "3Photo", ratingDrawStart is 3 and type is "Photo". A rating of 4 gives the
            // photo star, while a rating of 2 gives the gray star.
            int ratingDrawStart = int.Parse(imagetype.Substring(0, 1));

            BitmapImage sourceGrade = null;

            if (rating >= ratingDrawStart)
            {
                switch (type)
                {
                    case "Movie":
                        // These relative pack-style URIs resolve to images built into the Evravel
                        // assembly.
                        sourceGrade = new BitmapImage(new Uri("/Evravel;component/Images/common_Images/iconStar_movie.png", UriKind.RelativeOrAbsolute));
                        break;
                    case "Photo":
                        sourceGrade = new BitmapImage(new Uri("/Evravel;component/Images/common_Images/iconStar_photo.png", UriKind.RelativeOrAbsolute));
                        break;
                    case "Music":
                        sourceGrade = new BitmapImage(new Uri("/Evravel;component/Images/common_Images/iconStar_music.png", UriKind.RelativeOrAbsolute));
                        break;
                    // An unknown type gets the gray star even when the rating reaches the
                    // threshold.
                    default:
                        sourceGrade = new BitmapImage(new Uri("/Evravel;component/Images/common_Images/iconStar_gray.png", UriKind.RelativeOrAbsolute));
                        break;
                }
            }
            else
            {
                sourceGrade = new BitmapImage(new Uri("/Evravel;component/Images/common_Images/iconStar_gray.png", UriKind.RelativeOrAbsolute));
            }

            return sourceGrade;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
