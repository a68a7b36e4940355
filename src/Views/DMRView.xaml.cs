/*
 * Code-behind for a WPF user control with a renderer list (DMRArea) and a queue list
 * (QueueListBox), which hands its UI objects and user actions to the DmrViewModel held in
 * LayoutRoot's DataContext. Mouse presses are resolved by visual-tree hit tests or parent walks
 * that find the item container under the pointer. The found item is kept in hitResult or
 * hitResultList for the later drag, drop and context-menu handlers. Drops onto either list pass
 * the item under the pointer and the dropped data to the view model, then clear the shared hit
 * lists and selections. After selection or drop changes, PlayListItemSelectAllCh brings the
 * select-all button's text and enabled state in line with the selection.
 */
using Evravel.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System;
using System.Collections.ObjectModel;
using Evravel.Models;
using Evravel.Properties;
using Evravel.ViewUtils;
using DMCStack.Common;
using DMCStack.Utils;

namespace Evravel.Views
{
    public partial class DmrView : UserControl
    {
        /// <summary>
        /// Shared logger instance; only the drop handlers' catch blocks write to it, passing the
        /// exception's full text.
        /// </summary>
        private LoggingMessageControl logger = LoggingMessageControl.Instance;

        /// <summary>
        /// ListBoxItem found by the last hit test over DMRArea, reset to null before each test;
        /// Dmr_ContextMenu_Click reads its Content, so a right-button press must have set it first.
        /// </summary>
        ListBoxItem hitResult = null;
        /// <summary>
        /// Holds at most one queue row, the one under the last left press; it is the drag payload
        /// in QueueListBox_MouseMove and is cleared after every queue drop.
        /// </summary>
        ObservableCollection<PlayListItem> hitResultList = new ObservableCollection<PlayListItem>();

        /// <summary>
        /// Reads LayoutRoot's DataContext on every access and yields null if it is not a
        /// DmrViewModel, in which case any member access through it throws.
        /// </summary>
        private DmrViewModel dmrViewModel
        {
            get
            {
                return LayoutRoot.DataContext as DmrViewModel;
            }
        }

        public DmrView()
        {
            // Must run first: FindResource and the named controls DMRArea and QueueListBox exist
            // only after the XAML is loaded, and FindResource throws if a key is missing.
            InitializeComponent();
            dmrViewModel.DefaultGridView = (ViewBase)this.FindResource("default_PlayList_GridView");
            dmrViewModel.PhotoGridView = (ViewBase)this.FindResource("photo_PlayList_GridView");
            dmrViewModel.DmrListBox = DMRArea;
            dmrViewModel.QueueListBox = QueueListBox;
			dmrViewModel._dmrView = this;

        }

        /// <summary>
        /// The filter selects the first ListBoxItem it meets, so SelectedItem is already the
        /// clicked renderer when it is read below; a click on empty space leaves hitResult null and
        /// does nothing.
        /// </summary>
        private void DMRArea_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            hitResult = null;
            Point pt = Mouse.GetPosition(DMRArea);

            VisualTreeHelper.HitTest(DMRArea, ListBoxHitTestFilter, ListBoxHitTestResult, new PointHitTestParameters(pt));

            if (hitResult != null)
            {
                // The cast assumes every item in DMRArea is a DMRItem.
                DMRItem dmr = (DMRItem)DMRArea.SelectedItem;
                dmrViewModel.ChangeDmrViewState(dmr);
            }
        }

        /// <summary>
        /// Runs in the tunnel phase, before the ListBox or the CheckBox handle the press, and
        /// branches on what lies under the pointer: a header CheckBox toggles selection of all
        /// rows, a row's data item is remembered as the drag source.
        /// </summary>
        private void QueueListBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ListBox listbox = (ListBox)sender;

            Point p = Mouse.GetPosition(listbox);

            object type = GetTypeOfControlFromListBox(listbox, p);

            CheckBox checkbox = type as CheckBox;
            PlayListItem playlistitem = type as PlayListItem;
            
            if (playlistitem != null)
            {
                dmrViewModel.DmrMouseLeftButtonDown = true;
            }

