/*
 * Handles the mouse and keyboard interaction for a list of library items. A press on a row drags
 * that row or the current selection, and a press on empty space starts a rubber-band rectangle
 * drawn by an adorner. A right click attaches a context menu that sends the selection to renderer
 * devices, and a double click launches an external player. Every pointer lookup goes through
 * GetTypeOfControlFromListBox, which climbs the visual tree to tell rows, header checkboxes,
 * headers and scroll bars apart. The drag, rectangle and context-menu paths all fill and clear the
 * view model's HitResultList, so the order of Clear and Add calls in each handler decides what the
 * next handler sees.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Media;
using System.Windows.Media;
using System.Collections.ObjectModel;
using System.Diagnostics;

using Evravel.ViewUtils;
using Evravel.Properties;
using Evravel.Models;

using DMCStack.Common;
using DMCStack.Formats;

using Evravel.Subtitle;

namespace Evravel.Views
{
    /// <summary>
    /// Contents View user control
    /// </summary>
    public partial class ContentsView : UserControl
    {
        /// <summary>
        /// Draws and tracks the drag rectangle over lvContentsArea; the move and button-up handlers
        /// read its IsMouseLeftButtonDown flag and its positions between AdornerStart and
        /// AdornerEnd.
        /// </summary>
        private AdornerControl adornerControl;

        /// <summary>
        /// Shared logging instance used by the right-click and double-click paths.
        /// </summary>
        private LoggingMessageControl logger = Evravel.ViewUtils.LoggingMessageControl.Instance;

        /// <summary>
        /// Rebuilt on every right click by ContentContextMenu, so the device entries match DmrItems
        /// at that moment.
        /// </summary>
        ContextMenu contentContextMenu;

        /// <summary>
        /// Row container found under the pointer by ItemUnderPointHitTestFilter on a right click;
        /// the Properties menu later reads its Content, and a device action resets it to null.
        /// </summary>
        private ListViewItem hitResult;

        /// <summary>
        /// Uses an as cast, so this is null when LayoutRoot's DataContext is not a
        /// ContentsViewModel; the handlers below dereference it without a check.
        /// </summary>
        public ContentsViewModel ContentsViewModel
        {
            get
            {
                return (LayoutRoot.DataContext) as ContentsViewModel;
            }
        }

        /// <summary>
        /// Select-all checkbox, captured the first time a press lands on a checkbox so
        /// SelectionChanged can uncheck it later.
        /// </summary>
        private CheckBox gridheaderCheckBox;

        public ContentsView()
        {
            InitializeComponent();
            // The adorner is bound to lvContentsArea, so every position passed to it is measured
            // relative to that list.
            this.adornerControl = new AdornerControl(this.lvContentsArea);
            
        }

        /// <summary>
        /// The PreviewMouseLeftButtonDown event handler of ContentsView
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ContentsView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // While offline a press does nothing: no selection, no drag and no rectangle.
            if( !this.ContentsViewModel.mainViewModel.IsOnline )
                return;

            ListView theListView = (ListView)sender;
            Point mousedownPoint = Mouse.GetPosition(lvContentsArea);
            LibraryContainer theListViewItem = null;

            // Returns the list itself for scroll bar and plain header presses, a CheckBox for
            // header checkbox presses, the row's data for a row, or null for empty space.
            Object selectedItem = GetTypeOfControlFromListBox(lvContentsArea, mousedownPoint);

            ListBox selectControlParent = selectedItem as ListBox;
            CheckBox selectCheckBox = selectedItem as CheckBox;

            // A header checkbox press selects or deselects all the visible rows and returns
            // without starting a drag.
            if (selectCheckBox != null)
            {
                if (gridheaderCheckBox == null)
                {
                    gridheaderCheckBox = selectCheckBox;
                }

                GridViewCheckBoxProcess(selectCheckBox, lvContentsArea);
                return;
            }
            else
            {
                // A ListBox value means a scroll bar or header was pressed, so the control's own
                // handling is left to run.
                if (selectControlParent != null)
                    return;

                // Direct cast: any remaining non-null value must be a LibraryContainer, otherwise
                // this throws InvalidCastException.
                theListViewItem = (LibraryContainer)selectedItem;
            }

            // A press on empty space clears the selection and the collected results, marks the
            // event handled so the list starts no selection of its own, and begins a rectangle at
            // the pointer.
            if (theListViewItem == null)
            {
                if (lvContentsArea.SelectedItems.Count > 0)
                    lvContentsArea.SelectedItems.Clear();

                if (this.ContentsViewModel.HitResultList.Count > 0)
                    this.ContentsViewModel.HitResultList.Clear();


                e.Handled = true;

                adornerControl.AdornerStart(Mouse.GetPosition(lvContentsArea));

                return;
            }

            this.lvContentsArea.ScrollIntoView(theListViewItem);


            // While Ctrl or Shift is held, the list's own multi-select runs; clearing
            // HitResultList makes the next drag collect again from SelectedItems.
            KeyboardControl kCheck = new KeyboardControl();
            if (kCheck.IsControlKeyPressed == true || kCheck.IsShiftKeyPressed == true)
            {
                this.ContentsViewModel.HitResultList.Clear();

                return;
            }

            this.SetContentInformation(theListViewItem);

            // A press on an already selected row drags the whole selection; a press on an
            // unselected row drags only that row.
            if (lvContentsArea.SelectedItems.Contains(theListViewItem) == true)
            {
                // Collects again from the selection when the results are empty or their count
                // differs from SelectedItems, e.g. 3 selected rows but 1 stored result calls
                // AddToHitTestResultList.
                if (this.ContentsViewModel.HitResultList.Count <= 0 || lvContentsArea.SelectedItems.Count != this.ContentsViewModel.HitResultList.Count)
                {
                    this.ContentsViewModel.AddToHitTestResultList();
                }

                this.ContentsViewModel.ItemDragStart();

                // DoDragDrop blocks until the drop finishes or is cancelled, so ItemDragEnd and
                // the clears below run only after the drag is over.
                DragDrop.DoDragDrop(theListView, this.ContentsViewModel.HitResultList, DragDropEffects.Move);

                this.ContentsViewModel.ItemDragEnd();
                this.ContentsViewModel.HitResultList.Clear();
                
                lvContentsArea.SelectedItems.Clear();
            }
            else
            {
                this.ContentsViewModel.HitResultList.Clear();
                this.AddhitResult(theListViewItem);

                // Setting SelectedIndex replaces any multi-selection with this single row before
                // the drag starts.
                int selectedIndex = theListView.Items.IndexOf(theListViewItem);

                theListView.SelectedIndex = selectedIndex;

                this.ContentsViewModel.ItemDragStart();

                DragDrop.DoDragDrop(theListView, this.ContentsViewModel.HitResultList, DragDropEffects.Move);

                this.ContentsViewModel.ItemDragEnd();
            }
        }

        /// <summary>
        /// Drag rectangle mouse move handling code
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ContentsView_MouseMove(object sender, MouseEventArgs e)
        {
            // Acts only between AdornerStart in the press handler and a later AdornerEnd.
            if (adornerControl.IsMouseLeftButtonDown == false)
                return;

            // Change the adorner rectangle 
            adornerControl.AdornerChange(Mouse.GetPosition(lvContentsArea));

            Point mouseMoveEndPoint = Mouse.GetPosition(lvContentsArea);

            // The rectangle ends when the pointer leaves the list. The right limit is ActualWidth
            // minus 17, so on a 500-wide list it ends once X passes 483.
            if (mouseMoveEndPoint.X < 0 || mouseMoveEndPoint.Y < 0 || mouseMoveEndPoint.X > (lvContentsArea.ActualWidth-17) || mouseMoveEndPoint.Y > lvContentsArea.ActualHeight)
                adornerControl.AdornerEnd();

        }

        private void ContentsView_MouseLeave(object sender, MouseEventArgs e)
        {
            // Ends any rectangle in progress when the pointer leaves; Handled stays false so the
            // event keeps routing.
            if (adornerControl.IsAdornerLayerExist)
            {
                adornerControl.AdornerEnd();
                e.Handled = false;
            }
        }

        /// <summary>
        /// Drag rectangle mouse up handling code
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ContentsView_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (adornerControl.IsMouseLeftButtonDown == false)
                return;

            // Create the rectangle geometry 
            RectangleGeometry hitTestArea = new RectangleGeometry(new Rect(adornerControl.StartPosition, adornerControl.CurrentPosition));

            if (hitTestArea.Rect.Width == 0 && hitTestArea.Rect.Height == 0)
            {
                this.ContentsViewModel.HitResultList.Clear();

            }

            // The results are cleared on every path here, before the hit test refills them from
            // the rows inside the rectangle.
            this.ContentsViewModel.HitResultList.Clear();
            // Start performing the hit test 
            VisualTreeHelper.HitTest(lvContentsArea, new HitTestFilterCallback(ListViewHitTestFilter),
                new HitTestResultCallback(ListViewHitTestResult), new GeometryHitTestParameters(hitTestArea));

            adornerControl.AdornerEnd();

            // The footer info stays visible only when exactly one row ends up selected.
            this.ContentInfomationVisibleControl();


            e.Handled = false;
        }

        /// <summary>
        /// The PreviewMouseRightButtonDown event handler of ContentsView
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ContentsView_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Reset so that a miss can be detected, because ItemUnderPointHitTestFilter sets this
            // only when it reaches a ListViewItem.
            hitResult = null;

            Point mouseUpPoint = Mouse.GetPosition(lvContentsArea);

            VisualTreeHelper.HitTest(lvContentsArea, new HitTestFilterCallback(ItemUnderPointHitTestFilter),
                 new HitTestResultCallback(ListViewHitTestResult), new PointHitTestParameters(mouseUpPoint));

            ListView theListView = (ListView)sender;

            // A right click on empty space clears the selection and attaches no menu.
            if (hitResult == null)
            {
                theListView.UnselectAll();

                return;
            }

            Boolean bFound = false;
            // Matches by Id, not by reference, to decide whether the clicked row belongs to the
            // current selection.
            foreach (LibraryContainer libContainer in theListView.SelectedItems)
            {
                if (libContainer.Id.Equals(((LibraryContainer)hitResult.Content).Id))
                {
                    bFound = true;
                    break;
                }
            }

            logger.LogMessage("Robin", "Action :ContentsView_PreviewMouseRightButtonDown....(HitResultList data exist?) ", this.ContentsViewModel.HitResultList.Count.ToString());

            // Four cases. Empty results with the row outside the selection store only that row;
            // empty results with the row inside store the whole selection; existing results with
            // the row outside are replaced by it; existing results with the row inside stay as
            // they are.
            if (this.ContentsViewModel.HitResultList.Count <= 0)
            {
                if (bFound == false)
                {
                    this.ContentsViewModel.HitResultList.Add((LibraryContainer)hitResult.Content);

                    logger.LogMessage("Robin", "Action :ContentsView_PreviewMouseRightButtonDown.... ", this.ContentsViewModel.HitResultList[0].Title);
                }
                else
                {
                    this.ContentsViewModel.AddToHitTestResultList();
                }
            }
            else
            {
                if (bFound == false)
                {
                    this.ContentsViewModel.HitResultList.Clear();
                    this.ContentsViewModel.HitResultList.Add((LibraryContainer)hitResult.Content);
                }
            }


            if (this.ContentsViewModel.HitResultList.Count > 0)
            {
                // When ShowNetworkWarining returns false the handler stops here and attaches no
                // menu.
                if (this.ContentsViewModel.mainViewModel.ShowNetworkWarining() == false)
                    return;

                // The menu is set on the clicked row's container during the preview press, ahead
                // of the rest of the right-click sequence that opens the menu.
                hitResult.ContextMenu = ContentContextMenu();
            }
        }

        /// <summary>
        /// Create the CotentContextMenu
        /// </summary>        
        public ContextMenu ContentContextMenu()
        {
            // A new menu is made on every call, so the Clear has nothing to remove.
            contentContextMenu = new ContextMenu();
            contentContextMenu.Items.Clear();

            MenuItem menu_PlayTo = new MenuItem();
            menu_PlayTo.Header = Properties.Resources.resource_str_PlayTo;
            // The click handler reads this Tag on a submenu's parent to choose between playing and
            // adding.
            menu_PlayTo.Tag = "PlayTo";

            // One submenu per device, in DmrItems order; the click handler uses a submenu's index
            // as the device index. With no devices this parent item has no children.
            foreach (DMRItem device in this.ContentsViewModel.DmrItems)
            {
                MenuItem subMenu_PlayTo = new MenuItem();
                subMenu_PlayTo.Header = device.Nickname;
                menu_PlayTo.Items.Add(subMenu_PlayTo);
                subMenu_PlayTo.Click += new RoutedEventHandler(Content_MenuItem_Click);
            }
            contentContextMenu.Items.Add(menu_PlayTo);

            MenuItem menu_AddTo = new MenuItem();
            menu_AddTo.Header = Properties.Resources.resource_str_AddTo;
            // Same device list as above; only this Tag sends a click down the add path.
            menu_AddTo.Tag = "AddTo";
            foreach (DMRItem device in this.ContentsViewModel.DmrItems)
            {
                MenuItem subMenu_AddTo = new MenuItem();
                subMenu_AddTo.Header = device.Nickname;
                menu_AddTo.Items.Add(subMenu_AddTo);
                subMenu_AddTo.Click += new RoutedEventHandler(Content_MenuItem_Click);
            }
            contentContextMenu.Items.Add(menu_AddTo);

            // Separator
            contentContextMenu.Items.Add(new Separator());

            // MenuItem Properties
            MenuItem menu_properties = new MenuItem();
            // This item has no Tag; the click handler recognises it by comparing its Header with
            // the same resource string.
            menu_properties.Header = Properties.Resources.resource_str_Properties;            
            contentContextMenu.Items.Add(menu_properties);
            menu_properties.Click += new RoutedEventHandler(Content_MenuItem_Click);

            return contentContextMenu;
        }

        /// <summary>
        /// Content ContextMenu click event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Content_MenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // OriginalSource is the menu item that was clicked; its Header and Parent drive
                // the choice below.
                MenuItem selectedMenu = e.OriginalSource as MenuItem;

                // Add all the selected contents into the contents collection.
                ObservableCollection<LibraryContainer> contents = new ObservableCollection<LibraryContainer>();

                // Device actions use the list's current selection, copied into a new collection,
                // not HitResultList.
                foreach (LibraryContainer content in lvContentsArea.SelectedItems)
                {
                    contents.Add(content);
                }

                // Properties 
                if (Properties.Resources.resource_str_Properties.Equals(selectedMenu.Header) == true)
                {
                    MainView mw = null;
                    // Properties opens for the right-clicked row only, even when several rows are
                    // selected.
                    contentsPropertiesWindow cpw = new contentsPropertiesWindow((LibraryContainer)hitResult.Content);

                    // The dialog is owned by the first open MainView found; with none it opens
                    // without an owner.
                    foreach (Window window in Application.Current.Windows)
                    {
                        if (window is MainView)
                        {
                            mw = window as MainView;
                            cpw.Owner = mw;
                            break;
                        }
                    }

                    cpw.ShowDialog();
                    return;
                }
                
                
                // Device submenus are direct children of the PlayTo or AddTo item, so their index
                // there matches the DmrItems position, e.g. the second device gives index 1.
                MenuItem parentMenu = (MenuItem)selectedMenu.Parent;
                int deviceIndex = parentMenu.Items.IndexOf(selectedMenu);

                // Play To
                if (parentMenu.Tag.Equals("PlayTo") == true)
                {
                    this.ContentsViewModel.InitContent(deviceIndex, contents, selectedMenu.Header.ToString());
                }
                // Add To
                else if (parentMenu.Tag.Equals("AddTo") == true)
                {
                    // PlayModel is set to "AddTo" only on this path; the PlayTo path leaves it
                    // unchanged.
                    this.ContentsViewModel.PlayModel = "AddTo";
                    this.ContentsViewModel.AddContent(deviceIndex, contents, selectedMenu.Header.ToString());
                }
                // After a device action the results, the hit row and the selection are all reset.
                this.ContentsViewModel.HitResultList.Clear();
                hitResult = null;

                lvContentsArea.UnselectAll();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Hit test filter that collects and selects the list view items inside the drag rectangle
        /// </summary>
        /// <param name="o">visual being tested</param>
        /// <returns></returns>
        public HitTestFilterBehavior ListViewHitTestFilter(DependencyObject o)
        {
            // Each ListViewItem reached is recorded and selected. Other visuals are not reported,
            // but their children are still tested, so rows anywhere below them are found. The
            // first row is appended and later rows are inserted at index 0, so visiting A, B, C
            // gives [C, B, A].
            ListViewItem hitObj = o as ListViewItem;

            if (hitObj != null)
            {
               
                if (this.ContentsViewModel.HitResultList.Count <= 0)
                {
                    this.ContentsViewModel.HitResultList.Add((LibraryContainer)hitObj.Content);

                }
                else
                {
                   this.ContentsViewModel.HitResultList.Insert(0, (LibraryContainer)hitObj.Content);
                }
                
                hitObj.IsSelected = true;
                return HitTestFilterBehavior.Continue;
            }

            // Skip this visual and its descendants
            return HitTestFilterBehavior.ContinueSkipSelf;

        }

        /// <summary>
        /// Result callback shared by every hit test in this view. Point results are not
        /// GeometryHitTestResult and always continue; geometry results stop the walk on any detail
        /// other than the three listed, such as Empty.
        /// </summary>
        public HitTestResultBehavior ListViewHitTestResult(HitTestResult result)
        {
            GeometryHitTestResult geometryResult = result as GeometryHitTestResult;
            if (geometryResult == null)
                return HitTestResultBehavior.Continue;

            // Find out the relative location of the two geometries
            IntersectionDetail detail = geometryResult.IntersectionDetail;

            // Determine if the return value should be changed
            switch (detail)
            {
                case IntersectionDetail.FullyInside:
                case IntersectionDetail.FullyContains:
                case IntersectionDetail.Intersects:
                    // Continue the hit testing
                    return HitTestResultBehavior.Continue;

                default:
                    // Stop the hit testing
                    return HitTestResultBehavior.Stop;

            }
        }

        /// <summary>
        /// Stores the first ListViewItem the filter is given in hitResult and stops the whole hit
        /// test there.
        /// </summary>
        public HitTestFilterBehavior ItemUnderPointHitTestFilter(DependencyObject o)
        {
            ListViewItem hitObj = o as ListViewItem;

            if (hitObj != null)
            {
                hitResult = hitObj;

                return HitTestFilterBehavior.Stop;
            }

            // Skip this visual and its descendants
            return HitTestFilterBehavior.ContinueSkipSelf;

        }

        /// <summary>
        /// Used by GridViewCheckBoxProcess to select each row inside the list's bounds; other
        /// visuals are skipped, but their children are still tested.
        /// </summary>
        public HitTestFilterBehavior SelectItemHitTestFilter(DependencyObject o)
        {
            ListViewItem hitObj = o as ListViewItem;

            if (hitObj != null)
            {

                hitObj.IsSelected = true;

                return HitTestFilterBehavior.Continue;
            }

            // Skip this visual and its descendants
            return HitTestFilterBehavior.ContinueSkipSelf;

        }

        /// <summary>
        /// Counterpart of SelectItemHitTestFilter that deselects each row reached; rows already
        /// deselected are left alone.
        /// </summary>
        public HitTestFilterBehavior DeselectItemHitTestFilter(DependencyObject o)
        {
            ListViewItem hitObj = o as ListViewItem;

            if (hitObj != null)
            {

                if (hitObj.IsSelected == true)
                {
                    hitObj.IsSelected = false;
                }

                return HitTestFilterBehavior.Continue;
            }

            // Skip this visual and its descendants
            return HitTestFilterBehavior.ContinueSkipSelf;

        }
        
        /// <summary>
        /// A null item is ignored, so the results never hold null.
        /// </summary>
        private void AddhitResult(LibraryContainer content)
        {
            if (content != null)
            {
                this.ContentsViewModel.HitResultList.Add(content);
            }
        }
        
        /// <summary>
        /// Check ListBox Item and Return the Item
        /// </summary>
        /// <param name="source"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        static object GetTypeOfControlFromListBox(ListBox source, Point point)
        {

            // InputHitTest returns the deepest element under the point; the loop below climbs from
            // it.
            UIElement element = source.InputHitTest(point) as UIElement;
            if (element != null)
            {
                // ItemFromContainer returns UnsetValue for anything that is not an item container,
                // so the loop climbs one parent at a time until it reaches a row container or one
                // of the stop cases below.
                Object data = DependencyProperty.UnsetValue;
                CheckBox selectedCheckbox = null;
                while (data == DependencyProperty.UnsetValue)
                {
                    data = source.ItemContainerGenerator.ItemFromContainer(element);

                    if (data == DependencyProperty.UnsetValue)
                    {
                        element = VisualTreeHelper.GetParent(element) as UIElement;
                        ScrollBar isScrollBar = element as ScrollBar;
                        GridViewColumnHeader isGridViewHeader = element as GridViewColumnHeader;

                        // Keeps the first checkbox passed on the way up, so it is known once the
                        // enclosing header or row is reached.
                        if (selectedCheckbox == null)
                        {
                            selectedCheckbox = element as CheckBox;
                        }

                        if (isScrollBar != null)
                        {
                            return source;
                        }

                        // A header with a checkbox inside the hit path returns that checkbox; a
                        // header without one returns the list.
                        if (isGridViewHeader != null)
                        {
                            if (selectedCheckbox != null)
                            {
                                return selectedCheckbox;
                            }
                            
                            return source;

                        }

                        // Reaching the list itself without meeting a row means the press was on
                        // empty space.
                        if (element == source)
                        {
                            return null;
                        }

                    }
                }

                // Always true after the loop ends. A checkbox inside a clicked row is checked
                // before the row's data is returned.
                if (data != DependencyProperty.UnsetValue)
                {
                    if (selectedCheckbox != null)
                    {
                        selectedCheckbox.IsChecked = true;
                    }

                    return data;
                }
            }
            return null;
        }


        /// <summary>
        /// Points the footer info at the item and shows the footer.
        /// </summary>
        public void SetContentInformation(LibraryContainer contentItem)
        {
            ContentsViewModel.ContentInfo.ContentItem = contentItem;
            grid_ContentsArea_Footer_left.Visibility = Visibility.Visible;
        }

        public void ContentInfomationVisibleControl()
        {
            // The footer is hidden for zero rows or for two or more, and shown for exactly one.
            if (lvContentsArea.SelectedItems.Count > 1 || lvContentsArea.SelectedItems.Count <= 0)
                grid_ContentsArea_Footer_left.Visibility = Visibility.Hidden;
            else
                grid_ContentsArea_Footer_left.Visibility = Visibility.Visible;
        }


        /// <summary>
        /// The geometry covers the list's own area, so only rows present in the visual tree within
        /// those bounds change state.
        /// </summary>
        public void GridViewCheckBoxProcess(CheckBox cb, ListView lv)
        {
            
            RectangleGeometry hitTestArea = new RectangleGeometry(new Rect(
                                                new Point(0,0),
                                                new Point(lv.ActualWidth, lv.ActualHeight)));

            // This runs on the preview press, before the checkbox toggles on release, so an
            // unchecked box means select and a checked one means deselect.
            if (!cb.IsChecked.Value)
            {
                VisualTreeHelper.HitTest(lv, new HitTestFilterCallback(SelectItemHitTestFilter),
                 new HitTestResultCallback(ListViewHitTestResult), new GeometryHitTestParameters(hitTestArea));
            }
            else
            {
                VisualTreeHelper.HitTest(lv, new HitTestFilterCallback(DeselectItemHitTestFilter),
                    new HitTestResultCallback(ListViewHitTestResult), new GeometryHitTestParameters(hitTestArea));
            }

        }

        private void ContentsView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A right-button double click is ignored.
            if (e.ChangedButton.ToString() == "Right")
            {
                return;
            }

            // While offline, a double click clears the selection and shows the network warning.
            if (!this.ContentsViewModel.mainViewModel.IsOnline)
            {
                this.lvContentsArea.SelectedItems.Clear();
                this.ContentsViewModel.mainViewModel.ShowNetworkWarining();
                return;
            }

            Point mousePoint = Mouse.GetPosition(lvContentsArea);
            LibraryContainer theListViewItem = null;

            Object selectedItem = GetTypeOfControlFromListBox(lvContentsArea, mousePoint);

            // Here an as cast is used, so the list, a checkbox or empty space all end in null and
            // return quietly.
            theListViewItem = selectedItem as LibraryContainer;       

            if (theListViewItem == null)
            {
                return;
            }          

            PlayListItem playListItem = new PlayListItem(theListViewItem, 0);
            ResolutionSelector resolutionSelector = new ResolutionSelector();

            // The URL of the native resolution decides which launch path is taken below.
            Resolution resolution = resolutionSelector.GetNativeResolution(playListItem);

            try
            {
                if (playListItem.LibraryContainer.IsVideoItem)
                {

                    HomeGroup hmg = new HomeGroup();
                    logger.LogMessage("Robin", "Subtitles: UDP play from DoubleClick");
                    string strSMIpath = "";
                    var stopwatch = new Stopwatch();

                    stopwatch.Start();
                    // Looks up a subtitle file by the server's IP address and the item's title;
                    // the call is timed only for the log line.
                    bool bFound = Evravel.ViewUtils.Subtitles.Instance.HasSMI(playListItem.LibraryContainer.Server.IPAddress.ToString(),
                                    playListItem.LibraryContainer.Title, out strSMIpath);

                    stopwatch.Stop();
                    logger.LogMessage("Robin ", "Subtitles: UDP play from SMI " + bFound + " " + strSMIpath + " took " + stopwatch.ElapsedMilliseconds);

                    // Single &, so IsMember is called even when no subtitle is found; the subtitle
                    // file opens only when both are true.
                    if (bFound == true & hmg.IsMember() == true)
                    {
                        System.Diagnostics.Process.Start("wmplayer", "\"" + strSMIpath + "\"");
                    }
                    else
                    {
                        // The last three characters of the URL, lowercased, give the extension,
                        // e.g. ".../clip.WTV" gives "wtv". The first 16 characters are compared
                        // with the loopback http prefix. A URL shorter than 16 characters makes
                        // Substring throw, and the empty catch below ends the handler.
                        string strExt = resolution.Url.ToString().Substring(resolution.Url.ToString().Length - 3).ToLower();
                        string strHeader = resolution.Url.ToString().Substring(0, 16).ToLower();

                        if (strHeader == "http://127.0.0.1")
                        {
                            if (strExt == "wtv")
                            {
                                // For loopback wtv items a local file path is looked up by title;
                                // an empty result launches nothing.
                                string strWTV = Evravel.ViewUtils.Subtitles.Instance.GetWTVFilePath(playListItem.LibraryContainer.Title);

                                if (!strWTV.Equals(""))
                                {
                                    System.Diagnostics.Process.Start("wmplayer", "\"" + strWTV + "\"");
                                }
                            }
                            else
                            {
                                System.Diagnostics.Process.Start("wmplayer", "\"" + resolution.Url.ToString() + "\"");
                            }
                            
                        }
                        else
                        {

                            // Non-loopback URLs go to the player as a dlna-playsingle address
                            // built from the device's unique name, the item Id and the extension.
                            string strTheWMPlayerPathToPlay = "dlna-playsingle://" + playListItem.LibraryContainer.UniqueDeviceName.ToString() + "?sid=urn:upnp-org:serviceId:ContentDirectory"
                                                                    + "&" + "iid=" + playListItem.LibraryContainer.Id.ToString() + "&WMQ=1" + "&HMEExt=." + strExt
                                                                    + "&WMHMETitle==";

                            System.Diagnostics.Process.Start("wmplayer", "\"" + strTheWMPlayerPathToPlay + "\"");
                        }


                        
                    }
                }
                else
                {
                    // Items that are not video take the same loopback-or-DLNA choice, without
                    // subtitle or wtv handling.
                    string strExt = resolution.Url.ToString().Substring(resolution.Url.ToString().Length - 3).ToLower();
                    string strHeader = resolution.Url.ToString().Substring(0, 16).ToLower();

                    if (strHeader == "http://127.0.0.1")
                    {
                        System.Diagnostics.Process.Start("wmplayer", "\"" + resolution.Url.ToString() + "\"");
                    }
                    else
                    {
                        string strTheWMPlayerPathToPlay = "dlna-playsingle://" + playListItem.LibraryContainer.UniqueDeviceName.ToString() + "?sid=urn:upnp-org:serviceId:ContentDirectory"
                                                                    + "&" + "iid=" + playListItem.LibraryContainer.Id.ToString() + "&WMQ=1" + "&HMEExt=." + strExt
                                                                    + "&WMHMETitle==";

                        System.Diagnostics.Process.Start("wmplayer", "\"" + strTheWMPlayerPathToPlay + "\"");
                    }


                     

                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Keeps the selected-file count and the select-all label in step with the selection.
        /// </summary>
        private void lvContentsArea_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (lvContentsArea.SelectedItems.Count > 0)
            {
                ContentsViewModel.ContentInfo.NumberOfCount_SelectedFiles = lvContentsArea.SelectedItems.Count;

                // All rows selected switches the label to Deselect All; with 0 rows and 0
                // selected, neither label branch runs and the label stays unchanged.
                if (lvContentsArea.SelectedItems.Count == lvContentsArea.Items.Count)
                {
                    this.ContentsViewModel.ChangeSelectAllButtonName(Properties.Resources.resource_str_DeselectAll);
                }
            }
            else
            {
                ContentsViewModel.ContentInfo.NumberOfCount_SelectedFiles = 0;
            }

            // Any selection smaller than the row count resets the label to Select All, e.g. 4 of 5
            // rows.
            if (lvContentsArea.SelectedItems.Count < lvContentsArea.Items.Count)
            {
                this.ContentsViewModel.ChangeSelectAllButtonName(Properties.Resources.resource_str_SelectAll);

                // The cached header checkbox is unchecked only once the selection drops to one row
                // or none.
                if (lvContentsArea.SelectedItems.Count <= 1)
                {
                    if (gridheaderCheckBox != null)
                    {
                        if (gridheaderCheckBox.IsChecked.Value)
                        {
                            gridheaderCheckBox.IsChecked = false;
                        }
                    }
                }
            }
        }


        private void GridViewColumnHeader_SizeChanged(object sender, SizeChangedEventArgs e)
        {
              
            GridViewColumnHeader baseGridColumn = (GridViewColumnHeader)sender;

            // Enforces a minimum column width of 30: a resize to 12 is set back to 30.
            if (baseGridColumn.Column.Width < 30)
            {
                baseGridColumn.Column.Width = 30;
            }
            
        }

        private void textbox_SearchText_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter stops the pending search-text timer, if there is one, and runs the search at
            // once.
            if (e.Key.Equals(Key.Return))
            {
                if (ContentsViewModel.StrSearchTextTimer != null)
                {
                    ContentsViewModel.StrSearchTextTimer.Stop();
                }
                ContentsViewModel.SearchTextChanged();
            }
        }

        private void GridViewColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            // The header's content text is passed as the sort key; a sender that is not a
            // GridViewColumnHeader makes the as cast null and throws here.
            ContentsViewModel.SortHeaderChange((sender as GridViewColumnHeader).Content.ToString());
        }

    }
}
