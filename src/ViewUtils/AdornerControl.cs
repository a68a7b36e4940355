/*
 * Drives rubber-band selection over a list. The caller calls AdornerStart on mouse down,
 * AdornerChange on each move and AdornerEnd on release. Start adds a DragAdorner to the list's
 * adorner layer. Each change resizes that adorner and, once it has area, hit-tests the rectangle:
 * it selects the ListViewItems it touches and deselects items the previous pass selected but this
 * pass no longer reaches. The items selected by the last pass are carried between passes in
 * tempItems.
 */
namespace Evravel.ViewUtils
{
    using DMCStack.Common;
    using System;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media;

    internal class AdornerControl
    {
        private Point startPosition;

        public Point StartPosition
        {
            get
            {
                return this.startPosition;
            }
            set
            {
                this.startPosition = value;
            }
        }

        private Point currentPosition;

        public Point CurrentPosition
        {
            get
            {
                return this.currentPosition;
            }
            set
            {
                this.currentPosition = value;
            }
        }

        private bool isMouseLeftButtonDown;

        public bool IsMouseLeftButtonDown
        {
            get
            {
                return this.isMouseLeftButtonDown;
            }
            set
            {
                this.isMouseLeftButtonDown = value;
            }
        }

        /// <summary>
        /// Becomes true once AdornerStart has fetched the layer; only AdornerStart assigns the
        /// field, so it stays true after AdornerEnd.
        /// </summary>
        public bool IsAdornerLayerExist
        {
            get
            {
                if (adornerLayer != null)
                {
                    return true;
                }

                return false;
            }
        }

        private AdornerLayer adornerLayer;
        private DragAdorner adorner;
        private ListBox contentArea;
        
        LoggingMessageControl logger = LoggingMessageControl.Instance;

        public AdornerControl(ListBox contentArea)
        {
            this.contentArea = contentArea;
        }

        /// <summary>
        /// Negative infinity in both corners marks that no drag is in progress.
        /// </summary>
        public void SetAdornerPositionInitialize()
        {
            this.startPosition = new Point(Double.NegativeInfinity, Double.NegativeInfinity);
            this.currentPosition = this.startPosition;
        }

        public void AdornerStart(Point pos)
        {
            this.startPosition = pos;
            this.currentPosition = this.startPosition;

            // Create a drag adorner and display it in the drag layer.
            this.adornerLayer = AdornerLayer.GetAdornerLayer(contentArea);
            // Both corners are the same point, so the first band is zero by zero and grows through
            // AdornerChange.
            Rect rect = new Rect(this.startPosition, this.currentPosition);            

            Size adornerSize = new Size(rect.Width, rect.Height);
            // The list needs an adorner layer above it: GetAdornerLayer returns null otherwise,
            // and the Add below then throws.
            this.adorner = new DragAdorner(contentArea, adornerSize, new SolidColorBrush(Colors.DarkSlateGray));
            this.adornerLayer.Add(this.adorner);
            this.adorner.SetOffsets(rect.Left, rect.Top);

            this.isMouseLeftButtonDown = true;
        }

        public void AdornerChange(Point pos)
        {
            this.currentPosition = pos;

            // Rect puts the two corners in order, so dragging up or left still gives a positive
            // size. Start (100,80) and current (40,20) give Left 40, Top 20, Width 60, Height 60.
            Rect rect = new Rect(this.startPosition, this.currentPosition);

            this.adorner.SetOffsets(rect.Left, rect.Top);
            this.adorner.SetSize(rect);

            // A band with zero width or height skips the hit test, so the selection holds while
            // the pointer is level with or straight above or below the start.
            if (rect.Width > 0 && rect.Height > 0)
            {
                AdornerAreaHitTest();
            }
        }

        public void AdornerEnd()
        {
            this.startPosition = new Point(Double.NegativeInfinity, Double.NegativeInfinity);
            this.currentPosition = startPosition;

            // AdornerStart must have run first, since only it sets adornerLayer and adorner.
            this.adornerLayer.Remove(this.adorner);
            this.isMouseLeftButtonDown = false;
        }

        /// <summary>
        /// tempItems holds the items selected by the previous hit test; newTempItems collects the
        /// items reached by the current one.
        /// </summary>
        private ObservableCollection<ListViewItem> tempItems = new ObservableCollection<ListViewItem>();
        private ObservableCollection<ListViewItem> newTempItems = new ObservableCollection<ListViewItem>();

