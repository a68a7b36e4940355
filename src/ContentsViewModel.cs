/*
 * Drives a content browser: a ListView of LibraryContainer items shown through a
 * CollectionViewSource, with a delayed text filter, sorting set from a combo box or from column
 * header clicks, and switching between tile, list and per-content-type grid layouts. Commands and
 * property setters act directly on WPF controls that the view assigns to the public fields, so
 * those fields must be set before most members run. Selected items are copied into HitResultList
 * in the view's sorted and filtered order. InitContent and AddContent load items into the play
 * queue of one DmrItems entry and start playback when the queue gets its first item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using System.Collections.ObjectModel;
using Evravel.Models;
using Evravel.ViewModels;
using System.Collections.Specialized;
using System.Windows.Data;
using Evravel.ViewUtils;
using DMCStack.Common;
using System.Windows.Controls;
using System.Windows;
using Evravel.Views;
using System.Linq;
using System.Windows.Threading;
using System.Windows.Shell;
using Microsoft.WindowsAPICodePack.Shell;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Resources;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
namespace Evravel
{
    /// <summary>
    /// View model whose commands and setters change both bound state and the controls held in its
    /// public fields; many members assume mainViewModel, ContentsView and the related control
    /// fields are already assigned.
    /// </summary>
    public class ContentsViewModel : ViewModelBase
    {

        /// <summary>
        /// Shared logger instance; the three view-change handlers write a message through it before
        /// they do anything else.
        /// </summary>
        LoggingMessageControl logger = LoggingMessageControl.Instance;
        #region Public & Private Command
        private DelegateCommand _searchContents;
        private DelegateCommand _searchTextClear;
        private DelegateCommand _viewChangeToTile;
        private DelegateCommand _viewChangeToList;
        private DelegateCommand _viewChangeToGrid;
        private DelegateCommand _refresh;
        /// <summary>
        /// Localized labels used both as button text and as state: OnToggleSelectDeselectAll
        /// compares the label it receives with _selectAll to decide whether to select or clear
        /// everything.
        /// </summary>
        private string _selectAll = Properties.Resources.resource_str_SelectAll;
        private string _deselectAll = Properties.Resources.resource_str_DeselectAll;
        private DelegateCommand<string> _toggleSelectDeselectAll;
        private ObservableCollection<DMRItem> _dmrItems;
        private CollectionViewSource _contentCollectionView;
        private ContentType _currentContentType;
        /// <summary>
        /// Starts as None, so the first ChangeView call to Tile or List is not skipped by its
        /// already-current check.
        /// </summary>
        private ViewType _currentViewType = ViewType.None;
        private ContentInformation _contentInfo;
        /// <summary>
        /// Starts as an empty string rather than null because ShowFilter and StringContains call
        /// Equals and ToLower on it.
        /// </summary>
        private string _strSearchText = "";
        private ObservableCollection<LibraryContainer> _contentItems;
        /// <summary>
        /// Created at construction so OnToggleSelectDeselectAll and AddHitResult can Clear it
        /// without a null check; its setter raises no change notification.
        /// </summary>
        private ObservableCollection<LibraryContainer> _hitResultList = new ObservableCollection<LibraryContainer>();
        private string _selectAllButtonContent = Properties.Resources.resource_str_SelectAll;

        public MainViewModel _mainViewModel;
        /// <summary>
        /// References to controls and views in the window, assigned from outside; ChangeView,
        /// ChangeSortItems, the select-all toggle and the header reordering use them directly
        /// instead of going through bindings.
        /// </summary>
        public System.Windows.Controls.StackPanel StatusMessageBar;
        public DmrViewModel dmrViewModel;
        public ContentsView ContentViewWin;
        public System.Windows.Controls.Canvas Progressbar;
        public System.Windows.Controls.ListView ContentsView;
        public System.Windows.Window MainWindow;
        public System.Windows.Style GridViewItemStyle;
        public System.Windows.Controls.ComboBox SortComboBox;
        public System.Windows.Controls.ViewBase TileView;
        public System.Windows.Controls.ViewBase ListView;
        public System.Windows.Controls.ViewBase GridView;
        public System.Windows.Controls.ViewBase MovieGridView;
        public System.Windows.Controls.ViewBase PhotoGridView;
        public System.Windows.Controls.ViewBase MusicGridView;
        public System.Windows.Controls.RadioButton TileRadioButton;
        public System.Windows.Controls.RadioButton ListRadioButton;
        public System.Windows.Controls.RadioButton GridRadioButton;
        /// <summary>
        /// Backing field for IsOnline, kept in step with the main view model by the handler that
        /// the mainViewModel setter attaches.
        /// </summary>
        public bool isOnline;
        /// <summary>
        /// IsServerRefresh exposes this field inverted; refreshTextState backs RefreshTextState and
        /// decides what RefreshText returns.
        /// </summary>
        private bool isServerRefresh;
        private bool refreshTextState;

        /// <summary>
        /// Each command is created on first read and cached, so later reads of the property return
        /// the same instance.
        /// </summary>
        public ICommand Refresh
        {
            get
            {
                if (_refresh == null)
                {
                    _refresh = new DelegateCommand(OnRefresh);
                }
                return _refresh;
            }
        }
        public ICommand SearchContents
        {
            get
            {
                if (_searchContents == null)
                {
                    _searchContents = new DelegateCommand(OnSearchContents);
                }
                return _searchContents;
            }
        }

        public ICommand SearchTextClear
        {
            get
            {
                if (_searchTextClear == null)
                {
                    _searchTextClear = new DelegateCommand(OnSearchTextClear);
                }
                return _searchTextClear;
            }
        }

        public ICommand ViewChangeToTile
        {
            get
            {
                if (_viewChangeToTile == null)
                {
                    _viewChangeToTile = new DelegateCommand(OnViewChangeToTile);
                }
                return _viewChangeToTile;
            }
        }

        public ICommand ViewChangeToList
        {
            get
            {
                if (_viewChangeToList == null)
                {
                    _viewChangeToList = new DelegateCommand(OnViewChangeToList);
                }
                return _viewChangeToList;
            }
        }

        public ICommand ViewChangeToGrid
        {
            get
            {
                if (_viewChangeToGrid == null)
                {
                    _viewChangeToGrid = new DelegateCommand(OnViewChangeToGrid);
                }
                return _viewChangeToGrid;
            }
        }

        /// <summary>
        /// The command passes the current button label as its parameter; OnToggleSelectDeselectAll
        /// uses that label to choose between selecting and clearing.
        /// </summary>
        public ICommand ToggleSelectDeselectAll
        {
            get
            {
                if (_toggleSelectDeselectAll == null)
                {
                    _toggleSelectDeselectAll = new DelegateCommand<string>(OnToggleSelectDeselectAll);
                }
                return _toggleSelectDeselectAll;
            }
        }
        #endregion Public & Private Command

        #region Properties
        /// <summary>
        /// Must be set before CurrentContentType is assigned, because that setter writes the
        /// content type into this object.
        /// </summary>
        public ContentInformation ContentInfo 
        {
            get { return _contentInfo; }
            set
            {
                _contentInfo = value;
            }
        }

        public string StrSearchText
        {
            get { return _strSearchText; }
            set
            {
                _strSearchText = value;
                OnPropertyChanged("StrSearchText");
                if (_strSearchText.Length >= 0)
                {
                    // The timer is created on the first change and reused; its Tick stops it
                    // before refiltering, so each burst of edits produces one SearchTextChanged
                    // call.
                    if(StrSearchTextTimer == null)
                    {
                        StrSearchTextTimer = new System.Windows.Threading.DispatcherTimer();
                        StrSearchTextTimer.Interval = new TimeSpan(0, 0, 2);
                        StrSearchTextTimer.Tick += new EventHandler((object s, EventArgs e) =>
                         {
                             StrSearchTextTimer.Stop();
                             SearchTextChanged();
                         });
                    }
                    // Stop followed by Start resets the countdown. Typing "abc" with gaps under
                    // two seconds filters only once, two seconds after the "c".
                    StrSearchTextTimer.Stop();
                    StrSearchTextTimer.Start();
                }
                
            }
        }
        /// <summary>
        /// Delay timer for StrSearchText; a DispatcherTimer ticks on the UI thread, so the filter
        /// refresh it triggers runs on that thread.
        /// </summary>
        public System.Windows.Threading.DispatcherTimer StrSearchTextTimer;
        private ListBoxItem _comboboxSelectedItem = null;

        /// <summary>
        /// A null value is stored but neither notified nor used for sorting. A non-null item has
        /// its Content text passed to SortDescriptionsChange, which maps that text to a property
        /// name. Any exception is swallowed.
        /// </summary>
        public ListBoxItem ComboboxSelectedItem
        {
            get { return _comboboxSelectedItem; }
            set 
            {
                try
                {
                    _comboboxSelectedItem = value;
                    if (_comboboxSelectedItem != null)
                    {
                        OnPropertyChanged("ComboboxSelectedItem");
                        SortDescriptionsChange(_comboboxSelectedItem.Content.ToString());
                    }
                }
                catch { }
            }
        }

        public ObservableCollection<LibraryContainer> ContentItems
        {
            get { return _contentItems; }
            set { _contentItems = value;
            OnPropertyChanged("ContentItems");
            }
        }

        public ObservableCollection<LibraryContainer> HitResultList
        {
            get { return _hitResultList; }
            set { _hitResultList = value; }
        }

        public string SelectAllButtonContent
        {
            get { return _selectAllButtonContent; }
            set
            { 
                _selectAllButtonContent = value;
                OnPropertyChanged("SelectAllButtonContent");
            }
        }

        /// <summary>
        /// Setting this subscribes to the main view model's PropertyChanged and copies IsOnline
        /// across whenever that property changes. The handler reads through this property, so it
        /// reads whichever instance is assigned when the event fires.
        /// </summary>
        public MainViewModel mainViewModel
        {
            get { return _mainViewModel; }
            set
            {
                _mainViewModel = value;
                if (_mainViewModel != null)
                {
                    _mainViewModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler((s, e) =>
                    {
                        if (e.PropertyName == "IsOnline")
                        {
                            IsOnline = mainViewModel.IsOnline;
                        }
                    });
                }
            }
        }

        public ObservableCollection<DMRItem> DmrItems
        {
            get { return _dmrItems; }
            set
            {
                _dmrItems = value;
                OnPropertyChanged("DmrItems");
            }
        }

        public ContentType CurrentContentType
        {
            get
            {
                return _currentContentType;
            }
            // Order matters: the content info is updated, the selection is cleared, the scroll
            // position is reset, bindings are told that the type-dependent texts changed, and only
            // then is the sort combo rebuilt for the new type. _contentInfo, dmrViewModel and
            // ContentsView must be non-null here.
            set
            {
                _currentContentType = value;
                _contentInfo.CurrentContentType = _currentContentType;
                // Passing the deselect label takes the clearing branch of
                // OnToggleSelectDeselectAll, which unselects all rows and empties HitResultList;
                // that method returns early without clearing when ShowNetworkWarining returns
                // false.
                this.OnToggleSelectDeselectAll(_deselectAll);
                // Scrolls ContentsView back to the top through the DMR view model's helper.
                dmrViewModel.SetScrollViewerPosition(0, ContentsView);
                OnPropertyChanged("CurrentContentType");
                OnPropertyChanged("ContentTypeText");
                OnPropertyChanged("SearchWatermarkText");
                // ListViewの列数がコンテンツタイプに応じて変動するならこのメソッドを実行
                ChangeSortItems();
                
            }
        }

        public ViewType CurrentViewType
        {
            get
            {
                return _currentViewType;
            }
            // Setting the view type also rebuilds the sort combo, because grid layouts offer more
            // sort keys than tile and list do.
            set
            {
                _currentViewType = value;
                // ListViewの列数がビュータイプに応じて変動するならこのメソッドを実行
                ChangeSortItems();
            }
        }

        /// <summary>
        /// Any value other than Photo or Music falls back to "Movie"; ListViewHeaderChanged
        /// compares this text to pick which grid's columns to adjust.
        /// </summary>
        public string ContentTypeText
        {
            get
            {
                switch (_currentContentType)
                {
                    default:
                    case ContentType.Movie:
                        return "Movie";
                    case ContentType.Photo:
                        return "Photo";
                    case ContentType.Music:
                        return "Music";
                }
            }
        }

        public CollectionViewSource ContentCollectionView
        {
            get
            {
                return _contentCollectionView;
            }
            set
            {
                _contentCollectionView = value;
                // Only the first assignment attaches ShowFilter through InitSortContdition; a
                // CollectionViewSource assigned here later gets no filter from this setter.
                if (!_initContentCollectionFilterEventFlag)
                {
                    _initContentCollectionFilterEventFlag = true;
                    InitSortContdition();
                }
                OnPropertyChanged("ContentCollectionView");
            }
        }

        /// <summary>
        /// Lowercase word for the search box watermark. Unlike ContentTypeText, an unknown type
        /// gives "error" instead of falling back to movie.
        /// </summary>
        public string SearchWatermarkText
        {
            get
            {
                switch (_currentContentType)
                {
                    default:
                        return "error";
                    case ContentType.Movie:
                        return "movie";
                    case ContentType.Photo:
                        return "photo";
                    case ContentType.Music:
                        return "music";
                }
            }
        }

        public bool IsOnline
        {
            get { return isOnline; }
            set
            {
                isOnline = value;
                OnPropertyChanged("IsOnline");
            }
        }

        /// <summary>
        /// Set once the filter has been attached, so later ContentCollectionView assignments do not
        /// add ShowFilter again.
        /// </summary>
        private bool _initContentCollectionFilterEventFlag;
        #endregion

        #region Logic
        public void ChangeSelectAllButtonName(string btnName)
        {
            this.SelectAllButtonContent = btnName;
        }

        /// <summary>
        /// Runs the filter at once instead of waiting for the delay timer.
        /// </summary>
        protected void OnSearchContents()
        {
            SearchTextChanged();
        }

        /// <summary>
        /// Clearing through the property restarts the timer, and the direct call refilters at once.
        /// The view shows every item again right away and is refiltered once more when the timer
        /// fires two seconds later.
        /// </summary>
        protected void OnSearchTextClear()
        {
            StrSearchText = "";
            SearchTextChanged();
        }

        /// <summary>
        /// The three view-change commands follow one pattern: stop if ShowNetworkWarining returns
        /// false, play the startup sound when sound is enabled, then pass the target layout to
        /// ChangeView.
        /// </summary>
        protected void OnViewChangeToTile()
        {
            logger.LogMessage("Alex", "ContentsViewModel=>", "OnViewChangeToTile");
            if (!mainViewModel.ShowNetworkWarining())
            {
                return;
            }
            if (OptionProperties.Instance.SoundStatus)
            {
                mainViewModel.PlaySound(Properties.Resources.Windows_Startup);
            }
            this.ChangeView(ViewType.Tile);
        }

        protected void OnViewChangeToList()
        {
            logger.LogMessage("Alex", "ContentsViewModel=>", "OnViewChangeToList");
            if (!mainViewModel.ShowNetworkWarining())
            {
                return;
            }
            if (OptionProperties.Instance.SoundStatus)
            {
                mainViewModel.PlaySound(Properties.Resources.Windows_Startup);
            }
            this.ChangeView(ViewType.List);
        }

        protected void OnViewChangeToGrid()
        {
            logger.LogMessage("Alex", "ContentsViewModel=>", "OnViewChangeToGrid");
            if (!mainViewModel.ShowNetworkWarining())
            {
                return;
            }
            if (OptionProperties.Instance.SoundStatus)
            {
                mainViewModel.PlaySound(Properties.Resources.Windows_Startup);
            }
            this.ChangeView(ViewType.Grid);
        }

        /// <summary>
        /// Uses the same guard and sound as the view commands, then asks the main view model to
        /// refresh renderers, passing true.
        /// </summary>
        protected void OnRefresh()
        {
            if (!mainViewModel.ShowNetworkWarining())
            {
                return;
            }
            if (OptionProperties.Instance.SoundStatus)
            {
                mainViewModel.PlaySound(Properties.Resources.Windows_Startup);
            }
            mainViewModel.RefreshRenderer(true);
        }

        /// <summary>
        /// btnName is the label the button showed when it was pressed. If it equals the select-all
        /// label, every row is selected and HitResultList receives every item in view order.
        /// Otherwise all rows are unselected and HitResultList is emptied. Either way the button
        /// then shows the opposite label, so pressing it twice returns to the starting state.
        /// </summary>
        protected void OnToggleSelectDeselectAll(string btnName)
        {
            if (!mainViewModel.ShowNetworkWarining())
            {
                return;
            }
            if (OptionProperties.Instance.SoundStatus)
            {
                mainViewModel.PlaySound(Properties.Resources.Windows_Startup);
            }
            // Assigned before the comparison so the comparison reads the label that was passed in;
            // one of the branches below then replaces it with the opposite label.
            SelectAllButtonContent = btnName;
            if (SelectAllButtonContent.Equals(_selectAll))
            {
                ContentsView.SelectAll();
                ContentViewWin.ContentInfomationVisibleControl();
                SelectAllButtonContent = _deselectAll;
                // Null means take every item in the view, not only the selected ones; see
                // AddHitResult.
                AddHitResult(null);
            }
            else
            {
                this.ContentsView.UnselectAll();
                ContentViewWin.ContentInfomationVisibleControl();
                SelectAllButtonContent = _selectAll;
                this.HitResultList.Clear();
            }
        }
        #endregion Logic

        public ContentsViewModel()
        {}

        /// <summary>
        /// Counts how many times InitSortContdition has attached the filter.
        /// </summary>
        int FilterCount = 0;

        #region ListView Header 顺序变动

        /// <summary>
        /// Handler for column changes on the three grid views. It first unsubscribes from all three
        /// column collections, because Move raises CollectionChanged, which would re-enter this
        /// method; it resubscribes at the end. Columns exactly 10 wide get special handling: at the
        /// first one found, the column at index 0 is moved to its position; at the second, the last
        /// column is moved there and the scan stops.
        /// </summary>
        public void ListViewHeaderChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ((MovieGridView as System.Windows.Controls.GridView).Columns as INotifyCollectionChanged).CollectionChanged -= ListViewHeaderChanged;
            ((PhotoGridView as System.Windows.Controls.GridView).Columns as INotifyCollectionChanged).CollectionChanged -= ListViewHeaderChanged;
            ((MusicGridView as System.Windows.Controls.GridView).Columns as INotifyCollectionChanged).CollectionChanged -= ListViewHeaderChanged;
            System.Windows.Controls.GridView gridView;
            // Chooses the grid for the current content type; any text other than Movie or Photo
            // selects the music grid.
            if (ContentTypeText.Equals("Movie"))
            {
                gridView = MovieGridView as System.Windows.Controls.GridView;
            }
            else if (ContentTypeText.Equals("Photo"))
            {
                gridView = PhotoGridView as System.Windows.Controls.GridView;
            }
            else
            {
                gridView = MusicGridView as System.Windows.Controls.GridView;
            }

            // Trace with columns [N1, A, B, C, N2], where N1 and N2 are 10 wide. Dropping A at the
            // front gives [A, N1, B, C, N2]; N1 is found at i = 1, and Move(0, 1) gives [N1, A, B,
            // C, N2]. Dropping C after N2 gives [N1, A, B, N2, C]; N1 at i = 0 moves index 0 onto
            // itself, then N2 at i = 3 triggers Move(4, 3), giving [N1, A, B, C, N2].
            Boolean isFirstNarrowColumn = true;
            for (int i = 0; i < gridView.Columns.Count; i++)
            {
                if (gridView.Columns[i].Width == 10)
                {
                    if (isFirstNarrowColumn)
                    {
                        gridView.Columns.Move(0, i);
                        isFirstNarrowColumn = false;
                    }
                    else
                    {
                        gridView.Columns.Move(gridView.Columns.Count - 1, i);
                        break;
                    }
                }
            }

            ((MovieGridView as System.Windows.Controls.GridView).Columns as INotifyCollectionChanged).CollectionChanged += ListViewHeaderChanged;
            ((PhotoGridView as System.Windows.Controls.GridView).Columns as INotifyCollectionChanged).CollectionChanged += ListViewHeaderChanged;
            ((MusicGridView as System.Windows.Controls.GridView).Columns as INotifyCollectionChanged).CollectionChanged += ListViewHeaderChanged;
        }

        /// <summary>
        /// The getter returns the inverse of the stored value: after IsServerRefresh = true,
        /// reading it gives false.
        /// </summary>
        public Boolean IsServerRefresh
        {
            get { return !isServerRefresh ;}
            set 
            {
                isServerRefresh = value;
                OnPropertyChanged("IsServerRefresh");
            }
        }

        /// <summary>
        /// Notifies RefreshText rather than its own name, because bindings use the derived
        /// Visibility: true gives Visible and false gives Collapsed.
        /// </summary>
        public Boolean RefreshTextState
        {
            get { return refreshTextState; }
            set 
            {
                refreshTextState = value;
                OnPropertyChanged("RefreshText");
            }
        }

        public Visibility RefreshText
        {
            get
            {
                if (refreshTextState)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
            
        }

        /// <summary>
        /// Set by callers before AddContent. The value "AddTo" is passed to the renderer's play
        /// control only when the queue is empty, and AddContent resets this to empty when it runs
        /// to the end.
        /// </summary>
        public string PlayModel { get; set; }

        #endregion

        /// <summary>
        /// Points GridView at the grid that matches the current content type; for any other type
        /// GridView keeps its previous value.
        /// </summary>
        private void ChangeGridView()
        {
            switch (_currentContentType)
            {
                case ContentType.Movie:
                    GridView = MovieGridView;
                    break;
                case ContentType.Photo:
                    GridView = PhotoGridView;
                    break;
                case ContentType.Music:
                    GridView = MusicGridView;
                    break;
            }
        }

        #region UIView

        #region ChangeView

        /// <summary>
        /// Tile and List are applied only when they are not already current, but Grid is always
        /// reapplied, because the grid to show depends on the content type, which may have changed
        /// while the grid was shown. Setting CurrentViewType rebuilds the sort combo. Only the grid
        /// layout uses GridViewItemStyle; tile and list clear the item style. The view type is
        /// saved on every call, including calls that changed nothing.
        /// </summary>
        public void ChangeView(ViewType type)
        {
            switch (type)
            {
                case ViewType.Tile:
                    if (CurrentViewType != ViewType.Tile)
                    {
                        ContentsView.View = TileView;
                        CurrentViewType = ViewType.Tile;

                        TileRadioButton.IsChecked = true;
                        ContentsView.ItemContainerStyle = null;
                    }
                    break;
                case ViewType.List:
                    if (CurrentViewType != ViewType.List)
                    {
                        ContentsView.View = ListView;
                        CurrentViewType = ViewType.List;


                        ListRadioButton.IsChecked = true;
                        ContentsView.ItemContainerStyle = null;
                    }
                    break; 
                case ViewType.Grid:
                    ChangeGridView();
                    ContentsView.View = GridView;
                    CurrentViewType = ViewType.Grid;

                    GridRadioButton.IsChecked = true;
                    ContentsView.ItemContainerStyle = GridViewItemStyle;
                    break;
            }
            _mainViewModel.SaveViewType();
        }

        #endregion ChangeView

        #region ChangeSortItems

        /// <summary>
        /// Rebuilds the sort combo for the current content type and layout, then tries to keep the
        /// previous choice by matching its text. Grid layouts list more keys: movie has 4 or 6
        /// entries, photo 3 or 5, music 6 or 8.
        /// </summary>
        void ChangeSortItems()
        {
            switch (CurrentContentType)
            {
                case ContentType.Movie:
                    // Captured before the items are replaced, so the old choice can be found again
                    // in the new list.
                    String beforeSortText = SortComboBox.Text;
                    if (CurrentViewType != ViewType.Grid)
                    {
                        ComboBoxItem item1 = new ComboBoxItem();
                        item1.Content = Properties.Resources.resource_str_Title;
                        ComboBoxItem item2 = new ComboBoxItem();
                        item2.Content = Properties.Resources.resource_str_Length;
                        ComboBoxItem item3 = new ComboBoxItem();
                        item3.Content = Properties.Resources.resource_str_Size;
                        ComboBoxItem item4 = new ComboBoxItem();
                        item4.Content = Properties.Resources.resource_str_Date;
                        SortComboBox.Items.Clear();
                        SortComboBox.Items.Add(item1);
                        SortComboBox.Items.Add(item2);
                        SortComboBox.Items.Add(item3);
                        SortComboBox.Items.Add(item4);
                    }
                    else
                    {
                        ComboBoxItem item1 = new ComboBoxItem();
                        item1.Content = Properties.Resources.resource_str_Title;
                        ComboBoxItem item2 = new ComboBoxItem();
                        item2.Content = Properties.Resources.resource_str_Length;
                        ComboBoxItem item3 = new ComboBoxItem();
                        item3.Content = Properties.Resources.resource_str_Size;
                        ComboBoxItem item4 = new ComboBoxItem();
                        item4.Content = Properties.Resources.resource_str_Date;
                        ComboBoxItem item5 = new ComboBoxItem();
                        item5.Content = Properties.Resources.resource_str_FrameSize;
                        ComboBoxItem item6 = new ComboBoxItem();
                        item6.Content = Properties.Resources.resource_str_Rating;
                        SortComboBox.Items.Clear();
                        SortComboBox.Items.Add(item1);
                        SortComboBox.Items.Add(item2);
                        SortComboBox.Items.Add(item3);
                        SortComboBox.Items.Add(item4);
                        SortComboBox.Items.Add(item5);
                        SortComboBox.Items.Add(item6);
                    }

                    foreach (ComboBoxItem cb in SortComboBox.Items)
                    {
                        if (cb.Content.ToString().Equals(beforeSortText))
                        {
                            SortComboBox.SelectedItem = cb;
                            break;
                        }
                    }
                    // When nothing matches and the previous text was not the Sort by placeholder,
                    // the first entry (title) is selected. Example: a grid movie view sorted by
                    // rating switched to list has no rating entry among its four, so title is
                    // selected; if the box showed the placeholder, it stays unselected.
                    if ((SortComboBox.SelectedIndex < 0) && (beforeSortText != Properties.Resources.resource_str_SortBy))
                    {
                        SortComboBox.SelectedIndex = 0;
                    }
                    break;

                case ContentType.Photo:
                    String beforeSortTextPhoto = SortComboBox.Text;
                    if (CurrentViewType != ViewType.Grid)
                    {
                        ComboBoxItem item1 = new ComboBoxItem();
                        item1.Content = Properties.Resources.resource_str_Title;
                        ComboBoxItem item4 = new ComboBoxItem();
                        item4.Content = Properties.Resources.resource_str_Size;
                        ComboBoxItem item5 = new ComboBoxItem();
                        item5.Content = Properties.Resources.resource_str_Date;
                        SortComboBox.Items.Clear();
                        SortComboBox.Items.Add(item1);
                        SortComboBox.Items.Add(item4);
                        SortComboBox.Items.Add(item5);
                    }
                    else
                    {
                        ComboBoxItem item1 = new ComboBoxItem();
                        item1.Content = Properties.Resources.resource_str_Title;
                        ComboBoxItem item2 = new ComboBoxItem();
                        item2.Content = Properties.Resources.resource_str_PhotoSize;
                        ComboBoxItem item3 = new ComboBoxItem();
                        item3.Content = Properties.Resources.resource_str_Size;
                        ComboBoxItem item4 = new ComboBoxItem();
                        item4.Content = Properties.Resources.resource_str_Date;
                        ComboBoxItem item5 = new ComboBoxItem();
                        item5.Content = Properties.Resources.resource_str_Rating;
                        SortComboBox.Items.Clear();
                        SortComboBox.Items.Add(item1);
                        SortComboBox.Items.Add(item2);
                        SortComboBox.Items.Add(item3);
                        SortComboBox.Items.Add(item4);
                        SortComboBox.Items.Add(item5);
                    }

                    foreach (ComboBoxItem cb in SortComboBox.Items)
                    {
                        if (cb.Content.ToString().Equals(beforeSortTextPhoto))
                        {
                            SortComboBox.SelectedItem = cb;
                            break;
                        }
                    }
                    if ((SortComboBox.SelectedIndex < 0) && (beforeSortTextPhoto != Properties.Resources.resource_str_SortBy))
                    {
                        SortComboBox.SelectedIndex = 0;
                    }
                    break;

                case ContentType.Music:
                    String beforeSortTextMusic = SortComboBox.Text;
                    if (CurrentViewType != ViewType.Grid)
                    {
                        ComboBoxItem item1 = new ComboBoxItem();
                        item1.Content = Properties.Resources.resource_str_Title;
                        ComboBoxItem item2 = new ComboBoxItem();
                        item2.Content = Properties.Resources.resource_str_Length;
                        ComboBoxItem item3 = new ComboBoxItem();
                        item3.Content = Properties.Resources.resource_str_Size;
                        ComboBoxItem item4 = new ComboBoxItem();
                        item4.Content = Properties.Resources.resource_str_Genre;
                        ComboBoxItem item5 = new ComboBoxItem();
                        item5.Content = Properties.Resources.resource_str_Album;
                        ComboBoxItem item6 = new ComboBoxItem();
                        item6.Content = Properties.Resources.resource_str_Artist;
                        SortComboBox.Items.Clear();
                        SortComboBox.Items.Add(item1);
                        SortComboBox.Items.Add(item2);
                        SortComboBox.Items.Add(item3);
                        SortComboBox.Items.Add(item4);
                        SortComboBox.Items.Add(item5);
                        SortComboBox.Items.Add(item6);
                    }
                    else
                    {
                        ComboBoxItem item1 = new ComboBoxItem();
                        item1.Content = Properties.Resources.resource_str_Title;
                        ComboBoxItem item2 = new ComboBoxItem();
                        item2.Content = Properties.Resources.resource_str_Length;
                        ComboBoxItem item3 = new ComboBoxItem();
                        item3.Content = Properties.Resources.resource_str_Artist;
                        ComboBoxItem item4 = new ComboBoxItem();
                        item4.Content = Properties.Resources.resource_str_Genre;
                        ComboBoxItem item5 = new ComboBoxItem();
                        item5.Content = Properties.Resources.resource_str_Album;
                        ComboBoxItem item6 = new ComboBoxItem();
                        item6.Content = Properties.Resources.resource_str_TrackNum;
                        ComboBoxItem item7 = new ComboBoxItem();
                        item7.Content = Properties.Resources.resource_str_Size;
                        ComboBoxItem item8 = new ComboBoxItem();
                        item8.Content = Properties.Resources.resource_str_Rating;
                        SortComboBox.Items.Clear();
                        SortComboBox.Items.Add(item1);
                        SortComboBox.Items.Add(item2);
                        SortComboBox.Items.Add(item3);
                        SortComboBox.Items.Add(item4);
                        SortComboBox.Items.Add(item5);
                        SortComboBox.Items.Add(item6);
                        SortComboBox.Items.Add(item7);
                        SortComboBox.Items.Add(item8);
                    }

                    foreach (ComboBoxItem item in SortComboBox.Items)
                    {
                        if (item.Content.ToString().Equals(beforeSortTextMusic))
                        {
                            SortComboBox.SelectedItem = item;
                            break;
                        }
                    }
                    if ((SortComboBox.SelectedIndex < 0) && (beforeSortTextMusic != Properties.Resources.resource_str_SortBy))
                    {
                        SortComboBox.SelectedIndex = 0;
                    }
                    break;
            }
        }

        /// <summary>
        /// Maps a localized sort label to the LibraryContainer property name that SortDescription
        /// sorts on. Photo size and frame size both map to FrameSize, and size maps to Lsize. Text
        /// that matches no label returns an empty string.
        /// </summary>
        string SortText(string msg)
        {
            if (Properties.Resources.resource_str_Length.Equals(msg))
            {
                return "Duration";
            }
            else if (Properties.Resources.resource_str_Title.Equals(msg))
            {
                return "Title";
            }
            else if (Properties.Resources.resource_str_Size.Equals(msg))
            {
                return "Lsize";
            }
            else if (Properties.Resources.resource_str_Genre.Equals(msg))
            {
                return "Genre";
            }
            else if (Properties.Resources.resource_str_Album.Equals(msg))
            {
                return "Album";
            }
            else if (Properties.Resources.resource_str_Artist.Equals(msg))
            {
                return "Artist";
            }
            else if (Properties.Resources.resource_str_Date.Equals(msg))
            {
                return "Date";
            }
            else if (Properties.Resources.resource_str_Grade.Equals(msg))
            {
                return "Rating";
            }
            else if (Properties.Resources.resource_str_Resolution.Equals(msg))
            {
                return "Resolution";
            }
            else if (Properties.Resources.resource_str_TrackNum.Equals(msg))
            {
                return "SortTrackNumber";
            }
            else if (Properties.Resources.resource_str_PhotoSize.Equals(msg))
            {
                return "FrameSize";
            }
            else if (Properties.Resources.resource_str_FrameSize.Equals(msg))
            {
                return "FrameSize";
            }
            return "";
        }

        #endregion ChangeSortItems

        #region SortFilters

        /// <summary>
        /// Attaches ShowFilter to the CollectionViewSource once; every later refilter goes through
        /// SearchTextChanged.
        /// </summary>
        void InitSortContdition()
        {
            //      リストフィルター
            this.ContentCollectionView.Filter += ShowFilter;
            FilterCount++;
        }

        /// <summary>
        /// Adding and then removing the same handler leaves the single ShowFilter subscription in
        /// place. Each change to the Filter event makes the CollectionViewSource apply its filter
        /// again, so this works as a refresh.
        /// </summary>
        public void SearchTextChanged()
        {
            ContentCollectionView.Filter += ShowFilter;
            ContentCollectionView.Filter -= ShowFilter;
        }

        /// <summary>
        /// An empty search accepts everything. Otherwise a title or album match accepts an item of
        /// any kind, the other fields checked depend on the item kind, and an item of no known kind
        /// is rejected. An element that is not a LibraryContainer leaves e.Accepted unchanged.
        /// </summary>
        private void ShowFilter(object sender, FilterEventArgs e)
        {
            if (_strSearchText.Equals(""))
            {
                e.Accepted = true;
                return;
            }
            LibraryContainer item = e.Item as LibraryContainer;
            if (item != null)
            {
                if (this.StringContains(item.Title))
                {
                    e.Accepted = true;
                }
                else if (this.StringContains(item.Album))
                {
                    e.Accepted = true;
                }
                else if (item.IsVideoItem)
                {
                    // Video items can also match on artist, genre, author, duration, size, date,
                    // bit rate and resolution.
                    if (this.StringContains(item.Artist))
                    {
                        e.Accepted = true;
                    }
                    else if (this.StringContains(item.Genre))
                    {
                        e.Accepted = true;
                    }
                    else if (this.StringContains(item.Author))
                    {
                        e.Accepted = true;
                    }
                    else if (this.StringContains(item.Duration))
                    {
                        e.Accepted = true;
                    }
                    else if (this.StringContains(item.Size))
                    {
                        e.Accepted = true;
                    }
                    else if (this.StringContains(item.Date))
                    {
                        e.Accepted = true;
                    }
                    else if (this.StringContains(item.BitRate))
                    {
                        e.Accepted = true;
                    }
                    else if (this.StringContains(item.Resolution))
                    {
                        e.Accepted = true;
                    }
                    else
                    {
                        e.Accepted = false;
                    }
                }
                else if (item.IsPhotoItem)
                {
                    // Photo items can also match only on date, color depth, resolution and size.
                    if (this.StringContains(item.Date))
                    {
                        e.Accepted = true;
                    }
                    else if (this.StringContains(item.ColorDepth))
                    {
                        e.Accepted = true;
                    }
                    else if (this.StringContains(item.Resolution))
                    {
                        e.Accepted = true;
                    }
                    else if (this.StringContains(item.Size))
                    {
                        e.Accepted = true;
                    }
                    else
                    {
                        e.Accepted = false;
                    }
                }
                else if (item.IsMusicItem)
                {
                    // Music items can also match on artist, genre, author, track number, duration,
                    // date and bit rate.
                    if (this.StringContains(item.Artist))
                    {
                        e.Accepted = true;
                    }
                    else if (this.StringContains(item.Genre))
                    {
                        e.Accepted = true;
                    }
                    else if (this.StringContains(item.Author))
                    {
                        e.Accepted = true;
                    }
                    else if (this.StringContains(item.TrackNumber))
                    {
                        e.Accepted = true;
                    }
                    else if (this.StringContains(item.Duration))
                    {
                        e.Accepted = true;
                    }
                    else if (this.StringContains(item.Date))
                    {
                        e.Accepted = true;
                    }
                    else if (this.StringContains(item.BitRate))
                    {
                        e.Accepted = true;
                    }
                    else
                    {
                        e.Accepted = false;
                    }
                }
                else
                {
                    e.Accepted = false;
                }
            }
        }

        /// <summary>
        /// Case-insensitive substring test of one field against the search text; null or empty
        /// fields never match. Example: a search for "BEA" against the title "The Beatles" compares
        /// "the beatles" with "bea" and matches.
        /// </summary>
        private bool StringContains(string str)
        {
            if (str != null)
            {
                if (!str.Equals(""))
                {
                    if (str.ToLower().Contains(_strSearchText.ToLower()))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion SortFilters

        #region GridViewHeader

        /// <summary>
        /// Current sort direction, shared by combo and header sorting and shown by the header
        /// arrows. It starts as Descending, so the first header click flips it to Ascending.
        /// </summary>
        ListSortDirection Direction = ListSortDirection.Descending;

        /// <summary>
        /// Called with a header's text, which may carry the arrow that SoryByText appends. The
        /// direction is flipped first, even if no combo entry matches. The header text, with arrows
        /// and spaces trimmed, is matched against each combo entry's ToString text, which includes
        /// its content. If the matching entry is already selected, the sort is reapplied directly
        /// with the new direction; otherwise that entry is selected in the combo.
        /// </summary>
        public void SortHeaderChange(String sortBy)
        {
            try
            {
                if (Direction == ListSortDirection.Descending)
                {
                    Direction = ListSortDirection.Ascending;
                }
                else { Direction = ListSortDirection.Descending; }

                lock (this.ContentCollectionView)//锁定一个对象。加锁期间不允许其它修改操作。 
                {
                    foreach (ComboBoxItem item in SortComboBox.Items)
                    {
                        // Trimming strips the arrow and spaces: "Title △" becomes "Title " after
                        // the first trim and "Title" after the last.
                        sortBy = sortBy.Trim('△');
                        sortBy = sortBy.Trim('▽');
                        sortBy = sortBy.Trim();
                        if (item.ToString().Contains(sortBy) || sortBy.Contains(item.ToString()))
                        {
                            if (SortComboBox.SelectedItem == item)
                            { SortDescriptionsChange(sortBy); }
                            else
                            {
                                SortComboBox.SelectedItem = item;
                            }
                            break;
                        }
                    }
                }
            }
            catch(System.Exception)
            { }
        }

        /// <summary>
        /// While this is true, SortDescriptionsChange does nothing.
        /// </summary>
        Boolean HeaderSortChecked = false;

        /// <summary>
        /// Replaces all sort descriptions with one on the property that SortText maps msg to, in
        /// the current Direction. FrameSize also gets FrameSize2 as a second key in the same
        /// direction to order ties. The header texts are then renotified so their arrows update.
        /// Nothing happens while ContentsView is unset, and exceptions are swallowed.
        /// </summary>
        public void SortDescriptionsChange(string msg)
        {
            try
            {
                if (ContentsView != null)
                {
                    if (HeaderSortChecked) { return; }
                    ContentCollectionView.SortDescriptions.Clear();


                    string sortProperty = SortText(msg);
                    ContentCollectionView.SortDescriptions.Add(new SortDescription(sortProperty, Direction));
                    if (sortProperty.Equals("FrameSize"))
                    {
                        ContentCollectionView.SortDescriptions.Add(new SortDescription("FrameSize2", Direction));
                    }
                    ChangeGridViewHeader();
                }
            }
            catch { }
        }

        #endregion GridViewHeader

        #region InitContent

        /// <summary>
        /// Replaces the play queue of the renderer at dmrindex with contents, numbered from 1, and
        /// starts with the first item. The call is ignored when the nickname at that index differs
        /// from dmrNicname. Playback is stopped first unless the renderer is already stopped. Any
        /// exception, including an index outside DmrItems, is swallowed and keeps whatever changes
        /// were made before it.
        /// </summary>
        public void InitContent(int dmrindex, ObservableCollection<LibraryContainer> contents, string dmrNicname)
        {
            try
            {
                DMRItem currentItem = DmrItems[dmrindex];
                if (dmrNicname != currentItem.Nickname)
                {
                    return;
                }
                if (currentItem.CurrentState != PlayState.Stopped)
                {
                    currentItem.PlayControlModel.StopAsync();
                }
                // Repeat is reset to Normal only when there is an old queue to clear; with an
                // empty queue, a repeat-all state survives and the new items are tagged "[ R ]"
                // below.
                if (currentItem.QueueList.Count > 0)
                {
                    currentItem.QueueList.Clear();
                    currentItem.PlayListFileStatus.Clear();
                    currentItem.RepeatState = RepeatPlayState.Normal;
                    currentItem.DmrModel.DmrMouseLeftButtonDown = false;
                }
                int id = 1;
                foreach (LibraryContainer item in contents)
                {
                    PlayListItem queueItem = new PlayListItem(item, id++);
                    if (currentItem.RepeatState == RepeatPlayState.All) queueItem.ItemStatus = "[ R ]";
                    currentItem.QueueList.Add(queueItem);
                }
                // With no contents nothing is started, but the select-all and repeat refresh calls
                // after this block still run.
                if (currentItem.QueueList.Count > 0)
                {
                    dmrViewModel.ChangeDmrViewState(currentItem);
                    currentItem.CurrentPlayItemIndex = 0;
                    currentItem.PlayControlModel.PlayControlButtonEnabled(currentItem.QueueList.Count, 0);
                    currentItem.PlayControlModel.PlayPhoto();
                    dmrViewModel.SetScrollViewerPosition(dmrindex, dmrViewModel.DmrListBox);
                    currentItem.PlayControlModel.RepeatVisible = System.Windows.Visibility.Visible;
                    currentItem.DmrModel.RepeatBottomEnabled = true;
                }
                currentItem.PlayListItemSelectAllCh();
                currentItem.PlayControlModel.RepeatVisibleState();
            }
            catch
            {
            }
        }


        /// <summary>
        /// Appends contents to the renderer's queue. If the queue's first item is of a different
        /// kind (video, photo or music) than the first new item, playback is stopped and the queue
        /// cleared, so a queue holds one kind. If contents is empty while the queue is not,
        /// contents[0] throws and the outer catch ends the call with nothing added.
        /// </summary>
        public void AddContent(int dmrindex, ObservableCollection<LibraryContainer> contents, string dmrNicname)
        {
            try
            {
                DMRItem currentItem = DmrItems[dmrindex];
                if (dmrNicname != currentItem.Nickname)
                {
                    return;
                }
                if (currentItem.QueueList.Count > 0) 
                {
                    if ((currentItem.QueueList[0].LibraryContainer.IsVideoItem && !contents[0].IsVideoItem )||
                        (currentItem.QueueList[0].LibraryContainer.IsPhotoItem && !contents[0].IsPhotoItem ) ||
                        (currentItem.QueueList[0].LibraryContainer.IsMusicItem && !contents[0].IsMusicItem )
                        )
                    {
                        currentItem.PlayControlModel.StopAction(); 
                        if (currentItem.QueueList.Count > 0)
                        {
                            currentItem.QueueList.Clear();
                            currentItem.RepeatState = RepeatPlayState.Normal;
                            currentItem.DmrModel.DmrMouseLeftButtonDown = false;
                        }
                    }
                }
                // "AddTo" is passed to the play control only when the queue is empty at this
                // point, either from the start or after the clear above.
                if (PlayModel == "AddTo" && currentItem.QueueList.Count == 0)
                {
                    currentItem.PlayControlModel.PlayModel = "AddTo";
                }
                // Numbering continues after the existing entries: with 3 items queued, the new
                // items get 4, 5 and so on.
                int id = currentItem.QueueList.Count + 1;
                foreach (LibraryContainer item in contents)
                {
                    if (item.IsPhotoItem)
                    {
                        // Photo items get a display duration equal to the slideshow interval; for
                        // example, 5 seconds formats as 0:00:05.000.
                        item.Duration = TimeSpan.FromSeconds(currentItem.PlayControlModel.PlayPhotoTimerSeconds).ToString(@"h\:mm\:ss\.fff");
                    }
                    PlayListItem queueItem = new PlayListItem(item, id++);
                    if (currentItem.RepeatState == RepeatPlayState.All) queueItem.ItemStatus = "[ R ]";
                    currentItem.QueueList.Add(queueItem);
                    currentItem.PlayControlModel.PlayControlButtonEnabled(currentItem.QueueList.Count, currentItem.CurrentPlayItemIndex);
                    try
                    {
                        // Count is at most 1 only when the queue was empty before this item. So
                        // only the first item added to an empty queue starts playback, selects
                        // index 0 and activates the renderer's view; later items only update the
                        // button state above.
                        if (currentItem.QueueList.Count <= 1)
                        {
                            currentItem.PlayControlModel.PlayControlButtonEnabled(1, 0);
                            currentItem.CurrentPlayItemIndex = 0;
                            currentItem.PlayControlModel.PlayControlButtonEnabled(currentItem.QueueList.Count, currentItem.CurrentPlayItemIndex);
                            currentItem.PlayControlModel.PlayAsync();
                            if (currentItem.DmrViewState != DmrViewState.Active)
                            {
                                dmrViewModel.ChangeDmrViewState(currentItem);
                            }
                            dmrViewModel.SetScrollViewerPosition(dmrindex, dmrViewModel.DmrListBox);
                        }
                    }
                    catch {}
                }
                dmrViewModel.PlayToName = currentItem.Nickname;
                currentItem.PlayToName = dmrViewModel.PlayToName;
                // Resets PlayModel so "AddTo" applies to one call only.
                this.PlayModel = string.Empty;
                currentItem.PlayListItemSelectAllCh();
                currentItem.PlayControlModel.RepeatVisible = System.Windows.Visibility.Visible;
                currentItem.DmrModel.RepeatBottomEnabled = true;
                currentItem.PlayControlModel.RepeatVisibleState();
                // Processes pending window messages so the UI updates before the method returns.
                System.Windows.Forms.Application.DoEvents();
            }
            catch { }
        }
        #endregion

        #region HitResult

        /// <summary>
        /// Rebuilds HitResultList by moving the view's current position from the first item to the
        /// last, so results follow the view's sort and filter rather than selection order. With a
        /// list, only items contained in it are kept; with null, every item in the view is taken.
        /// The walk leaves the view's current position past the end. On an empty view the current
        /// item is null, which is neither contained nor added.
        /// </summary>
        public void AddHitResult(ObservableCollection<LibraryContainer> selectedContents)
        {
            HitResultList.Clear();
            if (selectedContents != null)
            {
                this.ContentCollectionView.View.MoveCurrentToFirst();
                do
                {
                    LibraryContainer current = this.ContentCollectionView.View.CurrentItem as LibraryContainer;
                    if (selectedContents.Contains(current))
                    {
                        this.HitResultList.Add(current);
                    }
                }
                while (this.ContentCollectionView.View.MoveCurrentToNext());
            }
            else
            {
                this.ContentCollectionView.View.MoveCurrentToFirst();
                do
                {
                    LibraryContainer current = this.ContentCollectionView.View.CurrentItem as LibraryContainer;
                    if (current != null)
                    {
                        this.HitResultList.Add(current);
                    }
                }
                while (this.ContentCollectionView.View.MoveCurrentToNext());
            }
        }

        /// <summary>
        /// Copies the ListView's selected rows into a new collection and passes it on, so
        /// HitResultList shows the selection in view order.
        /// </summary>
        public void AddToHitTestResultList()
        {
            ObservableCollection<LibraryContainer> selectedContents = new ObservableCollection<LibraryContainer>();
            foreach (LibraryContainer item in this.ContentsView.SelectedItems)
            {
                selectedContents.Add(item);
            }
            AddHitResult(selectedContents);
        }

        #endregion HitResult

        #region Drag&Drop

        /// <summary>
        /// Both drag hooks only forward to the main view model's drag shadow methods.
        /// </summary>
        public void ItemDragStart()
        {
            mainViewModel.DragShadowEnable();
        }

        public void ItemDragEnd()
        {
            mainViewModel.DragShadowDisable();
        }

        #endregion Drag&Drop

        #region GridViewHeader

        /// <summary>
        /// Column header texts: each is the localized label plus an arrow when that label is the
        /// current sort key. ChangeGridViewHeader renotifies them after each sort.
        /// </summary>
        public string HeaderTitle
        {
            get { return Properties.Resources.resource_str_Title + SoryByText(Properties.Resources.resource_str_Title); }
        }
        public string HeaderLength
        {
            get { return Properties.Resources.resource_str_Length + SoryByText(Properties.Resources.resource_str_Length); }
        }
        public string HeaderSize
        { 
            get { return Properties.Resources.resource_str_Size + SoryByText(Properties.Resources.resource_str_Size); }
        }
        public string HeaderDate
        {
            get { return Properties.Resources.resource_str_Date + SoryByText(Properties.Resources.resource_str_Date); }
        }
        public string HeaderFrameSize
        {
            get { return Properties.Resources.resource_str_FrameSize + SoryByText(Properties.Resources.resource_str_FrameSize); }
        }
        public string HeaderRating
        {
            get { return Properties.Resources.resource_str_Rating + SoryByText(Properties.Resources.resource_str_Rating); }
        }
        public string HeaderPhotoSize
        {
            get { return Properties.Resources.resource_str_PhotoSize + SoryByText(Properties.Resources.resource_str_PhotoSize); }
        }
        public string HeaderTrack
        {
            get { return Properties.Resources.resource_str_TrackNum + SoryByText(Properties.Resources.resource_str_TrackNum); }
        }
        public string HeaderAlbum
        {
            get { return Properties.Resources.resource_str_Album + SoryByText(Properties.Resources.resource_str_Album); }
        }
        public string HeaderGenre
        {
            get { return Properties.Resources.resource_str_Genre + SoryByText(Properties.Resources.resource_str_Genre); }
        }
        public string HeaderArtist
        {
            get { return Properties.Resources.resource_str_Artist + SoryByText(Properties.Resources.resource_str_Artist); }
        }

        /// <summary>
        /// Raises change notifications for all eleven header properties, since any of them may gain
        /// or lose the arrow.
        /// </summary>
        private void ChangeGridViewHeader()
        {
            OnPropertyChanged("HeaderTitle");
            OnPropertyChanged("HeaderLength");
            OnPropertyChanged("HeaderSize");
            OnPropertyChanged("HeaderDate");
            OnPropertyChanged("HeaderFrameSize");
            OnPropertyChanged("HeaderRating");
            OnPropertyChanged("HeaderPhotoSize");
            OnPropertyChanged("HeaderTrack");
            OnPropertyChanged("HeaderAlbum");
            OnPropertyChanged("HeaderGenre");
            OnPropertyChanged("HeaderArtist");
        }

        /// <summary>
        /// Returns " △" for Ascending or " ▽" for Descending when the selected combo item's text
        /// contains msg, and otherwise an empty string. Example: with the title entry selected and
        /// Direction Ascending, HeaderTitle is the title label followed by " △", and the other
        /// headers have no arrow unless their label is also contained in the selected text.
        /// </summary>
        private string SoryByText(string msg)
        {
            if (ComboboxSelectedItem == null) { return ""; }
            if (ComboboxSelectedItem.ToString().Contains(msg))
            {
                if (Direction == ListSortDirection.Ascending) 
                {
                    return " △";
                }
                else
                {
                    return " ▽";
                }
            }
            return "";
        }
        #endregion

        #endregion ChangeView
    }
}
