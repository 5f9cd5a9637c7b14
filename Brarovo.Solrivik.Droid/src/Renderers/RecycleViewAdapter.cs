/*
 * Feeds a RecyclerView from a HorizontalListView's ItemsSource by keeping a private copy of the
 * items. Collection-change events are turned into edits of that copy, posted to the main looper,
 * and followed by the matching RecyclerView notifications. Each bind creates a Forms ViewCell from
 * the item template and hands it to RecycleViewHolder. The holder gives the cell's content a
 * native renderer and places that renderer's view inside a FrameLayout sized from ItemWidth and
 * ItemHeight scaled by screen density.
 */
using AndroidX.RecyclerView.Widget;
using Brarovo.Solrivik.Comun.Controls;
using System;
using System.Collections;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Brarovo.Solrivik.Comun.Controls;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Specific = Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace Brarovo.Solrivik.Droid.Renderers
{
    public class RecycleViewAdapter : RecyclerView.Adapter
    {
        private readonly HorizontalListView view;

        /// <summary>
        /// Held weakly so the adapter does not keep the RecyclerView alive. When the target is gone
        /// or its Java handle is zero, the next collection event disposes the adapter.
        /// </summary>
        private readonly WeakReference<RecyclerView> weakRecyclerView;
        private readonly Context context;
        /// <summary>
        /// The list the RecyclerView sees; after construction it is changed only inside actions
        /// posted to the main looper. It stays null when the constructor gets a null view, and
        /// ItemCount then reports 0.
        /// </summary>
        private readonly List<object> dataSource;
        private readonly INotifyCollectionChanged notifyCollectionChanged;

        private bool isDisposed;

        public override int ItemCount => dataSource == null ? 0 : dataSource.Count;

        /// <summary>
        /// With HasStableIds set, an item's id is simply its current position.
        /// </summary>
        public override long GetItemId(int position) => position;

        /// <summary>
        /// Used by the runtime to rewrap an existing Java object; every field is left at its
        /// default.
        /// </summary>
        public RecycleViewAdapter(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {

        }

        public RecycleViewAdapter(HorizontalListView view, RecyclerView recyclerView, Context context)
        {
            this.view = view;
            this.context = context;

            weakRecyclerView = new WeakReference<RecyclerView>(recyclerView);

            if (view != null)
            {
                var items = view.ItemsSource;
                // The source is copied element by element; a null ItemsSource yields an empty
                // list.
                dataSource = items?.Cast<object>().ToList() ?? new List<object>();
                HasStableIds = true;
                // Only sources that raise change events are tracked; any other source is read once
                // here and never again.
                notifyCollectionChanged = items as INotifyCollectionChanged;
                if (notifyCollectionChanged != null)
                    notifyCollectionChanged.CollectionChanged += OnCollectionChanged;
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            RecycleViewHolder vh = (RecycleViewHolder)holder;
            // The ViewCell is built only for non-null items; a holder bound to a null item keeps
            // its previous content.
            object currentElement = dataSource[position];
            if (currentElement != null)
            {
                var dataTemplate = view.ItemTemplate;
                ViewCell viewCell;

                if (dataTemplate is DataTemplateSelector selector)
                {
                    // A selector picks a template per item, with the list's parent as the
                    // container.
                    var template = selector.SelectTemplate(dataSource[position], view.Parent);
                    viewCell = template.CreateContent() as ViewCell;
                }
                else
                    viewCell = dataTemplate?.CreateContent() as ViewCell;


                // A new ViewCell is created on every bind, so holders do not reuse cells between
                // items.
                vh.UpdateUi(viewCell, currentElement, view);
                view?.SendCellAppearing(viewCell);
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // The frame's size is in pixels: an ItemWidth of 120 at density 2.0 gives 240.
            var layout = new FrameLayout(parent.Context)
            {
                LayoutParameters = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)
                {
                    Height = (int)(view.ItemHeight * Resources.System.DisplayMetrics.Density),
                    Width = (int)(view.ItemWidth * Resources.System.DisplayMetrics.Density),
                }
            };

            // The frame takes focus itself instead of passing it to the cell's native views.
            layout.DescendantFocusability = DescendantFocusability.BlockDescendants;

            RecycleViewHolder vh = new RecycleViewHolder(layout, context);

            return vh;
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (isDisposed)
                return;

            // Events are applied only while the RecyclerView still exists and its native handle is
            // valid.
            if ((weakRecyclerView.TryGetTarget(out var recyclerView) && recyclerView != null)
                && recyclerView.Handle != IntPtr.Zero)
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        OnItemAdded(e.NewStartingIndex, e.NewItems);
                        recyclerView.InvalidateItemDecorations();
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        // The count comes from OldItems, so a Remove event must carry the removed
                        // items.
                        OnItemRemoved(e.OldStartingIndex, e.OldItems.Count);
                        recyclerView.InvalidateItemDecorations();
                        break;
                    case NotifyCollectionChangedAction.Move:
                    case NotifyCollectionChangedAction.Replace:
                        // Move and Replace are applied as a remove at the old index followed by an
                        // insert at the new index.
                        OnItemRemoved(e.OldStartingIndex, e.OldItems.Count);
                        OnItemAdded(e.NewStartingIndex, e.NewItems);
                        recyclerView.InvalidateItemDecorations();
                        break;
                    case NotifyCollectionChangedAction.Reset:
                        // Reset reloads the copy from the source, in order with the other posted
                        // changes.
                        var snapshot = view.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
                        using (var handler = new Handler(Looper.MainLooper))
                        {
                            handler.Post(() =>
                            {
                                dataSource.Clear();
                                dataSource.AddRange(snapshot);
                                NotifyDataSetChanged();
                                // Clearing the pool stops holders built for the old data from
                                // being reused.
                                recyclerView.GetRecycledViewPool().Clear();
                            });
                        }
                        break;
                }
            }
            else
            {
                Dispose();
            }
        }

        /// <summary>
        /// Inserts at newIndex and shifts the following items. For example, three items at index 2
        /// fill positions 2 to 4 and are reported as NotifyItemRangeInserted(2, 3).
        /// </summary>
        void OnItemAdded(int newIndex, System.Collections.IList items)
        {
            using (var handler = new Handler(Looper.MainLooper))
            {
                handler.Post(() =>
                {
                    dataSource.InsertRange(newIndex, items.Cast<object>());

                    if (items.Count == 1)
                        this.NotifyItemInserted(newIndex);
                    else
                        this.NotifyItemRangeInserted(newIndex, items.Count);
                });
            }
        }

        /// <summary>
        /// Removes itemCount items starting at removedIndex. Notification uses the same single-item
        /// or range choice as OnItemAdded.
        /// </summary>
        void OnItemRemoved(int removedIndex, int itemCount)
        {
            using (var handler = new Handler(Looper.MainLooper))
            {
                handler.Post(() =>
                {
                    dataSource.RemoveRange(removedIndex, itemCount);

                    if (itemCount == 1)
                        this.NotifyItemRemoved(removedIndex);
                    else
                        this.NotifyItemRangeRemoved(removedIndex, itemCount);
                });
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The flag is set first so collection events arriving during teardown return at once.
            isDisposed = true;

            if (notifyCollectionChanged != null)
                notifyCollectionChanged.CollectionChanged -= OnCollectionChanged;

            base.Dispose(disposing);
        }
    }

    public class RecycleViewHolder : RecyclerView.ViewHolder
    {
        private readonly Context context;

        public RecycleViewHolder(Android.Views.View itemView, Context context) : base(itemView)
        {
            this.context = context;
            ItemView = itemView;
        }

        /// <summary>
        /// When viewCell or view is null, the frame is left as it was.
        /// </summary>
        public void UpdateUi(ViewCell viewCell, object dataContext, HorizontalListView view)
        {
            var layout = (FrameLayout)ItemView;

            if (viewCell != null && view != null)
            {
                viewCell.BindingContext = dataContext;
                viewCell.Parent = view;
                Android.Util.DisplayMetrics metrics = Resources.System.DisplayMetrics;

                // Margins are added to the item size before scaling. For example, ItemHeight 100
                // with top and bottom margins of 5 at density 2 gives 220 pixels.
                int newHeight = (int)((view.ItemHeight + viewCell.View.Margin.Top + viewCell.View.Margin.Bottom) * metrics.Density);
                int newWidth = (int)((view.ItemWidth + viewCell.View.Margin.Left + viewCell.View.Margin.Right) * metrics.Density);

                // The Forms layout uses ItemWidth by ItemHeight in Forms units and leaves out the
                // margins added to the native size.
                viewCell.View.Layout(new Rectangle(0, 0, view.ItemWidth, view.ItemHeight));

                var parms = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)
                {
                    Height = newHeight,
                    Width = newWidth,
                };

                // A renderer is created only when the content has none yet; it uses the holder's
                // context.
                if (Xamarin.Forms.Platform.Android.Platform.GetRenderer(viewCell.View) == null)
                    Xamarin.Forms.Platform.Android.Platform.SetRenderer(viewCell.View, Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(viewCell.View, context));

                var renderer = Xamarin.Forms.Platform.Android.Platform.GetRenderer(viewCell.View);
                var view2 = renderer.View;

                view2.LayoutParameters = parms;
                
                // The native view is laid out directly at the pixel size so it has bounds before
                // the frame's next layout pass.
                view2.Layout(0, 0, newWidth, newHeight);
                
                // The frame holds only the current item's view.
                layout.RemoveAllViews();
                layout.AddView(view2);
            }
            
        }
    }
}