        private void AdornerAreaHitTest()
        {
            // The hit geometry uses the same ordered rectangle as the band that is drawn.
            RectangleGeometry r = new RectangleGeometry(new Rect(this.StartPosition, this.CurrentPosition));
            // The filter selects each ListViewItem it visits and records it in newTempItems, so
            // new selections are already made before the loop below.
            VisualTreeHelper.HitTest(contentArea, ListViewHitTestFilter, ListViewHitTestResult, new GeometryHitTestParameters(r));

            bool contain;

            try
            {
                // Items hit last time but not this time are deselected. Items are matched by the
                // Id of their LibraryContainer content, so content of another type throws, and the
                // catch logs it.
                foreach (ListViewItem lvi in this.tempItems)
                {
                    contain = false;

                    for (int i = 0; i < this.newTempItems.Count; i++)
                    {
                        if (((LibraryContainer)this.newTempItems[i].Content).Id.Equals(((LibraryContainer)lvi.Content).Id))
                        {
                            contain = true;
                            break;
                        }
                    }

                    if (!contain)
                    {
                        lvi.IsSelected = false;
                    }
                }
            }
            catch (Exception e)
            {
                logger.LogMessage("Morgan", "Action :AdornerAreaHitTest(Exception Error...) ", e.ToString());

            }
            finally
            {
                // Runs after an exception too, so this pass's hits always become the previous hits
                // for the next pass.
                tempItems.Clear();
                if (newTempItems.Count > 0)
                {
                    foreach (ListViewItem lvi in newTempItems)
                    {
                        tempItems.Add(lvi);
                    }
                }
                newTempItems.Clear();
            }
        }

        private HitTestFilterBehavior ListViewHitTestFilter(DependencyObject o)
        {
            // The filter sees each visual under the list. Returning ContinueSkipSelf for anything
            // that is not an item keeps walking into its children without reporting it.
            ListViewItem lvItem = o as ListViewItem;

            // if it's a listviewitem, we want to do hit testing, so continue
            if (lvItem != null)
            {
                newTempItems.Add(lvItem);
                lvItem.IsSelected = true;
                // Continue lets the item itself and its children be tested as well.
                return HitTestFilterBehavior.Continue;
            }

            return HitTestFilterBehavior.ContinueSkipSelf;
        }

        private HitTestResultBehavior ListViewHitTestResult(HitTestResult result)
        {
            // The cast relies on geometry hit testing, which holds because AdornerAreaHitTest
            // passes GeometryHitTestParameters.
            GeometryHitTestResult geometryResult = result as GeometryHitTestResult;
            switch (geometryResult.IntersectionDetail)
            {
                case IntersectionDetail.FullyInside:
                case IntersectionDetail.FullyContains:
                case IntersectionDetail.Intersects:
                    // Any overlap, full or partial, keeps the walk going; Empty or NotCalculated
                    // ends it.
                    return HitTestResultBehavior.Continue;
                default:
                    return HitTestResultBehavior.Stop;
            }
        }

        /// <summary>
        /// Searches the list's visual children in order, depth first, and returns the first
        /// ScrollViewer found, or null.
        /// </summary>
        private ScrollViewer GetScrollViewer(ListView lv)
        {
            ScrollViewer retVal = null;
            int count = VisualTreeHelper.GetChildrenCount(lv);

            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(lv, i);
                retVal = GetChildScrollViewer(child);

                if (retVal != null)
                {
                    break;
                }
            }

            return retVal;
        }

        private ScrollViewer GetChildScrollViewer(DependencyObject parentObject)
        {
            // A node that is itself a ScrollViewer is returned at once; otherwise its children are
            // searched recursively. A null node gives null.
            ScrollViewer retVal = parentObject as ScrollViewer;

            if ((retVal == null) && parentObject != null)
            {
                int count = VisualTreeHelper.GetChildrenCount(parentObject);

                for (int i = 0; i < count; i++)
                {
                    var childObject = VisualTreeHelper.GetChild(parentObject, i);
                    retVal = GetChildScrollViewer(childObject);

                    if (retVal != null)
                    {
                        break;
                    }
                }
            }

            return retVal;
        }
    }
}
