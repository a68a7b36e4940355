/*
 * Drives the renderer (DMR) panel. It holds the queue list box, the renderer in focus (CurrentDmr)
 * and the parent MainViewModel, and turns commands and drops into edits of CurrentDmr.QueueList
 * and calls on its PlayControlModel. Items dropped from the library enter through the
 * QueuelistDropTo methods. Removal, repeat changes and reordering keep CurrentPlayItemIndex on the
 * same item and renumber each row's 1-based ListIndex. Text markers in ItemStatus record repeat
 * ("[ R ]"), items from a lost server ("[ X ]") and failed files ("[ ! ]"), and repeat edits leave
 * the last two alone. QueueListBox, CurrentDmr and MainViewModel must be assigned before commands
 * run, because the methods use them without null checks and several swallow every exception.
 */
namespace Evravel.ViewModels
{
    using DMCStack.Common;
    using Evravel.Models;
    using Evravel.Properties;
    using Evravel.ViewUtils;
    using Evravel.Views;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;

    public class DmrViewModel : ViewModelBase
    {
        /// <summary>
        /// Shared logging singleton; each call in this class passes the same fixed tag followed by
        /// an action description.
        /// </summary>
        private Evravel.ViewUtils.LoggingMessageControl logger = Evravel.ViewUtils.LoggingMessageControl.Instance;

        private DelegateCommand _refresh;
        private DelegateCommand _hidePlayList;
        private DelegateCommand _playlistItemRemove;
        private DelegateCommand _playlistItemRepeat;
        private SolidColorBrush _defaultBrush;
        private ListBox _queueListBox;
        private ListBox dmrListBox;
        /// <summary>
        /// Created up front so DmrCollectionView is never null before a view binds to it; the
        /// setter replaces the instance.
        /// </summary>
        private CollectionViewSource _dmrCollectionView = new CollectionViewSource();
        private bool _isHeaderChecked;
        private ContentType _currentContentType;
        /// <summary>
        /// Mirrors DmrCollectionView.Source when that source is an
        /// ObservableCollection&lt;DMRItem&gt;; ChangeDmrTheme iterates it and throws if it is
        /// still null.
        /// </summary>
        private ObservableCollection<DMRItem> _dmrItems;
        private DmrViewType _currentDmrViewType;
        private MainViewModel mainViewModel;
        private ContentsViewModel _refContentsViewModel;
        private DMRItem _currentDmr;
        /// <summary>
        /// Starts at -1, meaning no selection; the CurrentSelectedItem property only stores and
        /// returns it.
        /// </summary>
        private int currentSelectedItem = -1;
        private DelegateCommand _PlaylistItemSelectAll;
        /// <summary>
        /// Starts with the localized "select all" text from the resources;
        /// DMR_SelectAllButtonContent replaces it and raises a change notification.
        /// </summary>
        private string _dmr_selectAllButtonContent = Evravel.Properties.Resources.resource_str_SelectAll;

        public SolidColorBrush DefaultBrush
        {
            get { return this._defaultBrush; }
            set
            {
                this._defaultBrush = value;
                base.OnPropertyChanged("DefaultBrush");
            }
        }

        public ListBox QueueListBox
        {
            get { return this._queueListBox; }
            set
            {
                // Storing the box also casts it to ListView for QueueListView, which ChangeView
                // uses. Assigning a non-null box that is not a ListView throws
                // InvalidCastException here.
                _queueListBox = value;
                QueueListView = (ListView)_queueListBox;
            }
        }

        /// <summary>
        /// Must be set, through QueueListBox, before CurrentContentType is assigned, because
        /// ChangeView writes to its View property.
        /// </summary>
        public ListView QueueListView;

        public ListBox DmrListBox
        {
            get { return dmrListBox; }
            set { dmrListBox = value; }
        }