            if (checkbox != null)
            {
                this.dmrViewModel.HeaderCheckBox = checkbox;
                // IsChecked is read before the CheckBox processes its own click: unchecked means
                // every row gets selected. Otherwise selection is cleared and IsChecked set to
                // true, so the CheckBox's own toggle on click then leaves it unchecked.
                if (checkbox.IsChecked.Value == false)
                {
                    foreach (PlayListItem Pitem in listbox.Items)
                    {
                        listbox.SelectedItems.Add(Pitem);
                    }
                }
                else
                {
                    listbox.SelectedItems.Clear();
                    checkbox.IsChecked = true;
                    this.dmrViewModel.HeaderCheckBox = checkbox;
                }
            }

            else
            {
                // Only the row under the pointer is kept, even when several rows are selected, so
                // a drag carries that single row.
                if (playlistitem != null)
                {
                    hitResultList.Clear();
                    hitResultList.Add(playlistitem);
                }
            }
        }

        private void QueueListBox_MouseMove(object sender, MouseEventArgs e)
        {
            ListBox listbox = (ListBox)sender;

            // A drag starts only while the left button is held and the preceding press captured a
            // row; DoDragDrop blocks until the drop ends, and QueueListBox_Drop reads the payload
            // back by its collection type.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (hitResultList.Count > 0)
                {
                    DragDrop.DoDragDrop(listbox, hitResultList, DragDropEffects.Move);
                }
            }
        }

        /// <summary>
        /// Stops the walk at the first ListBoxItem reached, records it and selects it as a side
        /// effect; any other element is skipped itself but its children are still tested.
        /// </summary>
        public HitTestFilterBehavior ListBoxHitTestFilter(DependencyObject o)
        {
            ListBoxItem p = o as ListBoxItem;
            if (p != null)
            {
                hitResult = p;
                p.IsSelected = true;
                return HitTestFilterBehavior.Stop;
            }
            return HitTestFilterBehavior.ContinueSkipSelf;
        }

        /// <summary>
        /// Keeps collecting results while the intersection is FullyInside, FullyContains or
        /// Intersects, and stops on any other detail such as Empty or NotCalculated.
        /// </summary>
        public HitTestResultBehavior ListBoxHitTestResult(System.Windows.Media.HitTestResult result)
        {

            IntersectionDetail detail = ((System.Windows.Media.GeometryHitTestResult)result).IntersectionDetail;
            switch (detail)
            {
                case IntersectionDetail.FullyInside:
                case System.Windows.Media.IntersectionDetail.FullyContains:
                case System.Windows.Media.IntersectionDetail.Intersects:
                    return HitTestResultBehavior.Continue;
                default:
                    return HitTestResultBehavior.Stop;
            }
        }

        /// <summary>
        /// Walks up from the element under the point until one of four cases: an item container
        /// (returns its data item), a ScrollBar (returns the list box), a GridViewColumnHeader
        /// (returns the nearest CheckBox passed on the way, else the list box) or the list box
        /// itself (returns null). Example: a press on a header check box climbs CheckBox then
        /// GridViewColumnHeader, so cb is set and returned. Also returns null when nothing is hit.
        /// </summary>
        private static object GetTypeOfControlFromListBox(ListBox source, Point point)
        {
            UIElement element = source.InputHitTest(point) as UIElement;

            if (element != null)
            {
                object data = DependencyProperty.UnsetValue;
                CheckBox cb = null;

                while (data == DependencyProperty.UnsetValue)
                {                    
                    data = source.ItemContainerGenerator.ItemFromContainer(element);

                    CheckBox tempCheckbox;
                    System.Windows.Controls.Primitives.ScrollBar scrollbar = null;
                    GridViewColumnHeader filter = null;

                    if (data == DependencyProperty.UnsetValue)
                    {
                        // The starting element is only tested as a container; CheckBox, ScrollBar
                        // and header checks apply to its parents.
                        element = VisualTreeHelper.GetParent(element) as UIElement;

                        scrollbar = element as System.Windows.Controls.Primitives.ScrollBar;
                        filter = element as GridViewColumnHeader;
                        tempCheckbox = element as CheckBox;
                        
                        // Only the first CheckBox met is kept, so the one nearest the pointer wins
                        // over any further up.
                        if (cb == null)
                            cb = tempCheckbox;
                    }

                    // A ScrollBar press returns the list box so callers treat it as neither a
                    // check box nor a row.
                    if (scrollbar != null)
                        return source;

                    if (filter != null)
                    {
                        if (cb != null)
                            return cb;
                        return source;                    
                    }
                    if (element == source)
                        return null;
                }

                if (data != DependencyProperty.UnsetValue)
                {
                    return data;
                }
            }

            return null;
        }

        /// <summary>
        /// Hit-tests a rectangle covering the whole ListView, so every ListViewItem whose visual
        /// lies in it is selected when the box is unchecked, or deselected when checked; only rows
        /// that currently have visual containers are reached.
        /// </summary>
        public void GridViewCheckBoxProcess(CheckBox cb, ListView lv)
        {
            RectangleGeometry rg = new RectangleGeometry(new Rect(new Point(0,0),new Point(lv.ActualWidth,lv.ActualHeight)));

            if (cb.IsChecked.Value == false)
            {
                VisualTreeHelper.HitTest(lv, SelectItemHitTestFilter, ListViewHitTestResult, new GeometryHitTestParameters(rg));
            }
            else
            {
                VisualTreeHelper.HitTest(lv, DeselectItemHitTestFilter, ListViewHitTestResult, new GeometryHitTestParameters(rg));
            }
        }

        /// <summary>
        /// Same rule as ListBoxHitTestResult: keep going while results touch the geometry, stop
        /// otherwise.
        /// </summary>
        public HitTestResultBehavior ListViewHitTestResult(System.Windows.Media.HitTestResult result)
        {

            IntersectionDetail detail = ((System.Windows.Media.GeometryHitTestResult)result).IntersectionDetail;
            switch (detail)
            {
                case IntersectionDetail.FullyInside:
                case System.Windows.Media.IntersectionDetail.FullyContains:
                case System.Windows.Media.IntersectionDetail.Intersects:
                    return HitTestResultBehavior.Continue;
                default:
                    return HitTestResultBehavior.Stop;
            }
        }

        /// <summary>
        /// Returns Continue rather than Stop, unlike ListBoxHitTestFilter, so the walk goes on to
        /// the later rows and each is selected.
        /// </summary>
        public HitTestFilterBehavior SelectItemHitTestFilter(DependencyObject o)
        {
            ListViewItem p = o as ListViewItem;
            if (p != null)
            {
                p.IsSelected = true;
                return HitTestFilterBehavior.Continue;
            }
            return HitTestFilterBehavior.ContinueSkipSelf;
        }

        /// <summary>
        /// Mirror of SelectItemHitTestFilter: clears IsSelected on each ListViewItem reached and
        /// keeps walking.
        /// </summary>
        public HitTestFilterBehavior DeselectItemHitTestFilter(DependencyObject o)
        {
            ListViewItem p = o as ListViewItem;
            if (p != null)
            {
                if (p.IsSelected == true)
                {
                    p.IsSelected = false;
                    
                }
                return HitTestFilterBehavior.Continue;
            }
            return HitTestFilterBehavior.ContinueSkipSelf;
        }

        /// <summary>
        /// Resolves the renderer under the drop point and queues the contents view model's
        /// HitResultList onto it; a drop outside any renderer changes nothing.
        /// </summary>
        private void DMRArea_PreviewDrop(object sender, DragEventArgs e)
        {
            try
            {
                ListBox listbox = (ListBox)sender;

                // The cast throws if the resolved item is not a DMRItem; the catch below logs it.
                DMRItem currentdmr = (DMRItem)GetDataFromListBox(listbox, e.GetPosition(listbox));

                if (currentdmr != null)
                {
                    dmrViewModel.QueuelistDropToDmr(currentdmr, dmrViewModel.RefContentsViewModel.HitResultList);
                }
            }
            catch (Exception ex)
            {
                logger.LogMessage("Jordan", "Action :DMRArea_PreviewDrop.... ", ex.ToString());
            }
            finally
            {
                // The finally block clears the source selection and its hit list whether or not
                // the queueing threw, so a failed drop leaves no stale drag state.
                dmrViewModel.RefContentsViewModel.ContentsView.SelectedItems.Clear();
                dmrViewModel.RefContentsViewModel.HitResultList.Clear();
            }

            // Refreshes the select-all label after the drop in every case.
            PlayListItemSelectAllCh();
        }

        /// <summary>
        /// Passes the dropped library contents to the current renderer's playlist with a null
        /// target item; any exception is swallowed.
        /// </summary>
        private void DMRArea_PreviewDrop2(object sender, DragEventArgs e)
        {
            try
            {

                ObservableCollection<PlayListItem> droppedPlayItems = (ObservableCollection<PlayListItem>)(e.Data.GetData(typeof(ObservableCollection<PlayListItem>)));
                ObservableCollection<LibraryContainer> droppedContents = (ObservableCollection<LibraryContainer>)(e.Data.GetData(typeof(ObservableCollection<LibraryContainer>)));

                dmrViewModel.QueuelistDropToPlaylist(dmrViewModel.CurrentDmr, (PlayListItem)null, droppedContents);

                PlayListItemSelectAllCh();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Target row may be null when the drop lands below the last row; a queue-row payload
        /// passes only its first element, a library payload passes the whole collection.
        /// </summary>
        private void QueueListBox_Drop(object sender, DragEventArgs e)
        {
            try
            {
                ListBox listbox = (ListBox)sender;
                
                // Position is taken relative to sender but resolved against QueueListBox; both
                // name the same control when this handler is wired on it.
                PlayListItem item = (PlayListItem)GetDataFromListBox(QueueListBox, e.GetPosition(listbox));

                ObservableCollection<PlayListItem> droppedPlayItems = (ObservableCollection<PlayListItem>)(e.Data.GetData(typeof(ObservableCollection<PlayListItem>)));
                ObservableCollection<LibraryContainer> droppedContents = (ObservableCollection<LibraryContainer>)(e.Data.GetData(typeof(ObservableCollection<LibraryContainer>)));

                dmrViewModel.QueueListBox = listbox;
                // Queue-row data is checked first; the library branch runs only when no queue
                // collection is present.
                if (droppedPlayItems != null)
                {
                    dmrViewModel.QueuelistDropToPlaylist(dmrViewModel.CurrentDmr, item, droppedPlayItems[0]);
                }
                else if (droppedContents != null)
                {
                    dmrViewModel.QueuelistDropToPlaylist(dmrViewModel.CurrentDmr, item, droppedContents);
                    PlayListItemSelectAllCh();
                }

            }
            catch (Exception ex)
            {
                logger.LogMessage("Jordan", "Action :QueueListBox_Drop.... ", ex.ToString());
            }
            finally
            {
                // Resets drag state from both sources and unchecks the header box, also after a
                // failure.
                hitResultList.Clear();

                dmrViewModel.RefContentsViewModel.HitResultList.Clear();
                dmrViewModel.RefContentsViewModel.ContentsView.SelectedItems.Clear();

                if (dmrViewModel.HeaderCheckBox != null)
                {
                    dmrViewModel.HeaderCheckBox.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Tries at most two points: the given one, and if the walk climbs to the list box itself,
        /// as in a gap between rows, the point 5 units lower. Example: a drop at Y=100 on a row
        /// border retries at Y=105 inside the next row and returns its item. Returns null when both
        /// tries miss.
        /// </summary>
        private static object GetDataFromListBox(ListBox source, Point point)
        {
            for (int i = 0; i < 2; i++)
            {
                UIElement element = source.InputHitTest(point) as UIElement;

                if (element != null)
                {
                    object data = DependencyProperty.UnsetValue;
                    while (data == DependencyProperty.UnsetValue)
                    {
                        data = source.ItemContainerGenerator.ItemFromContainer(element);

                        if (data == DependencyProperty.UnsetValue)
                        {
                            element = VisualTreeHelper.GetParent(element) as UIElement;
                        }

                        // Reaching the list box means no container holds the point; the break
                        // leaves the while loop with data still unset.
                        if (element == source)
                        {
                            point.Y += 5;
                            //back to the for-loop.
                            break;
                        }
                    }
                    if (data != DependencyProperty.UnsetValue)
                    {
                        return data;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Playlist ColumnHeader의 크기조절 이벤트 발생시 
        /// 최소사이즈보다 작아지면 최소사이즈에 해당하는 30으로 컬럼제어
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GridViewColumnHeader_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            GridViewColumnHeader gridViewColumnHeader = (GridViewColumnHeader)sender;

            // Setting Width raises SizeChanged again, but 30 passes the check, so the correction
            // happens once.
            if (gridViewColumnHeader.Column.Width < 30)
                gridViewColumnHeader.Column.Width = 30;
        }

        private void QueueListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ListView Queuelist = (ListView)sender;
            // Nothing happens without a selected row or when its ItemStatus is either of the two
            // excluded strings; the flag is cleared before SelectedItemChange, and Handled stops
            // further routing of the double click.
            if (Queuelist.SelectedIndex >= 0)
            {
                PlayListItem item = (PlayListItem)Queuelist.SelectedItem;

                if (item.ItemStatus != "[ X ]" && item.ItemStatus != "[ ! ]")
                {
                    dmrViewModel.DmrMouseLeftButtonDown = false;
                    dmrViewModel.SelectedItemChange(dmrViewModel.CurrentDmr);
                    e.Handled = true;   
                }
            }
            
        }

        private void QueueListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListView listview = (ListView)sender;

            // With one row or none selected, the header check box is unchecked so it no longer
            // shows an all-selected state.
            if (listview.SelectedItems.Count <= 1)
            {
                if (dmrViewModel.HeaderCheckBox != null)
                {
                    dmrViewModel.HeaderCheckBox.IsChecked = false;
                }
            }
            // Repeat is enabled whenever the queue has rows; Remove also needs at least one
            // selected row, and both are off for an empty queue.
            if (listview.Items.Count > 0)
            {
                dmrViewModel.RepeatBottomEnabled = true;
                if (listview.SelectedItems.Count > 0)
                {
                    dmrViewModel.RemoveBottomEnabled = true;
                }
                else
                {
                    dmrViewModel.RemoveBottomEnabled = false;
                }
            }
            else
            {
                dmrViewModel.RepeatBottomEnabled = false;
                dmrViewModel.RemoveBottomEnabled = false;
            }
            
            PlayListItemSelectAllCh();
        }

        private void QueueListBox_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Passes the current renderer's play-item index to SetScrollViewerPosition on each
            // resize; this throws if CurrentDmr is null.
            dmrViewModel.SetScrollViewerPosition(dmrViewModel.CurrentDmr.CurrentPlayItemIndex);
        }


        private void QueueListBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Keys are ignored on an empty queue; exceptions from the view-model calls are
                // swallowed.
                if (QueueListBox.Items.Count <= 0)
                    return;
                
                switch (e.Key)
                {
                    case Key.Delete:
                        dmrViewModel.OnPlaylistItemRemoveKey();
                        break;
                    case Key.Enter:
                        // Enter switches only when a selected row differs from the current play
                        // index, so Enter on the playing row does nothing.
                        if (((ListView)sender).SelectedIndex >= 0 && dmrViewModel.CurrentDmr.CurrentPlayItemIndex != ((ListView)sender).SelectedIndex)
                        {
                            dmrViewModel.SelectedItemChange(dmrViewModel.CurrentDmr);
                            dmrViewModel.DmrMouseLeftButtonDown = false;
                            break;
                        }
                        break;
                }                    
            }
            catch
            {
            }
        }

        /// <summary>
        /// Toggles selection: partial or no selection selects all, full selection clears it. The
        /// label then names the action the next press will do; for example 3 of 5 selected selects
        /// all 5 and sets the label to DeselectAll.
        /// </summary>
        public void PlayListItemSelectAll()
        {
            try
            {
                if (QueueListBox.Items.Count > 0)
                {

                    if (QueueListBox.SelectedItems.Count != QueueListBox.Items.Count)
                    {
                        QueueListBox.SelectAll();
                        dmrViewModel.DMR_SelectAllButtonContent = Evravel.Properties.Resources.resource_str_DeselectAll;
                    }
                    else
                    {
                        QueueListBox.UnselectAll();
                        dmrViewModel.DMR_SelectAllButtonContent = Evravel.Properties.Resources.resource_str_SelectAll;
                        dmrViewModel.DmrMouseLeftButtonDown = false;
                    }
                    // The button stays enabled for any non-empty queue and is disabled with the
                    // SelectAll label when the queue is empty.
                    dmrViewModel.SelectAllBottomEnabled = true;
                }
                else
                {
                    dmrViewModel.DMR_SelectAllButtonContent = Evravel.Properties.Resources.resource_str_SelectAll;
                    dmrViewModel.SelectAllBottomEnabled = false;
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Recomputes only the label and enabled state from the current selection, without changing
        /// it: all rows selected shows DeselectAll, anything less shows SelectAll.
        /// </summary>
        public void PlayListItemSelectAllCh()
        {
            try
            {
                if (QueueListBox.Items.Count > 0)
                {

                    if (QueueListBox.SelectedItems.Count == QueueListBox.Items.Count)
                    {

                        dmrViewModel.DMR_SelectAllButtonContent = Evravel.Properties.Resources.resource_str_DeselectAll;

                    }
                    else
                    {
                        dmrViewModel.DMR_SelectAllButtonContent = Evravel.Properties.Resources.resource_str_SelectAll;
                    }
                    dmrViewModel.SelectAllBottomEnabled = true;
                }
                else
                {
                    dmrViewModel.DMR_SelectAllButtonContent = Evravel.Properties.Resources.resource_str_SelectAll;
                    dmrViewModel.SelectAllBottomEnabled = false;
                }

            }
            catch
            {
            }
        }

        private void DMRArea_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The same hit test also selects the renderer under the pointer, so a right press both
            // selects it and attaches a fresh context menu before WPF opens one; a press on empty
            // space adds no menu.
            hitResult = null;
            Point pt = Mouse.GetPosition(DMRArea);

            VisualTreeHelper.HitTest(DMRArea, ListBoxHitTestFilter, ListBoxHitTestResult, new PointHitTestParameters(pt));

            if(hitResult != null)
            {
				hitResult.ContextMenu = DmrContextMenu();
                // A null FocusVisualStyle removes the focus rectangle from the pressed item.
                hitResult.FocusVisualStyle = null;
            }
        }

        private ContextMenu DmrContextMenu()
        {
            // Built anew for each right press, holding a single Properties entry.
            ContextMenu cm = new ContextMenu();

            MenuItem mIProperties = new MenuItem();
            mIProperties.Header = Evravel.Properties.Resources.resource_str_Properties;
            mIProperties.Click += new RoutedEventHandler(Dmr_ContextMenu_Click);

            cm.Items.Add(mIProperties);

            return cm;
        }

        public void Dmr_ContextMenu_Click(object sender, RoutedEventArgs e)
        {
            // Relies on hitResult from the preceding right press. The properties dialog is opened
            // modally, owned by the first MainView window found; on a true result the renderer
            // with the same UniqueDeviceName is updated in RendererListManager and in the
            // collection.
            DMRItem dmr = (DMRItem)hitResult.Content;
            DmrPropertiesViewModel dmrPropertiesViewModel = new DmrPropertiesViewModel(Helper.GetMacAddress(dmr.Renderer.IPAddress.ToString()), dmr.Renderer);
            DmrPropertiesView dmrPropertiesView = new DmrPropertiesView();
            dmrPropertiesView.DataContext = dmrPropertiesViewModel;

            foreach (Window wnd in Application.Current.Windows)
            {
                if (wnd is MainView)
                {
                    dmrPropertiesView.Owner = wnd;
                    break;
                }
            }

            bool bReturn = dmrPropertiesView.ShowDialog().GetValueOrDefault();
            if (bReturn == true)
            {
                // Looks the view model up in this control's resources by key, not through the
                // dmrViewModel property.
                DmrViewModel dmrVM = this.Resources["DmrViewModelDataSource"] as DmrViewModel;
                ObservableCollection<DMRItem> DmrCollection = dmrVM.DmrCollectionView.Source as ObservableCollection<DMRItem>;

                for (int i = 0; i < DmrCollection.Count; i++)
                {
                    // Stops at the first match, so only one collection entry is updated.
                    if (DmrCollection[i].Renderer.UniqueDeviceName == dmr.Renderer.UniqueDeviceName)
                    {
                        RendererListManager.Instance.UpdataRendererItem(dmrPropertiesViewModel.DmrData);
                        DmrCollection[i].SetProperties(dmrPropertiesViewModel.DmrData);
                        break;
                    }
                }
            }
            
        }
        
    }
}
