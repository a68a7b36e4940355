/*
 * Holds the bindable list of library items and a view model with file counts, the current item and
 * the active content type. Setters raise change notifications for the Visibility properties
 * derived from them, so bound panels show or hide when a count or the type changes.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using DMCStack.Common;
using DMCStack.MediaServer;
using Evravel.ViewModels;
using Evravel.ViewUtils;

namespace Evravel.Models
{
    public class ContentItems : ObservableCollection<LibraryContainer>
    {
        public ContentItems()
            : base()
        { 
        }
    }

    public class ContentInformation : ViewModelBase
    {
        #region Property
        private long numberOfCount_Files;
        public long NumberOfCount_Files
        {
            get { return numberOfCount_Files; }
            set
            {
                numberOfCount_Files = value;
                base.OnPropertyChanged("NumberOfCount_Files");
            }
        }

        /// <summary>
        /// Changing this count also notifies SelectedVisible, because that property is computed
        /// from it.
        /// </summary>
        private long numberOfCount_SelectedFiles;
        public long NumberOfCount_SelectedFiles
        {
            get { return numberOfCount_SelectedFiles; }
            set
            {
                numberOfCount_SelectedFiles = value;
                base.OnPropertyChanged("NumberOfCount_SelectedFiles");
                base.OnPropertyChanged("SelectedVisible");
            }
        }

        private LibraryContainer _contentItem;
        public LibraryContainer ContentItem
        {
            get { return _contentItem; }
            set
            {
                _contentItem = value;
                base.OnPropertyChanged("ContentItem");
            }
        }

        /// <summary>
        /// The setter raises only the four Visibility notifications, so the panel that matches
        /// Movie, Photo, Music or Explorer becomes visible; any other type value collapses all
        /// four.
        /// </summary>
        private ContentType _currentContentType;
        public ContentType CurrentContentType
        {
            get { return _currentContentType; }
            set
            {
                _currentContentType = value;
                base.OnPropertyChanged("MovieVisible");
                base.OnPropertyChanged("PhotoVisible");
                base.OnPropertyChanged("MusicVisible");
                base.OnPropertyChanged("ExplorerVisible");
            }
        }

        /// <summary>
        /// Visible only for a positive count; zero or a negative count collapses it.
        /// </summary>
        public Visibility SelectedVisible
        {
            get
            {
                if (numberOfCount_SelectedFiles <= 0)
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        public Visibility MovieVisible
        {
            get
            {
                if (CurrentContentType == ContentType.Movie)
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }

        public Visibility PhotoVisible
        {
            get
            {
                if (CurrentContentType == ContentType.Photo)
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }

        public Visibility MusicVisible
        {
            get
            {
                if (CurrentContentType == ContentType.Music)
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }

        public Visibility ExplorerVisible
        {
            get
            {
                if (CurrentContentType == ContentType.Explorer)
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }
        #endregion
    }
}