        public Visibility PlayToVisible
        {
            // Derived only from CurrentDmrViewType; that property's setter raises the notification
            // that refreshes this binding.
            get
            {
                if (CurrentDmrViewType == DmrViewType.PlayTo)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        public Visibility PlayListVisible
        {
            // Complement of PlayToVisible: at most one of the two is Visible, and both are
            // Collapsed for any view type other than PlayTo and PlayList.
            get
            {
                if (CurrentDmrViewType == DmrViewType.PlayList)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        public bool IsHeaderChecked
        {
            get { return _isHeaderChecked; }
            set
            {
                this._isHeaderChecked = value;
                OnPropertyChanged("IsHeaderChecked");
            }
        }

        /// <summary>
        /// Write-only. The setter calls ChangeView before raising notifications, so the list view
        /// swaps columns first and bound text such as ContentTypeText updates afterwards.
        /// </summary>
        public ContentType CurrentContentType
        {
            set
            {
                _currentContentType = value;
                ChangeView();
                OnPropertyChanged("CurrentContentType");
                OnPropertyChanged("ContentTypeText");
            }
        }

        public string ContentTypeText
        {
            get
            {
                // Explorer gets its own label, but any unlisted value falls back to "Movie". The
                // string is also what ChangeDmrTheme passes to each DMR item.
                switch (_currentContentType)
                {
                    case ContentType.Movie:
                        return "Movie";
                    case ContentType.Photo:
                        return "Photo";
                    case ContentType.Music:
                        return "Music";
                    case ContentType.Explorer:
                        return "Explorer";
                    default:
                        return "Movie";
                }
            }
        }

        public CollectionViewSource DmrCollectionView
        {
            get
            {
                return this._dmrCollectionView;
            }

            // When the new source is not an ObservableCollection<DMRItem>, _dmrItems becomes null.
            // When the value is null, _dmrItems keeps the previous list.
            set
            {
                _dmrCollectionView = value;
                if (_dmrCollectionView != null)
                {
                    _dmrItems = _dmrCollectionView.Source as ObservableCollection<DMRItem>;
                }
                OnPropertyChanged("DmrCollectionView");
            }
        }

        public DmrViewType CurrentDmrViewType
        {
            get { return _currentDmrViewType; }
            // Raises three notifications because PlayToVisible and PlayListVisible are computed
            // from this value and have no setters of their own.
            set
            {
                _currentDmrViewType = value;
                OnPropertyChanged("CurrentDmrViewType");
                OnPropertyChanged("PlayToVisible");
                OnPropertyChanged("PlayListVisible");
            }
        }

        /// <summary>
        /// Plain storage with no notification, so bindings do not see changes made through this
        /// property.
        /// </summary>
        public int CurrentSelectedItem
        {
            get { return currentSelectedItem; }
            set { currentSelectedItem = value; }
        }

        public MainViewModel MainViewModel
        {
            get { return mainViewModel; }
            set { mainViewModel = value; }
        }

        public ContentsViewModel RefContentsViewModel
        {
            get { return _refContentsViewModel; }
            set { _refContentsViewModel = value; }
        }

        /// <summary>
        /// Changing the focused renderer notifies bindings; ChangeDmrViewState is the method that
        /// sets it while updating view states.
        /// </summary>
        public DMRItem CurrentDmr
        {
            get { return _currentDmr; }
            set { _currentDmr = value; OnPropertyChanged("CurrentDmr"); }
        }

        public System.Windows.Controls.CheckBox HeaderCheckBox { get; set; }

        #region Properties

        #region Commands

        /// <summary>
        /// Each command is created on first access and cached, so every binding shares one
        /// DelegateCommand instance.
        /// </summary>
        public ICommand Refresh
        {
            get
            {
                if (_refresh == null)
                {
                    _refresh = new DelegateCommand(this.OnRefresh);
                }

                return _refresh;
            }
        }

        /// <summary>
        /// Runs OnHidePlayList, which switches the focused renderer back to its play-to view.
        /// </summary>
        public ICommand HidePlayList
        {
            get
            {
                if (_hidePlayList == null)
                {
                    _hidePlayList = new DelegateCommand(this.OnHidePlayList);
                }

                return _hidePlayList;
            }
        }

        public ICommand PlaylistItemRemove
        {
            get
            {
                if (_playlistItemRemove == null)
                {
                    _playlistItemRemove = new DelegateCommand(this.OnPlaylistItemRemove);
                }

                return _playlistItemRemove;
            }
        }

        public ICommand PlaylistItemRepeat
        {
            get
            {
                if (_playlistItemRepeat == null)
                {
                    _playlistItemRepeat = new DelegateCommand(this.OnPlaylistItemRepeat);
                }

                return _playlistItemRepeat;
            }
        }

        /// <summary>
        /// GridView holds the view picked by ChangeGridView. DefaultGridView and PhotoGridView must
        /// be assigned from outside before a content type is set, otherwise the list view gets a
        /// null View.
        /// </summary>
        public ViewBase GridView;
        public ViewBase DefaultGridView;
        public ViewBase PhotoGridView;

        public string DMR_SelectAllButtonContent
        {
            get { return _dmr_selectAllButtonContent; }
            set
            {
                _dmr_selectAllButtonContent = value;
                OnPropertyChanged("DMR_SelectAllButtonContent");
            }
        }

        /// <summary>
        /// Unlike the other commands, this one delegates the whole action to MainViewModel through
        /// DmrListItemSelectAll.
        /// </summary>
        public ICommand PlaylistItemSelectAll
        {
            get
            {
                if (_PlaylistItemSelectAll == null)
                    _PlaylistItemSelectAll = new DelegateCommand(this.DmrListItemSelectAll);
                return _PlaylistItemSelectAll;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Selection logic lives in MainViewModel; this only forwards the call and throws if
        /// MainViewModel is not assigned.
        /// </summary>
        public void DmrListItemSelectAll()
        {
            mainViewModel.DmrPlayListItemSelectAll();
        }

        #region Methods

        /// <summary>
        /// Stops when ShowNetworkWarining reports false, plays the startup sound when sound is on,
        /// and then asks MainViewModel to refresh the renderers with true.
        /// </summary>
        protected void OnRefresh()
        {
            if (!mainViewModel.ShowNetworkWarining())
            {
                return;
            }
            if (OptionProperties.Instance.SoundStatus)
            {
                mainViewModel.PlaySound(Resources.Windows_Startup);
            }
            mainViewModel.RefreshRenderer(true);
        }

        /// <summary>
        /// Skips the network check. It switches the view type of CurrentDmr, not this view model's
        /// CurrentDmrViewType, and throws if no renderer is focused.
        /// </summary>
        protected void OnHidePlayList()
        {
            if (OptionProperties.Instance.SoundStatus)
            {
                mainViewModel.PlaySound(Resources.Windows_Startup);
            }
            CurrentDmr.CurrentDmrViewType = DmrViewType.PlayTo;
        }

        /// <summary>
        /// Removes every selected row of the queue list box. When the playing item is among them,
        /// it stops playback, picks the row that takes its place and resumes play only if something
        /// was playing. Errors anywhere are swallowed, leaving the removal half done.
        /// </summary>
        protected void OnPlaylistItemRemove()
        {
            try
            {
                logger.LogMessage("Robin", "Action :OnPlaylistItemRemove ");
                if (!mainViewModel.ShowNetworkWarining())
                {
                    return;
                }
                if (OptionProperties.Instance.SoundStatus)
                {
                    mainViewModel.PlaySound(Resources.Windows_Startup);
                }
                // An empty selection returns here, after the sound has already played.
                int selectedCount = _queueListBox.SelectedItems.Count;
                if (selectedCount == 0)
                {
                    return;
                }

                // Captured before the stop below changes CurrentState, so the replacement item can
                // resume play afterwards.
                bool wasPlaying = false;
                DmrMouseLeftButtonDown = false;
                if (CurrentDmr.CurrentState == PlayState.Playing)
                {
                    wasPlaying = true;
                }

                // A stopped current item is rewound, and a photo item gets a fresh SlideshowHelper
                // with the configured timer, so the next play starts from the beginning.
                if (CurrentDmr.CurrentPlayItem != null && CurrentDmr.CurrentState == PlayState.Stopped)
                {
                    CurrentDmr.PlayControlModel.Position = new TimeSpan(0);
                    if (CurrentDmr.CurrentPlayItem.LibraryContainer.IsPhotoItem)
                    {
                        CurrentDmr.SlideshowHelper = new SlideshowHelper();
                        CurrentDmr.SlideshowHelper.SlideShowTimeout = CurrentDmr.PlayControlModel.PlayPhotoTimerSeconds;
                    }                    
                }                               

                int playingItemIndex = -1;
                PlayListItem playItemBeforeRemove = CurrentDmr.CurrentPlayItem;
                // Looks for the current item among the selected rows; the inner work runs at most
                // once because of the break below.
                for (int index = 0; index < selectedCount; index++)
                {
                    if (CurrentDmr.CurrentPlayItem == _queueListBox.SelectedItems[index])
                    {
                        CurrentDmr.PlayControlModel.Position = new TimeSpan(0);
                        if (CurrentDmr.CurrentPlayItem.LibraryContainer.IsPhotoItem)
                        {
                            CurrentDmr.SlideshowHelper = new SlideshowHelper();
                            CurrentDmr.SlideshowHelper.SlideShowTimeout = CurrentDmr.PlayControlModel.PlayPhotoTimerSeconds;
                        }                        

                        CurrentDmr.Renderer.Stop(CurrentDmr.CurrentPlayItem);
                        CurrentDmr.CurrentState = PlayState.Stopped;
                        CurrentDmr.PlayControlModel.StopAction();

                        // Repeat-one is cleared because the item being repeated is about to leave
                        // the queue.
                        if (CurrentDmr.RepeatState == RepeatPlayState.One)
                        {
                            CurrentDmr.RepeatState = RepeatPlayState.Normal;
                        }

                        // Counts selected rows above the current item to find where the next item
                        // will sit after removal. Example: queue A B C D E, current C, selected B
                        // C E. A is skipped, B adds one, then C at index 2 gives 2 - 1 = 1. After
                        // removing B, C and E the queue is A D, and index 1 is D, the item that
                        // followed C.
                        int removedBefore = 0;
                        for (int resultIndex = 0; resultIndex < _queueListBox.Items.Count; resultIndex++)
                        {
                            if (CurrentDmr.CurrentPlayItem == _queueListBox.Items[resultIndex])
                            {
                                playingItemIndex = resultIndex - removedBefore;
                                break;
                            }
                            else
                            {
                                foreach (PlayListItem item in _queueListBox.SelectedItems)
                                {
                                    if (item == _queueListBox.Items[resultIndex])
                                    {
                                        removedBefore++;
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                    }
                }

                // Walks the selection from the end, so each removal, which also drops the row from
                // SelectedItems, does not shift the entries still to be read. PlayListFileRemoved
                // is told about each item before it leaves QueueList.
                for (int index = selectedCount - 1; index >= 0; index--)
                {
                    logger.LogMessage("Robin", "Action :OnPlaylistItemRemove.... ", index.ToString());
                    CurrentDmr.PlayListFileRemoved((PlayListItem)_queueListBox.SelectedItems[index]);
                    CurrentDmr.QueueList.Remove((PlayListItem)_queueListBox.SelectedItems[index]);
                }
                // -1 means the playing item survived or there was none. Its new position is looked
                // up, and the seek offset from PlayControlModel is added to the renderer's
                // SeekPosition.
                if (playingItemIndex == -1)
                {
                    for (int index = 0; index < _queueListBox.Items.Count; index++)
                    {
                        if (playItemBeforeRemove == _queueListBox.Items[index] as PlayListItem)
                        {
                            CurrentDmr.CurrentPlayItemIndex = index;
                            CurrentDmr.CurrentPosition.SeekPosition += CurrentDmr.PlayControlModel.CurrentPosition_SeekPosition;
                            break;
                        }
                    }
                }
                else
                {
                    // The computed index can equal the new count when the removed current item had
                    // nothing after it. Example: A B C, current C, remove C gives index 2 on two
                    // items. The indexer then throws and the catch falls back to the first row.
                    try
                    {
                        CurrentDmr.CurrentPlayItem = _queueListBox.Items[playingItemIndex] as PlayListItem;
                        CurrentDmr.CurrentPlayItemIndex = playingItemIndex;
                        CurrentDmr.PlayControlModel.CurrentContentTitle = CurrentDmr.CurrentPlayItem.LibraryContainer.Title;
                        CurrentDmr.PlayControlModel.CurrentContentDurationTime = CurrentDmr.CurrentPlayItem.LibraryContainer.Duration;

                        // Repeat-one was reset to Normal above, so PlayPhoto is used here only
                        // under repeat-all; otherwise Play resumes.
                        if (wasPlaying)
                        {                            
                            if (CurrentDmr.RepeatState != RepeatPlayState.Normal)
                            {                                
                                CurrentDmr.PlayControlModel.PlayPhoto();
                            }
                            else
                            {
                                CurrentDmr.PlayControlModel.Play();
                            }                            
                        }
                    }
                    catch
                    {
                        if (_queueListBox.Items.Count > 0)
                        {
                            CurrentDmr.CurrentPlayItem = _queueListBox.Items[0] as PlayListItem;
                            CurrentDmr.CurrentPlayItemIndex = 0;
                            CurrentDmr.PlayControlModel.CurrentContentTitle = CurrentDmr.CurrentPlayItem.LibraryContainer.Title;
                            CurrentDmr.PlayControlModel.CurrentContentDurationTime = CurrentDmr.CurrentPlayItem.LibraryContainer.Duration;

                            if (wasPlaying)
                            {
                                if (CurrentDmr.RepeatState != RepeatPlayState.Normal)
                                {                                    
                                    CurrentDmr.PlayControlModel.PlayPhoto();
                                }
                                else
                                {
                                    CurrentDmr.PlayControlModel.Play();
                                }
                            }
                        }
                        else
                        {
                            // Nothing left to play: the title is cleared and the duration shows
                            // TimeSpan zero as text, "00:00:00".
                            CurrentDmr.PlayControlModel.CurrentContentTitle = "";
                            CurrentDmr.PlayControlModel.CurrentContentDurationTime = new System.TimeSpan(0).ToString();
                        }
                    }
                }

                // Renumbers the remaining rows from 1. Example: removing the second of four rows
                // leaves ListIndex values 1, 2, 3.
                int listItemsCount = _queueListBox.Items.Count;

                if (listItemsCount > 0)
                {
                    for (int itemCount = 0; itemCount < listItemsCount; itemCount++)
                    {
                        PlayListItem playItem = _queueListBox.Items[itemCount] as PlayListItem;
                        playItem.ListIndex = itemCount + 1;
                        logger.LogMessage("Robin", "Action :OnPlaylistItemRemove(Numbering).... ", playItem.ListIndex.ToString());
                    }
                    this.SelectAllBottomEnabled = true;
                    // Moves the bold highlight to the new current item and refreshes the title.
                    PlayItemFontWeights();
                }
                else
                {
                    CurrentDmr.RepeatState = RepeatPlayState.Normal;
                    this.SelectAllBottomEnabled = false;
                    DmrMouseLeftButtonDown = false;
                }
                // The header check box is cleared because the rows it covered may be gone. The
                // repeat display and play buttons are recomputed from the new count and current
                // index.
                IsHeaderChecked = false;
                CurrentDmr.PlayControlModel.RepeatVisibleState();
                CurrentDmr.PlayControlModel.PlayControlButtonEnabled(CurrentDmr.QueueList.Count, CurrentDmr.CurrentPlayItemIndex);
            }
            catch
            {
                ;
            }
        }

        /// <summary>
        /// Does something only when the queue list box is empty: it resets repeat to Normal,
        /// disables the repeat and select-all buttons and clears the mouse-down flag. Errors are
        /// swallowed.
        /// </summary>
        public void listItems()
        {
            try
            {
                int listItemsCount = _queueListBox.Items.Count;

                if (listItemsCount == 0)
                {
                    CurrentDmr.RepeatState = RepeatPlayState.Normal;
                    this.RepeatBottomEnabled = false;
                    CurrentDmr.PlayControlModel.RepeatVisibleState();
                    this.SelectAllBottomEnabled = false;
                    DmrMouseLeftButtonDown = false;
                }


            }
            catch
            {
                ;
            }

        }
        /// <summary>
        /// Removes the single row at itemIndex. It returns true on success and false on any
        /// exception, including an index out of range. It has no network check or sound, and when
        /// the removed row was the current one it starts the replacement without checking whether
        /// anything was playing.
        /// </summary>
        public bool OnPlaylistItemRemove2(int itemIndex)
        {
            try
            {
                logger.LogMessage("Robin", "Action :OnPlaylistItemRemove2 ");
                int playingItemIndex = -1;
                PlayListItem playItemBeforeRemove = CurrentDmr.CurrentPlayItem;

                // Rewinds whenever a current item exists, even when a different row is being
                // removed.
                if (CurrentDmr.CurrentPlayItem != null)
                {
                    CurrentDmr.PlayControlModel.Position = new TimeSpan(0);
                    if (CurrentDmr.CurrentPlayItem.LibraryContainer.IsPhotoItem)
                    {
                        CurrentDmr.SlideshowHelper = new SlideshowHelper();
                        CurrentDmr.SlideshowHelper.SlideShowTimeout = CurrentDmr.PlayControlModel.PlayPhotoTimerSeconds;
                    }
                }                
                // Only removing the current item needs a replacement. With distinct items the loop
                // reaches the current row at itemIndex without counting anything, so the
                // replacement is whatever slides into that slot. Example: A B C, current B at 1,
                // replacement is C at 1.
                if (CurrentDmr.CurrentPlayItem == _queueListBox.Items[itemIndex])
                {
                    int removedBefore = 0;
                    for (int index = 0; index < _queueListBox.Items.Count; index++)
                    {
                        if (CurrentDmr.CurrentPlayItem == _queueListBox.Items[index])
                        {
                            playingItemIndex = index - removedBefore;
                            break;
                        }
                        else if (_queueListBox.Items[itemIndex] == _queueListBox.Items[index])
                        {
                            removedBefore++;
                        }
                    }
                }
                logger.LogMessage("Robin", "Action :OnPlaylistItemRemove2.... ", itemIndex.ToString());
                CurrentDmr.PlayListFileRemoved((PlayListItem)_queueListBox.Items[itemIndex]);
                CurrentDmr.QueueList.Remove((PlayListItem)_queueListBox.Items[itemIndex]);

                // The current item stayed in the queue, so only its index is updated, which shifts
                // by one when an earlier row was removed.
                if (playingItemIndex == -1)
                {
                    for (int i = 0; i < _queueListBox.Items.Count; i++)
                    {
                        if (playItemBeforeRemove == (_queueListBox.Items[i] as PlayListItem))
                        {
                            CurrentDmr.CurrentPlayItemIndex = i;
                            break;
                        }
                    }
                }
                else
                {
                    // Removing the last row while it was current leaves playingItemIndex equal to
                    // the count. The indexer throws and the catch only clears the title and
                    // duration, with no fallback to the first row.
                    try
                    {
                        CurrentDmr.CurrentPlayItem = _queueListBox.Items[playingItemIndex] as PlayListItem;
                        CurrentDmr.CurrentPlayItemIndex = playingItemIndex;

                        // Under any repeat mode RepeatPlay starts the replacement; otherwise Play
                        // does.
                        if (CurrentDmr.RepeatState != RepeatPlayState.Normal)
                        {
                            CurrentDmr.PlayControlModel.RepeatPlay();
                        }
                        else
                        {
                            CurrentDmr.PlayControlModel.Play();
                        }
                    }
                    catch
                    {
                        CurrentDmr.PlayControlModel.CurrentContentTitle = "";
                        CurrentDmr.PlayControlModel.CurrentContentDurationTime = new System.TimeSpan(0).ToString();
                    }
                }

                // Same 1-based renumbering as the multi-row removal. This path does not move the
                // bold highlight or clear the mouse-down flag.
                int listItemsCount = _queueListBox.Items.Count;

                if (listItemsCount > 0)
                {
                    for (int itemCount = 0; itemCount < listItemsCount; itemCount++)
                    {
                        PlayListItem playItem = _queueListBox.Items[itemCount] as PlayListItem;
                        playItem.ListIndex = itemCount + 1;
                        logger.LogMessage("Robin", "Action :OnPlaylistItemRemove2(Numbering).... ", playItem.ListIndex.ToString());
                    }
                    this.SelectAllBottomEnabled = true;
                }
                else
                {
                    CurrentDmr.RepeatState = RepeatPlayState.Normal;
                    this.SelectAllBottomEnabled = false;
                }
                IsHeaderChecked = false;
                CurrentDmr.PlayControlModel.RepeatVisibleState();
                CurrentDmr.PlayControlModel.PlayControlButtonEnabled(CurrentDmr.QueueList.Count, CurrentDmr.CurrentPlayItemIndex);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Cycles the repeat mode Normal → All → One → Normal and rewrites the "[ R ]" markers to
        /// match. The network check and sound come first, and errors are swallowed.
        /// </summary>
        protected void OnPlaylistItemRepeat()
        {
            try
            {
                if (!mainViewModel.ShowNetworkWarining())
                {
                    return;
                }
                if (OptionProperties.Instance.SoundStatus)
                {
                    mainViewModel.PlaySound(Resources.Windows_Startup);
                }
                if (_queueListBox.Items.Count > 0)
                {
                    // Repeat-all to repeat-one: the row at CurrentPlayItemIndex becomes the only
                    // one marked "[ R ]". An out-of-range index throws before any marker changes,
                    // and the mode stays All.
                    if (CurrentDmr.RepeatState == RepeatPlayState.All)
                    {
                        //Repeat One Single Play
                        PlayListItem repeatItem = _queueListBox.Items[CurrentDmr.CurrentPlayItemIndex] as PlayListItem;
                        for (int index = 0; index < _queueListBox.Items.Count; index++)
                        {
                            PlayListItem item = _queueListBox.Items[index] as PlayListItem;
                            if ((item.ItemStatus != "[ X ]") && (item.ItemStatus != "[ ! ]")) //파일 Disable경우에도 적용
                            {
                                if (repeatItem == item)
                                {
                                    item.ItemStatus = "[ R ]";
                                }
                                else
                                {
                                    item.ItemStatus = string.Empty;
                                }
                            }
                            // DoEvents processes pending window messages on each pass, so marker
                            // changes render while the loop runs and queued input handlers can run
                            // inside it.
                            System.Windows.Forms.Application.DoEvents();
                        }
                        CurrentDmr.RepeatState = RepeatPlayState.One;
                        // If the repeat item is already playing it continues undisturbed. Playing
                        // something else stops it and starts the repeat item. When nothing is
                        // playing, playback starts.
                        if (CurrentDmr.CurrentState == PlayState.Playing)
                        {
                            if (CurrentDmr.CurrentPlayItem != repeatItem)
                            {
                                CurrentDmr.PlayControlModel.StopAsync();
                                CurrentDmr.PlayControlModel.PlayPhoto();
                            }
                        }
                        else
                        {
                            CurrentDmr.PlayControlModel.PlayPhoto();
                        }
                    }
                    else if (CurrentDmr.RepeatState == RepeatPlayState.One)
                    {
                        //Repeat Single To Normal Play
                        for (int index = 0; index < _queueListBox.Items.Count; index++)
                        {
                            // Only "[ R ]" markers are cleared, so "[ X ]" and "[ ! ]" rows keep
                            // showing their state.
                            PlayListItem item = _queueListBox.Items[index] as PlayListItem;
                            if (item.ItemStatus == "[ R ]")
                                item.ItemStatus = string.Empty;
                            System.Windows.Forms.Application.DoEvents();
                        }
                        CurrentDmr.RepeatState = RepeatPlayState.Normal;
                    }
                    else if (CurrentDmr.RepeatState == RepeatPlayState.Normal)
                    {
                        //Repeat All------------
                        try
                        {
                            // Normal to repeat-all marks every row that is not disabled. An
                            // exception here is swallowed before RepeatState changes, so the mode
                            // stays Normal with some rows already marked.
                            for (int index = 0; index < _queueListBox.Items.Count; index++)
                            {
                                PlayListItem item = _queueListBox.Items[index] as PlayListItem;
                                if ((item.ItemStatus != "[ X ]") && (item.ItemStatus != "[ ! ]")) //파일 Disable경우에도 적용
                                {
                                    item.ItemStatus = "[ R ]";
                                }
                                System.Windows.Forms.Application.DoEvents();
                            }
                            CurrentDmr.RepeatState = RepeatPlayState.All;
                        }
                        catch
                        {

                        }
                    }
                    // Called only for a non-empty queue; the call after the block runs in every
                    // case, so the display refreshes even when the list is empty.
                    CurrentDmr.PlayControlModel.RepeatVisibleState();
                }
                CurrentDmr.PlayControlModel.RepeatVisibleState();
                CurrentDmr.PlayControlModel.PlayControlButtonEnabled(CurrentDmr.QueueList.Count, CurrentDmr.CurrentPlayItemIndex);
            }
            catch
            {
                ;
            }
        }

        /// <summary>
        /// Greys out each row whose item is a key in CurrentDmr.PlayListFileStatus. Its ItemStatus
        /// marker is left as it is.
        /// </summary>
        public void FileListDisable()
        {
            try
            {
                if (_queueListBox.Items.Count > 0)
                {
                    for (int index = 0; index < _queueListBox.Items.Count; index++)
                    {
                        PlayListItem item = _queueListBox.Items[index] as PlayListItem;
                        if (CurrentDmr.PlayListFileStatus.ContainsKey(item))
                        {
                            item.ErrorFileColor = System.Windows.Media.Colors.Gray;  //플레이 리스트 관련 기능 수정 - 미디어 아이템 글자 회색으로처리
                            item.MouseOverColor = System.Windows.Media.Colors.Gray;  //플레이 리스트 관련 기능 수정 - 미디어 아이템 글자 회색으로처리
                            System.Windows.Forms.Application.DoEvents();
                        }
                    }
                }
            }
            catch
            {
                ;
            }
        }

        public void ServerFileDelete(string serverName)
        {
            try
            {
                //파일 자동 삭제!
                for (int index = _queueListBox.Items.Count - 1; index >= 0; index--)
                {
                    // The scan runs from the last row down, because each OnPlaylistItemRemove2
                    // call shrinks the list, and going backwards keeps the indexes still to visit
                    // valid. A row whose container or server is null throws, and the outer catch
                    // ends the scan.
                    PlayListItem item = _queueListBox.Items[index] as PlayListItem;

                    if (serverName == item.LibraryContainer.Server.Name)
                    {
                        OnPlaylistItemRemove2(index);
                        System.Windows.Forms.Application.DoEvents();
                    }

                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Marks every row served by serverName grey and "[ X ]", collecting them into a fresh list
        /// held in the public field _playListItemDisable. If the scan fails, the items marked so
        /// far are returned.
        /// </summary>
        public List<PlayListItem> PlayListItemDisable(string serverName)
        {

            try
            {
                // Replaced on each call, so a list returned earlier no longer matches the field
                // after the next call.
                _playListItemDisable = new List<PlayListItem>();
                for (int index = 0; index < _queueListBox.Items.Count; index++)
                {
                    PlayListItem item = _queueListBox.Items[index] as PlayListItem;

                    if (serverName == item.LibraryContainer.Server.Name)
                    {
                        try
                        {
                            item.ErrorFileColor = System.Windows.Media.Colors.Gray;  //플레이 리스트 관련 기능 수정 - 미디어 아이템 글자 회색으로처리
                            item.MouseOverColor = System.Windows.Media.Colors.Gray;  //플레이 리스트 관련 기능 수정 - 미디어 아이템 글자 회색으로처리
                            item.ItemStatus = "[ X ]";
                            _playListItemDisable.Add(item);

                            System.Windows.Forms.Application.DoEvents();
                        }
                        catch
                        {
                        }
                    }

                }

            }
            catch
            {
            }

            return _playListItemDisable; ;
        }

        /// <summary>
        /// Marks one item "[ R ]" without touching other rows or the repeat mode. It returns false
        /// when pli is null.
        /// </summary>
        public bool RepeatPlayList(PlayListItem pli)
        {
            try
            {
                //Repeat One Single Play
                pli.ItemStatus = "[ R ]";
                System.Windows.Forms.Application.DoEvents();
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Looks up the item in the given renderer's QueueList rather than in the list box, greys
        /// it and sets "[ ! ]". It returns false for a bad index or a null list.
        /// </summary>
        public bool FileDisable(DMRItem dmr, int playItemIndex)
        {
            try
            {

                PlayListItem pli = dmr.QueueList[playItemIndex];

                pli.ErrorFileColor = System.Windows.Media.Colors.Gray;  //플레이 리스트 관련 기능 수정 - 미디어 아이템 글자 회색으로처리
                pli.MouseOverColor = System.Windows.Media.Colors.Gray;  //플레이 리스트 관련 기능 수정 - 미디어 아이템 글자 회색으로처리
                pli.ItemStatus = "[ ! ]";
                System.Windows.Forms.Application.DoEvents();
                return true;


            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Writes the photo duration on each row as hours:minutes:seconds.milliseconds. Example: 5
        /// gives "0:00:05.000" and 90.5 gives "0:01:30.500".
        /// </summary>
        public bool PlayPhoToTimer(double playTime)
        {
            try
            {
                for (int index = 0; index < _queueListBox.Items.Count; index++)
                {
                    PlayListItem pli = _queueListBox.Items[index] as PlayListItem;
                    try
                    {
                        // TimeSpan.FromSeconds throws for NaN or out-of-range values. The inner
                        // catch only skips that row, so the method still returns true.
                        pli.PlayPhoToTimer = System.TimeSpan.FromSeconds(playTime).ToString(@"h\:mm\:ss\.fff");
                    }
                    catch
                    {
                        ;
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Key-press entry point that runs the same removal as the remove command, including its
        /// network check and sound.
        /// </summary>
        public void OnPlaylistItemRemoveKey()
        {
            OnPlaylistItemRemove();
        }      

        public DmrViewModel()
        {
        }

        /// <summary>
        /// Public backing field for PlayToName; neither the field nor the property raises change
        /// notifications.
        /// </summary>
        public string playToName = string.Empty;

        /// <summary>
        /// Gives each renderer in _dmrItems the label of the current content type. It throws if
        /// _dmrItems is null, meaning DmrCollectionView has no ObservableCollection&lt;DMRItem&gt;
        /// source.
        /// </summary>
        private void ChangeDmrTheme()
        {
            for (int index = 0; index < _dmrItems.Count; index++)
            {
                _dmrItems[index].ChangeTheme(_dmrItems[index], ContentTypeText);
            }
        }

        private void ChangeGridView()
        {
            // Movie and Music share the default columns and Photo gets its own. Explorer and any
            // other value leave GridView as it was.
            switch (_currentContentType)
            {
                case ContentType.Movie:
                    GridView = DefaultGridView;
                    break;
                case ContentType.Photo:
                    GridView = PhotoGridView;
                    break;
                case ContentType.Music:
                    GridView = DefaultGridView;
                    break;
            }
        }

        /// <summary>
        /// ChangeGridView has to run first, because this assigns its result to the list view.
        /// </summary>
        private void ChangeView()
        {
            ChangeGridView();            
            QueueListView.View = GridView;
        }

        /// <summary>
        /// Appends dropped library items to a renderer's queue. If the first queued item and the
        /// first dropped item differ in media kind (video, photo, music), playback stops, the queue
        /// is cleared and repeat resets. Only an empty or cleared queue starts playing. An empty
        /// contents collection throws at contents[0] when the queue has items.
        /// </summary>
        public void QueuelistDropToDmr(DMRItem dmr, ObservableCollection<LibraryContainer> contents)
        {
            int index = 1;

            if (dmr.QueueList == null)
            {
                dmr.QueueList = new ObservableCollection<PlayListItem>();
            }

            // Numbering continues after the existing rows. Example: a three-row queue with two
            // drops gives ListIndex 4 and 5, or 1 and 2 if the queue is cleared below.
            index = dmr.QueueList.Count + 1;

            if (dmr.QueueList.Count > 0)
            {
                // Only the first element of each side is compared, so a mixed drop is judged by
                // its first item alone.
                if ((dmr.QueueList[0].LibraryContainer.IsVideoItem && !contents[0].IsVideoItem) ||
                    (dmr.QueueList[0].LibraryContainer.IsPhotoItem && !contents[0].IsPhotoItem) ||
                    (dmr.QueueList[0].LibraryContainer.IsMusicItem && !contents[0].IsMusicItem))
                {

                    logger.LogMessage("Robin", "Action :QueuelistDropToDmr(StopAction>Start) ", dmr.CurrentState.ToString());
                    dmr.PlayControlModel.StopAsync();
                    logger.LogMessage("Robin", "Action :QueuelistDropToDmr(StopAction>End) ", dmr.CurrentState.ToString());
                    dmr.QueueList.Clear();
                    dmr.RepeatState = RepeatPlayState.Normal;
                    DmrMouseLeftButtonDown = false;
                    index = 1;
                }
            }

            // Appending to a non-empty queue leaves current playback untouched; new rows get "[ R
            // ]" when repeat-all is on.
            if (dmr.QueueList.Count > 0)
            {
                foreach (LibraryContainer content in contents)
                {
                    logger.LogMessage("Robin", "Action :QueuelistDropToDmr(Adding....) ", index.ToString());
                    PlayListItem newItem = new PlayListItem(content, index++);
                    if (dmr.RepeatState == RepeatPlayState.All)
                    {
                        newItem.ItemStatus = "[ R ]";
                    }
                    dmr.QueueList.Add(newItem);
                    System.Windows.Forms.Application.DoEvents();
                }
            }
            else
            {
                foreach (LibraryContainer content in contents)
                {
                    logger.LogMessage("Robin", "Action :QueuelistDropToDmr(Adding....) ", index.ToString());
                    PlayListItem newItem = new PlayListItem(content, index++);
                    if (dmr.RepeatState == RepeatPlayState.All)
                    {
                        newItem.ItemStatus = "[ R ]";
                    }
                    dmr.QueueList.Add(newItem);
                    System.Windows.Forms.Application.DoEvents();
                }

                // The queue was empty, so this renderer becomes the focused one, plays from the
                // first row and enables the repeat button.
                if (dmr.QueueList.Count > 0)
                {
                    ChangeDmrViewState(dmr);
                    dmr.CurrentPlayItemIndex = 0;
                    logger.LogMessage("Robin", "Action :QueuelistDropToDmr(PlayAsync>Start) ", dmr.CurrentState.ToString());
                    dmr.PlayControlModel.PlayPhoto();
                    logger.LogMessage("Robin", "Action :QueuelistDropToDmr(PlayAsync>End) ", dmr.CurrentState.ToString());
                    this.RepeatBottomEnabled = true;

                }
            }
            // Runs for both branches, so the play buttons, select-all and repeat display always
            // match the final queue.
            dmr.PlayControlModel.PlayControlButtonEnabled(dmr.QueueList.Count, dmr.CurrentPlayItemIndex);
            this.SelectAllBottomEnabled = true;
            dmr.PlayControlModel.RepeatVisibleState();

            logger.LogMessage("Robin", "Action :QueuelistDropToDmr(Adding End) ");
        }

        /// <summary>
        /// Drop onto the playlist view. With a target row, the dropped items are inserted before
        /// it. Without one, they are appended. A queue that was empty or was cleared for a kind
        /// mismatch is filled and played from the start. If the target row is not in the queue,
        /// nothing is added, but the buttons are still refreshed.
        /// </summary>
        public void QueuelistDropToPlaylist(DMRItem dmr, PlayListItem playlistitem, ObservableCollection<LibraryContainer> contents)
        {
            int index = 1;

            if (dmr.QueueList == null)
            {
                dmr.QueueList = new ObservableCollection<PlayListItem>();
            }

            if (dmr.QueueList.Count > 0)
            {
                // Same kind check as QueuelistDropToDmr, but it stops through StopAction.
                if ((dmr.QueueList[0].LibraryContainer.IsVideoItem && !contents[0].IsVideoItem) ||
                (dmr.QueueList[0].LibraryContainer.IsPhotoItem && !contents[0].IsPhotoItem) ||
                (dmr.QueueList[0].LibraryContainer.IsMusicItem && !contents[0].IsMusicItem))
                {

                    logger.LogMessage("Robin", "Action :QueuelistDropToPlaylist(StopAction>Start) ", dmr.CurrentState.ToString());
                    dmr.PlayControlModel.StopAction();
                    logger.LogMessage("Robin", "Action :QueuelistDropToPlaylist(StopAction>End) ", dmr.CurrentState.ToString());
                    dmr.QueueList.Clear();
                    dmr.RepeatState = RepeatPlayState.Normal;
                    DmrMouseLeftButtonDown = false;
                }
            }

            if (dmr.QueueList.Count > 0)
            {
                if (playlistitem != null)
                {
                    // IndexOf is -1 when the target row is not in this renderer's queue, and the
                    // whole insert is skipped.
                    index = dmr.QueueList.IndexOf(playlistitem);
                    if (index >= 0)
                    {
                        // Row numbers are zeroed during the insert and rewritten from 1
                        // afterwards, so no two rows show the same number in between.
                        for (int i = 0; i < dmr.QueueList.Count; i++)
                        {
                            dmr.QueueList[i].ListIndex = 0;
                        }

                        foreach (LibraryContainer content in contents)
                        {
                            logger.LogMessage("Robin", "Action :QueuelistDropToPlaylist(기존 리스트 중간에 삽입 Adding....) ", index.ToString());
                            PlayListItem newItem = new PlayListItem(content, 0);
                            if (dmr.RepeatState == RepeatPlayState.All)
                            {
                                newItem.ItemStatus = "[ R ]";
                            }
                            dmr.QueueList.Insert(index, newItem);

                            // Dropping at the top makes the first dropped item current and plays
                            // it. The following items land at index 1 and beyond and do not pass
                            // the check below, because the current index is now 0.
                            if (index == 0)
                            {
                                dmr.CurrentPlayItemIndex = 0;
                                logger.LogMessage("Robin", "Action :QueuelistDropToPlaylist(PlayAsync>Start) ", dmr.CurrentState.ToString());
                                dmr.PlayControlModel.PlayPhoto();
                                logger.LogMessage("Robin", "Action :QueuelistDropToPlaylist(PlayAsync>End) ", dmr.CurrentState.ToString());
                            }
                            else if (index <= dmr.CurrentPlayItemIndex)
                            {
                                dmr.CurrentPlayItemIndex++;
                                dmr.CurrentPosition.SeekPosition += dmr.PlayControlModel.CurrentPosition_SeekPosition;
                            }
                            index++;
                            System.Windows.Forms.Application.DoEvents();
                        }
                        for (int i = 0; i < dmr.QueueList.Count; i++)
                        {
                            dmr.QueueList[i].ListIndex = i + 1;
                            System.Windows.Forms.Application.DoEvents();
                            logger.LogMessage("Robin", "Action :QueuelistDropToPlaylist(Numbering....) ", dmr.QueueList[i].ListIndex.ToString());
                        }
                    }
                }
                else 
                {
                    // No target row: the dropped items go to the end. The Contains check skips any
                    // item the queue already reports as present.
                    index = 1;
                    for (int i = 0; i < dmr.QueueList.Count; i++)
                    {
                        dmr.QueueList[i].ListIndex = 0;
                    }

                    foreach (LibraryContainer content in contents)
                    {
                        PlayListItem newItem = new PlayListItem(content, 0);
                        if (!dmr.QueueList.Contains(newItem))
                        {
                            if (dmr.RepeatState == RepeatPlayState.All)
                            {
                                newItem.ItemStatus = "[ R ]";
                            }

                            logger.LogMessage("Robin", "Action :QueuelistDropToPlaylist(Adding....) ", index.ToString());
                            dmr.QueueList.Add(newItem);

                            if (dmr.QueueList.Count == 1)
                            {
                                dmr.CurrentPlayItemIndex = 0;
                                logger.LogMessage("Robin", "Action :QueuelistDropToPlaylist(PlayAsync>Start) ", dmr.CurrentState.ToString());
                                dmr.PlayControlModel.PlayPhoto();
                                logger.LogMessage("Robin", "Action :QueuelistDropToPlaylist(PlayAsync>End) ", dmr.CurrentState.ToString());
                            }
                        }
                        System.Windows.Forms.Application.DoEvents();
                    }
                    for (int i = 0; i < dmr.QueueList.Count; i++)
                    {
                        dmr.QueueList[i].ListIndex = i + 1;
                        System.Windows.Forms.Application.DoEvents();
                        logger.LogMessage("Robin", "Action :QueuelistDropToPlaylist(Numbering....) ", dmr.QueueList[i].ListIndex.ToString());
                    }
                }
            }
            else
            {
                // Empty queue: items are numbered from 1 as they are added, and play starts at the
                // first row with the repeat button enabled.
                index = 1;
                foreach (LibraryContainer content in contents)
                {
                    PlayListItem newItem = new PlayListItem(content, index++);
                    if (!dmr.QueueList.Contains(newItem))
                    {
                        dmr.QueueList.Add(newItem);
                        System.Windows.Forms.Application.DoEvents();
                    }
                }

                if (dmr.QueueList.Count > 0)
                {
                    logger.LogMessage("Robin", "Action :QueuelistDropToPlaylist(queuelist에 기존 아이템이 없는경우 Adding....) ", index.ToString());

                    dmr.CurrentPlayItemIndex = 0;

                    logger.LogMessage("Robin", "Action :QueuelistDropToPlaylist(PlayAsync>Start) ", dmr.CurrentState.ToString());
                    dmr.PlayControlModel.PlayControlButtonEnabled(dmr.QueueList.Count, dmr.CurrentPlayItemIndex);
                    dmr.PlayControlModel.PlayPhoto();
                    this.RepeatBottomEnabled = true;
                    logger.LogMessage("Robin", "Action :QueuelistDropToPlaylist(PlayAsync>End) ", dmr.CurrentState.ToString());
                }
            }

            this.SelectAllBottomEnabled = true;
            dmr.PlayControlModel.RepeatVisibleState();
            dmr.PlayControlModel.PlayControlButtonEnabled(dmr.QueueList.Count, dmr.CurrentPlayItemIndex);
        }

        /// <summary>
        /// Reorders by moving selectedPlayItem to the position of the drop target, then renumbers
        /// and finds the playing item again by reference. The queue comes from dmr, but the playing
        /// item is read from CurrentDmr, so the two should be the same renderer.
        /// </summary>
        public void QueuelistDropToPlaylist(DMRItem dmr, PlayListItem playlistitem, PlayListItem selectedPlayItem)
        {
            int index = 1;
            PlayListItem playItem = CurrentDmr.CurrentPlayItem;
            if (playlistitem != null)
            {
                index = dmr.QueueList.IndexOf(playlistitem);
                if (index >= 0)
                {
                    logger.LogMessage("Robin", "Action :QueuelistDropToPlaylist(List Item Position Change ....) ");
                    for (int i = 0; i < dmr.QueueList.Count; i++)
                    {
                        dmr.QueueList[i].ListIndex = 0;
                    }
                    logger.LogMessage("Robin", "Action :QueuelistDropToPlaylist(StopAction>Start) ", dmr.CurrentState.ToString());
                    logger.LogMessage("Robin", "Action :QueuelistDropToPlaylist(StopAction>End) ", dmr.CurrentState.ToString());

                    if (selectedPlayItem != playlistitem)
                    {
                        // targetIndex is read before the removal, so moving a row downwards lands
                        // it after the target. Example: A B C D, move A onto C: target 2, after
                        // removal B C D, insert gives B C A D. Moving D onto B gives A D B C.
                        int targetIndex = dmr.QueueList.IndexOf(playlistitem);
                        if (targetIndex >= 0)
                        {
                            dmr.QueueList.Remove(selectedPlayItem);
                            dmr.QueueList.Insert(targetIndex, selectedPlayItem);
                        }
                    }

                    for (int i = 0; i < dmr.QueueList.Count; i++)
                    {
                        dmr.QueueList[i].ListIndex = i + 1;
                    }
                    // Becomes -1 when CurrentDmr has no current item or that item is not in this
                    // queue.
                    CurrentDmr.CurrentPlayItemIndex = dmr.QueueList.IndexOf(playItem);

                    CurrentDmr.CurrentPosition.SeekPosition += CurrentDmr.PlayControlModel.CurrentPosition_SeekPosition;

                    logger.LogMessage("Robin", "Action :QueuelistDropToPlaylist(List Item Position Change End....) ");
                }
            }
        }

        /// <summary>
        /// Matches on title alone, using string.Equals, which is case-sensitive. A queued item with
        /// a null title throws.
        /// </summary>
        private bool IsExistContentInQueueList(LibraryContainer content, ObservableCollection<PlayListItem> queueList)
        {
            bool isExist = false;

            foreach (PlayListItem item in queueList)
            {
                if (item.LibraryContainer.Title.Equals(content.Title))
                {
                    isExist = true;
                    break;
                }
            }

            return isExist;
        }

        /// <summary>
        /// Plays the row selected in the queue list box on the given renderer. Clicking the item
        /// that is already playing does nothing. Under repeat-one, the "[ R ]" marker moves to the
        /// new row. Exceptions are swallowed, including the one from QueueList[-1] when nothing is
        /// selected.
        /// </summary>
        public void SelectedItemChange(DMRItem dmr)
        {
            try
            {
                // Returns early only when all three hold, so a paused or stopped current item is
                // restarted from zero.
                if (_queueListBox.SelectedItems.Count > 0
                    && dmr.CurrentPlayItem == (_queueListBox.SelectedItem as PlayListItem)
                    && CurrentDmr.CurrentState == PlayState.Playing)
                {
                    return;
                }
            
                // SelectedIndex is -1 with no selection, and the lookups below then throw.
                dmr.CurrentPlayItemIndex = _queueListBox.SelectedIndex;

                if (CurrentDmr.RepeatState == RepeatPlayState.One)
                {
                    dmr.PlayControlModel.StopAsync();
                    dmr.CurrentPosition.Position = new TimeSpan(0);
                    PlayListItem repeatItem = _queueListBox.SelectedItem as PlayListItem;
                    for (int index = 0; index < _queueListBox.Items.Count; index++)
                    {
                        PlayListItem item = _queueListBox.Items[index] as PlayListItem;
                        if ((item.ItemStatus != "[ X ]") && (item.ItemStatus != "[ ! ]")) //파일 Disable경우에도 적용
                        {
                            if (repeatItem == item)
                            {
                                item.ItemStatus = "[ R ]";
                            }
                            else
                            {
                                item.ItemStatus = string.Empty;
                            }
                        }
                        System.Windows.Forms.Application.DoEvents();
                    }

                    // Photos show the slideshow timer as their duration, for example 5 seconds as
                    // "0:00:05.000"; other items show the container's Duration.
                    dmr.PlayControlModel.CurrentContentTitle = repeatItem.LibraryContainer.Title;
                    if (repeatItem.LibraryContainer.IsPhotoItem)
                    {
                        dmr.PlayControlModel.CurrentContentDurationTime = TimeSpan.FromSeconds(dmr.PlayControlModel.PlayPhotoTimerSeconds).ToString(@"h\:mm\:ss\.fff");
                    }
                    else
                    {
                        dmr.PlayControlModel.CurrentContentDurationTime = repeatItem.LibraryContainer.Duration;
                    }

                    CurrentDmr.DmrModel.PlayItemFontWeights();
                    System.Windows.Forms.Application.DoEvents();
                    dmr.PlayControlModel.PlayPhoto();
                }
                else
                {
                    // Without repeat-one the title and duration come from CurrentDmr.QueueList at
                    // the new index, and playback restarts from position zero.
                    dmr.PlayControlModel.StopAsync();
                    dmr.PlayControlModel.CurrentContentTitle = CurrentDmr.QueueList[dmr.CurrentPlayItemIndex].LibraryContainer.Title;

                    if (CurrentDmr.QueueList[dmr.CurrentPlayItemIndex].LibraryContainer.IsPhotoItem)
                    {
                        dmr.PlayControlModel.CurrentContentDurationTime = TimeSpan.FromSeconds(dmr.PlayControlModel.PlayPhotoTimerSeconds).ToString(@"h\:mm\:ss\.fff");
                    }
                    else
                    {
                        dmr.PlayControlModel.CurrentContentDurationTime = CurrentDmr.QueueList[dmr.CurrentPlayItemIndex].LibraryContainer.Duration;
                    }
                    CurrentDmr.DmrModel.PlayItemFontWeights();
                    System.Windows.Forms.Application.DoEvents();
                    dmr.CurrentPosition.Position = new TimeSpan(0);
                    dmr.PlayControlModel.PlayPhoto();
                }
            }
            catch
            {
                ;
            }
        }

        /// <summary>
        /// Hands focus to dmr. A previously focused renderer with a different UniqueDeviceName is
        /// set to Playing or Ready from what its renderer reports. The new one becomes Active, and
        /// CurrentDmr is then replaced, so the change notification comes last.
        /// </summary>
        public void ChangeDmrViewState(DMRItem dmr)
        {
            if (CurrentDmr != null)
            {
                if (!dmr.Renderer.UniqueDeviceName.Equals(CurrentDmr.Renderer.UniqueDeviceName))
                {
                    PlayState state = CurrentDmr.Renderer.GetCurrentState();

                    if (state == PlayState.Playing)
                    {
                        CurrentDmr.DmrViewState = DmrViewState.Playing;
                    }
                    else
                    {
                        CurrentDmr.DmrViewState = DmrViewState.Ready;
                    }
                }
            }

            dmr.DmrViewState = DmrViewState.Active;
            CurrentDmr = dmr;
        }

        /// <summary>
        /// Finds the first ScrollViewer beneath obj, depth first, and scrolls it to index. The
        /// index matches a row only when the panel scrolls by item rather than by pixel. Errors are
        /// ignored.
        /// </summary>
        public void SetScrollViewerPosition(int index, DependencyObject obj)
        {
            try
            {
                ScrollViewer scrollViewer = null;

                int childCount = VisualTreeHelper.GetChildrenCount(obj);
                for (int counter = 0; counter < childCount; counter++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(obj, counter);
                    scrollViewer = GetChildScrollViewer(child);
                    if (scrollViewer != null)
                    {
                        break;
                    }
                }

                if (scrollViewer != null)
                {
                    double offset = index;
                    scrollViewer.ScrollToVerticalOffset(offset);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Scrolls the queue list so the row at playItemIndex sits at the bottom of the visible
        /// area, assuming rows 30 units high.
        /// </summary>
        public void SetScrollViewerPosition(int playItemIndex)
        {
            try
            {
                ScrollViewer scrollViewer = null;

                int childCount = VisualTreeHelper.GetChildrenCount(QueueListBox);
                for (int counter = 0; counter < childCount; counter++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(QueueListBox, counter);
                    scrollViewer = GetChildScrollViewer(child);
                    if (scrollViewer != null)
                    {
                        break;
                    }
                }

                if (scrollViewer != null)
                {
                    double offset = playItemIndex;
                    // Example: height 300 gives 300 / 30 - 1 = 9 rows above the target. Row 20
                    // then scrolls to offset 11, and row 5 clamps to 0 below.
                    int visibleCount = (int)(scrollViewer.ActualHeight / 30) - 1;
                    if (visibleCount < 0)
                    {
                        visibleCount = 0;
                    }
                    offset -= visibleCount;

                    if (offset < 0)
                    {
                        offset = 0;
                    }

                    scrollViewer.ScrollToVerticalOffset(offset);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns parentObject itself when it is a ScrollViewer. Otherwise it searches the
        /// children recursively, first child first, and returns null when none is found or
        /// parentObject is null.
        /// </summary>
        private ScrollViewer GetChildScrollViewer(DependencyObject parentObject)
        {
            ScrollViewer scrollViewer = parentObject as ScrollViewer;
            if (scrollViewer == null)
            {
                if (parentObject != null)
                {
                    int childCount = VisualTreeHelper.GetChildrenCount(parentObject);
                    for (int counter = 0; counter < childCount; counter++)
                    {
                        DependencyObject child = VisualTreeHelper.GetChild(parentObject, counter);
                        scrollViewer = GetChildScrollViewer(child);
                        if (scrollViewer != null)
                        {
                            break;
                        }
                    }
                }
            }

            return scrollViewer;
        }

        public string PlayToName
        {
            get
            {
                return playToName;
            }
            set
            {
                playToName = value;
            }
        }

        /// <summary>
        /// Returns the public _dmrView field, which is assigned from outside.
        /// </summary>
        public DmrView DmrView
        {
            get
            {
                return _dmrView;
            }
        }
        public List<PlayListItem> _playListItemDisable;

        public DmrView _dmrView;

        /// <summary>
        /// Clears the bold weight from the first bold row only, then bolds CurrentDmr's current
        /// item and shows its title. At most one row is expected to be bold. An empty list does
        /// nothing, and a null current item throws and is swallowed.
        /// </summary>
        public void PlayItemFontWeights()
        {
            try
            {

                if (_queueListBox.Items.Count > 0)
                {
                    for (int index = 0; index < _queueListBox.Items.Count; index++)
                    {
                        PlayListItem item = _queueListBox.Items[index] as PlayListItem;
                        try
                        {
                            System.Windows.Forms.Application.DoEvents();
                            if (item.PlayItemFontWeight == System.Windows.FontWeights.Bold)
                            {
                                item.PlayItemFontWeight = System.Windows.FontWeights.Normal;
                                break;
                            }
                        }
                        catch
                        {
                        }
                    }

                    PlayListItem contentItem = CurrentDmr.CurrentPlayItem;
                    contentItem.PlayItemFontWeight = System.Windows.FontWeights.Bold;
                    CurrentDmr.PlayControlModel.CurrentContentTitle = contentItem.LibraryContainer.Title;
                    System.Windows.Forms.Application.DoEvents();
                }
            }

            catch
            {
            }


        }

        /// <summary>
        /// Same as the overload above, but bolds the row at itemIndex and leaves the title
        /// unchanged. An out-of-range index is swallowed after the old highlight has been cleared.
        /// </summary>
        public void PlayItemFontWeights(int itemIndex)
        {
            try
            {

                if (_queueListBox.Items.Count > 0)
                {
                    for (int index = 0; index < _queueListBox.Items.Count; index++)
                    {
                        PlayListItem item = _queueListBox.Items[index] as PlayListItem;
                        try
                        {
                            System.Windows.Forms.Application.DoEvents();
                            if (item.PlayItemFontWeight == System.Windows.FontWeights.Bold)
                            {
                                item.PlayItemFontWeight = System.Windows.FontWeights.Normal;
                                break;
                            }
                        }
                        catch
                        {
                        }
                    }

                    PlayListItem contentItem = _queueListBox.Items[itemIndex] as PlayListItem;
                    contentItem.PlayItemFontWeight = System.Windows.FontWeights.Bold;
                    System.Windows.Forms.Application.DoEvents();
                }
            }

            catch
            {
            }
        }
        private bool _removeBottomEnabled;

        /// <summary>
        /// Bindable enabled state for the remove button, with a change notification.
        /// </summary>
        public bool RemoveBottomEnabled
        {
            get
            {
                return this._removeBottomEnabled;
            }
            set
            {
                this._removeBottomEnabled = value;
                base.OnPropertyChanged("RemoveBottomEnabled");
            }
        }
        private bool _selectAllBottomEnabled;

        /// <summary>
        /// Set true when rows are added or remain after a removal, and false when the queue
        /// empties.
        /// </summary>
        public bool SelectAllBottomEnabled
        {
            get
            {
                return this._selectAllBottomEnabled;
            }
            set
            {
                this._selectAllBottomEnabled = value;
                base.OnPropertyChanged("SelectAllBottomEnabled");
            }
        }
        private bool _RepeatBottomEnabled;

        /// <summary>
        /// Enabled when playback starts from an empty queue, and disabled by listItems once the
        /// queue is empty.
        /// </summary>
        public bool RepeatBottomEnabled
        {
            get
            {
                return this._RepeatBottomEnabled;
            }
            set
            {
                this._RepeatBottomEnabled = value;
                base.OnPropertyChanged("RepeatBottomEnabled");
            }
        }

        private bool _dmrMouseLeftButtonDown;

        /// <summary>
        /// No change notification. The drop and removal methods clear it whenever the queue is
        /// cleared or rows are removed.
        /// </summary>
        public bool DmrMouseLeftButtonDown
        {
            get { return _dmrMouseLeftButtonDown; }
            set { _dmrMouseLeftButtonDown = value; }
        }
    }
}
