// Stand-in for the Android phone: what is on its screen. Walks the shown pages and their visible views (list rows
// included) to describe them as text, to find a view by its x:Name or text, and to tap or type into it as a finger would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Brarovo.Solrivik.Comun.Views;
using CarouselView.FormsPlugin.Abstractions;
using PanCardView;
using Xamarin.Forms;

namespace Solrivik.Phone
{
    static class Screen
    {
        static readonly BindablePropertyKey IsFocusedKey = (BindablePropertyKey)typeof(VisualElement)
            .GetField("IsFocusedPropertyKey", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);

        // Item views built for CollectionView/CarouselView items (the platform builds them on Android).
        static readonly ConditionalWeakTable<ItemsView, List<KeyValuePair<object, View>>> ItemViewCache =
            new ConditionalWeakTable<ItemsView, List<KeyValuePair<object, View>>>();

        // Cells built for the items of Comun's HorizontalListView (its renderer's RecyclerView builds them on Android).
        static readonly ConditionalWeakTable<Brarovo.Solrivik.Comun.Controls.HorizontalListView, List<KeyValuePair<object, Cell>>> RowCache =
            new ConditionalWeakTable<Brarovo.Solrivik.Comun.Controls.HorizontalListView, List<KeyValuePair<object, Cell>>>();

        static readonly ConditionalWeakTable<Cell, object> AppearedCells = new ConditionalWeakTable<Cell, object>();

        // The pages on screen, outermost first: the top modal page (else the main page), the current page of each
        // navigation, tabbed, flyout or shell page inside it, then the pages shown in its page containers
        // (Comun's PageViewContainer, which the Android head's renderer fills with a whole page).
        public static List<Page> ShownPages(Application app)
        {
            var pages = new List<Page>();
            AddChain(app?.MainPage?.Navigation.ModalStack.LastOrDefault() ?? app?.MainPage, pages);
            return pages;
        }

        // The page whose views fill the screen: the end of the outer chain (page containers are inside it).
        public static Page ScreenRoot(Application app) => Chain(app?.MainPage?.Navigation.ModalStack.LastOrDefault() ?? app?.MainPage).LastOrDefault();

        static void AddChain(Page page, List<Page> pages)
        {
            var chain = Chain(page);
            pages.AddRange(chain);
            var leaf = chain.LastOrDefault();
            if (leaf != null)
            {
                foreach (var container in Containers(leaf).Where(c => c.Content != null).ToList())
                {
                    // As the container's renderer does: the page it shows belongs to the page around it.
                    if (container.Content.Parent == null)
                    {
                        container.Content.Parent = leaf;
                    }
                    AddChain(container.Content, pages);
                }
            }
        }

        // The visible page containers under element, not looking inside them.
        static IEnumerable<PageViewContainer> Containers(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                yield break;
            }
            if (element is PageViewContainer container)
            {
                yield return container;
                yield break;
            }
            foreach (var child in Children(element).ToList())
            {
                foreach (var inner in Containers(child))
                {
                    yield return inner;
                }
            }
        }

        // The page and the current page of each navigation, tabbed, flyout or shell page inside it.
        static List<Page> Chain(Page page)
        {
            var pages = new List<Page>();
            while (page != null)
            {
                pages.Add(page);
                if (page is FlyoutPage flyout)
                {
                    page = flyout.IsPresented ? flyout.Flyout : flyout.Detail;
                }
                else if (page is MasterDetailPage masterDetail)
                {
                    page = masterDetail.IsPresented ? masterDetail.Master : masterDetail.Detail;
                }
                else if (page is Shell shell)
                {
                    page = shell.CurrentPage;
                }
                else
                {
                    page = (page as IPageContainer<Page>)?.CurrentPage;
                }
            }
            return pages;
        }

        // `show`: the page's title, tabs and toolbar, then a line per visible view.
        public static string Describe(Page page, string kind, List<Page> path)
        {
            var text = new StringBuilder();
            var leaf = path?.LastOrDefault() ?? page;
            var root = path == null ? page : ScreenRootOf(path);
            text.Append(kind).Append(' ').Append(leaf.GetType().Name);
            if (!string.IsNullOrEmpty(leaf.Title))
            {
                text.Append(" \"").Append(leaf.Title).Append('"');
            }
            text.AppendLine();
            foreach (var tabs in (path ?? new List<Page>()).OfType<TabbedPage>())
            {
                text.Append("tabs: ").AppendLine(string.Join(" | ", tabs.Children.Select(c => c == tabs.CurrentPage ? "[" + c.Title + "]" : c.Title)));
            }
            var toolbar = (path ?? new List<Page> { page }).SelectMany(p => p.ToolbarItems).ToList();
            if (toolbar.Count > 0)
            {
                text.Append("toolbar: ").AppendLine(string.Join(" | ", toolbar.Select(Line)));
            }
            Write(root, text, "");
            return text.ToString().TrimEnd();
        }

        static void Write(Element element, StringBuilder text, string indent)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }
            var line = Line(element);
            if (line != null)
            {
                text.Append(indent).AppendLine(line);
            }
            if (element is ListView || element is Brarovo.Solrivik.Comun.Controls.HorizontalListView || (element is ItemsView && !(element is Xamarin.Forms.CarouselView)))
            {
                int row = 0;
                foreach (var child in Children(element))
                {
                    if (child is Cell || (element is ItemsView && ItemOf(child) != null))
                    {
                        var parts = Visible(child).Select(Line).Where(l => l != null);
                        // A row's context actions (Android: its long-press menu), tapped by their text.
                        var actions = (child as Cell)?.ContextActions.Select(a => a.Text).ToList() ?? new List<string>();
                        text.Append(indent).Append("  row ").Append(++row).Append(": ").Append(string.Join(" | ", parts))
                            .AppendLine(actions.Count == 0 ? "" : " [" + string.Join(", ", actions) + "]");
                    }
                    else
                    {
                        Write(child, text, indent);
                    }
                }
                return;
            }
            foreach (var child in Children(element))
            {
                Write(child, text, indent);
            }
        }

        // The visible elements under element (itself first), in screen order.
        public static IEnumerable<Element> Visible(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                yield break;
            }
            yield return element;
            foreach (var child in Children(element).ToList())
            {
                foreach (var inner in Visible(child))
                {
                    yield return inner;
                }
            }
        }

        static IEnumerable<Element> Children(Element element)
        {
            switch (element)
            {
                case PageViewContainer container:
                    var inner = container.Content == null ? null : Chain(container.Content).Last();
                    return inner != null ? new Element[] { inner } : new Element[0];
                case ListView list:
                    var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems.Cast<Element>();
                    return new[] { list.HeaderElement }.Concat(cells).Concat(new[] { list.FooterElement }).Where(e => e != null);
                case ItemsView items:
                    return ItemViews(items);
                case Brarovo.Solrivik.Comun.Controls.HorizontalListView row:
                    return RowCells(row);
                case ViewCell cell:
                    return cell.View != null ? new Element[] { cell.View } : new Element[0];
                case Xamarin.Forms.Maps.Map map:
                    return map.Pins;
                case View view when IsCheckBox(view):
                    return new Element[0];
                case Label _:
                case Button _:
                case InputView _:
                case Picker _:
                case Image _:
                case ImageButton _:
                case Cell _:
                    return new Element[0];
                default:
                    return ((IElementController)element).LogicalChildren;
            }
        }

        // The item views of a CollectionView (every item) or Forms CarouselView (the current item), kept per item.
        static IEnumerable<Element> ItemViews(ItemsView view)
        {
            var items = view.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            if (view is Xamarin.Forms.CarouselView carousel)
            {
                items = carousel.Position >= 0 && carousel.Position < items.Count ? new List<object> { items[carousel.Position] } : new List<object>();
            }
            var cache = ItemViewCache.GetOrCreateValue(view);
            var result = new List<KeyValuePair<object, View>>();
            foreach (var item in items)
            {
                var pair = cache.FirstOrDefault(p => Equals(p.Key, item) && !result.Contains(p));
                if (pair.Value == null)
                {
                    var template = view.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, view) : view.ItemTemplate;
                    var content = template?.CreateContent();
                    var itemView = content as View ?? (content as ViewCell)?.View ?? item as View ?? new Label { Text = item?.ToString() };
                    itemView.BindingContext = item;
                    view.AddLogicalChild(itemView);
                    pair = new KeyValuePair<object, View>(item, itemView);
                }
                result.Add(pair);
            }
            foreach (var gone in cache.Except(result))
            {
                view.RemoveLogicalChild(gone.Value);
            }
            cache.Clear();
            cache.AddRange(result);
            var shown = result.Select(p => (Element)p.Value).ToList();
            if (shown.Count == 0 && view.EmptyView is View empty)
            {
                shown.Add(empty);
            }
            return shown;
        }

        // The cells of a HorizontalListView, one per item of its ItemsSource, kept per item (as RecycleViewAdapter binds
        // them: the template's ViewCell with the item as its binding context).
        static IEnumerable<Element> RowCells(Brarovo.Solrivik.Comun.Controls.HorizontalListView view)
        {
            var items = view.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            var cache = RowCache.GetOrCreateValue(view);
            var result = new List<KeyValuePair<object, Cell>>();
            foreach (var item in items.Where(i => i != null))
            {
                var pair = cache.FirstOrDefault(p => Equals(p.Key, item) && !result.Contains(p));
                if (pair.Value == null)
                {
                    var template = view.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, view.Parent) : view.ItemTemplate;
                    var cell = template?.CreateContent() as Cell ?? new TextCell { Text = item.ToString() };
                    cell.BindingContext = item;
                    cell.Parent = view;
                    pair = new KeyValuePair<object, Cell>(item, cell);
                }
                result.Add(pair);
            }
            cache.Clear();
            cache.AddRange(result);
            return result.Select(p => (Element)p.Value).ToList();
        }

        static object ItemOf(Element element)
        {
            if (element?.Parent is ItemsView items && ItemViewCache.TryGetValue(items, out var cache))
            {
                return cache.FirstOrDefault(p => p.Value == element).Key;
            }
            return null;
        }

        static string Name(Element element) => element.StyleId ?? element.AutomationId;

        static string Head(string kind, Element element) => Name(element) == null ? kind : kind + " " + Name(element);

        static bool IsInput(Element e) => e is InputView || e is Picker || e is DatePicker || e is TimePicker || e is Slider || e is Brarovo.Solrivik.Comun.Controls.RangeSlider
            || e is Xamarin.CommunityToolkit.UI.Views.RangeSlider;

        // An input with no name of its own is called by the name of the nearest named view around it that holds no
        // other input (a wrapping content view: <WSDatePicker x:Name="GoinDatePicker"/> around its date picker).
        static string InputName(Element input)
        {
            if (Name(input) != null)
            {
                return Name(input);
            }
            for (var around = input.Parent; around != null && !(around is Page); around = around.Parent)
            {
                if (Name(around) != null)
                {
                    return Visible(around).Count(IsInput) == 1 ? Name(around) : null;
                }
            }
            return null;
        }

        static string InputHead(string kind, Element element) => InputName(element) == null ? kind : kind + " " + InputName(element);

        // One line for a view the user can read or use; null for plain layouts.
        static string Line(Element element)
        {
            string disabled = element is VisualElement visual && !visual.IsEnabled ? " (disabled)" : "";
            switch (element)
            {
                case Label label:
                    return Head("label", element) + ": " + OneLine(label.FormattedText?.ToString() ?? label.Text);
                case Button button:
                    return Head("button", element) + ": " + OneLine(button.Text) + disabled;
                case ImageButton button:
                    return Head("button", element) + ": " + Source(button.Source) + disabled;
                case Entry entry:
                    return InputHead("entry", element) + ": " + Input(entry.Text, entry.Placeholder) + (entry.IsPassword ? " (password)" : "") + disabled;
                case Editor editor:
                    return InputHead("editor", element) + ": " + Input(editor.Text, editor.Placeholder) + disabled;
                case SearchBar search:
                    return Head("search", element) + ": " + Input(search.Text, search.Placeholder) + disabled;
                case Switch toggle:
                    return Head("switch", element) + ": " + (toggle.IsToggled ? "on" : "off") + disabled;
                case CheckBox check:
                    return Head("checkbox", element) + ": " + (check.IsChecked ? "on" : "off") + disabled;
                case Picker picker:
                    var selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : string.IsNullOrEmpty(picker.Title) ? "" : "(" + picker.Title + ")";
                    return InputHead("picker", element) + ": " + selected + " [" + string.Join(", ", picker.Items) + "]" + disabled;
                case DatePicker date:
                    return InputHead("date", element) + ": " + (date is Brarovo.Solrivik.Comun.Controls.NullableDatePicker nullable && nullable.NullableDate == null ? "(none) " : "") + date.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + disabled;
                case TimePicker time:
                    return InputHead("time", element) + ": " + time.Time.ToString(@"hh\:mm", CultureInfo.InvariantCulture) + disabled;
                case ZXing.Net.Mobile.Forms.ZXingBarcodeImageView barcode:
                    return Head("barcode", element) + ": " + barcode.BarcodeValue + " (" + barcode.BarcodeFormat + ")";
                case Image image:
                    return Head("image", element) + ": " + Source(image.Source);
                case Brarovo.Solrivik.Comun.Controls.HybridWebView hybrid:
                    return Head("web", element) + ": " + (hybrid.Uri?.ToString() ?? (hybrid.HtmlSource != null ? "(html)" : ""));
                case Slider slider:
                    return InputHead("slider", element) + ": " + slider.Value.ToString(CultureInfo.InvariantCulture)
                        + " [" + slider.Minimum.ToString(CultureInfo.InvariantCulture) + ".." + slider.Maximum.ToString(CultureInfo.InvariantCulture) + "]" + disabled;
                case Brarovo.Solrivik.Comun.Controls.RangeSlider range:
                    return InputHead("range", element) + ": " + range.LowerValue.ToString(CultureInfo.InvariantCulture) + "-" + range.UpperValue.ToString(CultureInfo.InvariantCulture)
                        + " [" + range.MinimumValue.ToString(CultureInfo.InvariantCulture) + ".." + range.MaximumValue.ToString(CultureInfo.InvariantCulture) + "]" + disabled;
                case Xamarin.CommunityToolkit.UI.Views.RangeSlider range:
                    return InputHead("range", element) + ": " + range.LowerValue.ToString(CultureInfo.InvariantCulture) + "-" + range.UpperValue.ToString(CultureInfo.InvariantCulture)
                        + " [" + range.MinimumValue.ToString(CultureInfo.InvariantCulture) + ".." + range.MaximumValue.ToString(CultureInfo.InvariantCulture) + "]" + disabled;
                case Xamarin.Forms.Maps.Pin pin:
                    return Head("pin", element) + ": " + pin.Label;
                case ActivityIndicator busy:
                    return busy.IsRunning ? Head("busy", element) : null;
                case WebView web:
                    return Head("web", element) + ": " + ((web.Source as UrlWebViewSource)?.Url ?? "(html)");
                case TextCell cell:
                    return Head("cell", element) + ": " + cell.Text + (string.IsNullOrEmpty(cell.Detail) ? "" : " / " + cell.Detail);
                case MenuItem item:
                    return item.Text ?? Source(item.IconImageSource);
                case ListView list:
                    return Head("list", element) + ": " + ((ITemplatedItemsView<Cell>)list).TemplatedItems.Count + " rows";
                case Brarovo.Solrivik.Comun.Controls.HorizontalListView row:
                    return Head("list", element) + ": " + Count(row.ItemsSource) + " items";
                case Xamarin.Forms.CarouselView carousel:
                    return Head("carousel", element) + ": " + (carousel.Position + 1) + "/" + Count(carousel.ItemsSource);
                case ItemsView items:
                    return Head("list", element) + ": " + Count(items.ItemsSource) + " items";
                case CarouselViewControl carousel:
                    return Head("carousel", element) + ": " + (carousel.Position + 1) + "/" + carousel.ItemsSource.GetCount();
                case CardsView cards:
                    return Head("cards", element) + ": " + (cards.SelectedIndex + 1) + "/" + cards.ItemsCount;
                case View view when IsCheckBox(view):
                    return Head("checkbox", element) + ": " + (Checked(view) ? "on" : "off") + disabled + LabelsIn(view);
                case View view when Name(view) != null && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                    return Head("tappable", element);
                default:
                    return null;
            }
        }

        // A control drawn as a check box (a view with a bool IsChecked, as Comun's Checkbox) with no such control inside.
        static bool IsCheckBox(View view)
        {
            return CheckedProperty(view) != null && !((IElementController)view).LogicalChildren.OfType<View>().Any(Contains);

            bool Contains(View inner) => CheckedProperty(inner) != null || ((IElementController)inner).LogicalChildren.OfType<View>().Any(Contains);
        }

        // The texts a check box shows beside it (its own labels: a radio button's option).
        static string LabelsIn(View view) =>
            string.Concat(Descendants(view).OfType<Label>().Where(l => l.IsVisible && !string.IsNullOrEmpty(l.Text)).Select(l => " " + OneLine(l.Text)));

        static IEnumerable<Element> Descendants(Element element) =>
            new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Descendants));

        static PropertyInfo CheckedProperty(View view) =>
            view is CheckBox || view is Switch ? null : view.GetType().GetProperty("IsChecked", typeof(bool));

        static bool Checked(View view) => (bool)CheckedProperty(view).GetValue(view);

        static int Count(IEnumerable items) => items?.Cast<object>().Count() ?? 0;

        static string OneLine(string text) => (text ?? "").Replace("\r\n", " ").Replace('\n', ' ');

        static string Input(string text, string placeholder) =>
            !string.IsNullOrEmpty(text) ? OneLine(text) : string.IsNullOrEmpty(placeholder) ? "" : "(" + placeholder + ")";

        static string Source(ImageSource source)
        {
            switch (source)
            {
                case null:
                    return "(none)";
                case FileImageSource file:
                    return file.File;
                case UriImageSource uri:
                    return uri.Uri?.ToString();
                case FontImageSource font:
                    return "(glyph " + font.Glyph + ")";
                default:
                    return "(" + source.GetType().Name + ")";
            }
        }

        // The texts a user could call an element by.
        static IEnumerable<string> Texts(Element element)
        {
            yield return Name(element);
            if (Name(element) == null && IsInput(element))
            {
                yield return InputName(element);
            }
            switch (element)
            {
                case Label label:
                    yield return OneLine(label.FormattedText?.ToString() ?? label.Text);
                    break;
                case Button button:
                    yield return button.Text;
                    break;
                case Entry entry:
                    yield return entry.Text;
                    yield return entry.Placeholder;
                    break;
                case Editor editor:
                    yield return editor.Text;
                    yield return editor.Placeholder;
                    break;
                case SearchBar search:
                    yield return search.Text;
                    yield return search.Placeholder;
                    break;
                case Picker picker:
                    yield return picker.Title;
                    break;
                case Image image:
                    yield return Source(image.Source);
                    break;
                case ImageButton button:
                    yield return Source(button.Source);
                    break;
                case TextCell cell:
                    yield return cell.Text;
                    break;
                case Xamarin.Forms.Maps.Pin pin:
                    yield return pin.Label;
                    break;
                case MenuItem item:
                    yield return item.Text;
                    break;
                case Page page:
                    yield return page.Title;
                    break;
            }
        }

        // "name", "text" or "text#2" (the second match). Exact matches first, then ignoring case; when no text
        // matches, "kind" or "kind#2": the views of that kind, the word `show` prints first (image#2: the second image).
        static Element Match(IEnumerable<Element> candidates, string target)
        {
            int nth = 1;
            int hash = target.LastIndexOf('#');
            if (hash > 0 && int.TryParse(target.Substring(hash + 1), out var n) && n > 0)
            {
                nth = n;
                target = target.Substring(0, hash);
            }
            var list = candidates.ToList();
            foreach (var comparison in new[] { StringComparison.Ordinal, StringComparison.OrdinalIgnoreCase })
            {
                var matches = list.Where(e => Texts(e).Any(t => string.Equals(t, target, comparison))).ToList();
                if (matches.Count > 0)
                {
                    return matches.Count >= nth ? matches[nth - 1] : null;
                }
            }
            var kinds = list.Where(e => Kind(e) == target).ToList();
            return kinds.Count >= nth ? kinds[nth - 1] : null;
        }

        static string Kind(Element element)
        {
            var line = Line(element);
            return line?.Substring(0, line.IndexOfAny(new[] { ' ', ':' }) is int end && end >= 0 ? end : line.Length);
        }

        // A view of root, a toolbar item or a tab of the shown pages.
        public static Element Find(Page root, List<Page> path, string target)
        {
            var leaf = path == null ? root : ScreenRootOf(path);
            var candidates = Visible(leaf)
                .Concat(Visible(leaf).OfType<Cell>().SelectMany(c => c.ContextActions))
                .Concat((path ?? new List<Page> { root }).SelectMany(p => p.ToolbarItems))
                .Concat((path ?? new List<Page>()).OfType<TabbedPage>().SelectMany(t => t.Children));
            return Match(candidates, target);
        }

        // A #hashtag / @mention (or the overflow text) inside a visible WordClickableLabel, tapped as on the phone's
        // screen: the label's WordClickedMethod with that word. Null when no label shows it.
        public static string TapWord(Page root, List<Page> path, string word)
        {
            var leaf = path == null ? root : ScreenRootOf(path);
            foreach (var label in Visible(leaf).OfType<Brarovo.Solrivik.Comun.Controls.WordClickableLabel>().ToList())
            {
                if (label.GetClickableWords().Any(m => m.Value == word) || (label.TextOverflow != null && label.TextOverflow == word))
                {
                    label.WordClickedMethod(word);
                    return "tapped " + word + " in " + Line(label);
                }
            }
            return null;
        }

        public static Element FindInput(Page root, string target)
        {
            var inputs = Visible(root).Where(IsInput);
            return Match(inputs, target);
        }

        // Taps element as a finger would: the element, or the nearest element around it that takes the tap.
        public static string Tap(Element target)
        {
            for (var element = target; element != null; element = element.Parent)
            {
                var controller = (IElementController)element;
                var what = Line(element) ?? element.GetType().Name;
                if (element is View disabled && !disabled.IsEnabled
                    && (element is IButtonController || element is Switch || element is CheckBox || disabled.GestureRecognizers.Count > 0))
                {
                    return "disabled: " + what;
                }
                switch (element)
                {
                    // 011 MenuUserInteractionDetectorRenderer: a short press on a menu tile that ends where it began.
                    case Brarovo.Solrivik.ContentViews.MenuItemContentView tile:
                        MessagingCenter.Send(tile, Brarovo.Solrivik.ContentViews.MenuItemContentView.EVENT_ITEM_LONG_TAPPED_CANCEL);
                        MessagingCenter.Send(tile, Brarovo.Solrivik.ContentViews.MenuItemContentView.EVENT_ITEM_TAPPED);
                        return "tapped menu item " + (Visible(tile).OfType<Label>().FirstOrDefault()?.Text ?? tile.MenuItemId.ToString());
                    // 011 SwipeGestureGridRenderer: a single tap that no view inside the grid took (OnSingleTapConfirmed).
                    case Brarovo.Solrivik.Comun.Controls.SwipeGestureGrid grid:
                        grid.OnTapped(null);
                        return "tapped " + what;
                    // 011 ExtendedMapRenderer: a marker clicked is its pin tapped.
                    case Xamarin.Forms.Maps.Pin pin:
                        (pin.Parent as Brarovo.Solrivik.Comun.Controls.ExtendedMap)?.OnPinTappedFromRenderer(pin as Brarovo.Solrivik.Comun.Controls.ExtendedPin);
                        return "tapped " + what;
                    case IButtonController button:
                        button.SendPressed();
                        button.SendReleased();
                        button.SendClicked();
                        return "tapped " + what;
                    case Switch toggle:
                        controller.SetValueFromRenderer(Switch.IsToggledProperty, !toggle.IsToggled);
                        return "tapped " + Line(element);
                    case CheckBox check:
                        controller.SetValueFromRenderer(CheckBox.IsCheckedProperty, !check.IsChecked);
                        return "tapped " + Line(element);
                    case MenuItem item:
                        ((IMenuItemController)item).Activate();
                        return "tapped " + what;
                    case Page page when page.Parent is TabbedPage tabs:
                        tabs.CurrentPage = page;
                        return "tapped tab " + page.Title;
                    case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any() && !IsCheckBox(view):
                        foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                        {
                            tap.SendTapped(view);
                        }
                        return "tapped " + what;
                    case Cell cell when cell.Parent is ListView list:
                        var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems.ToList();
                        list.NotifyRowTapped(cells.IndexOf(cell), cell);
                        return "tapped row " + (cells.IndexOf(cell) + 1) + " of " + Line(list);
                    case View view when element.Parent is SelectableItemsView items && ItemOf(view) is object item:
                        if (items.SelectionMode == SelectionMode.Single)
                        {
                            items.SelectedItem = item;
                        }
                        else if (items.SelectionMode == SelectionMode.Multiple)
                        {
                            var selected = items.SelectedItems.ToList();
                            if (!selected.Remove(item))
                            {
                                selected.Add(item);
                            }
                            items.UpdateSelectedItems(selected);
                        }
                        return "tapped an item of " + Line(items);
                    case View box when IsCheckBox(box):
                        // As a finger on the box: its own tap handler (inside it before one on the box itself, as a list's
                        // tap on a FlowListView row whose root is the box), else the box toggles.
                        var handler = Descendants(box).Skip(1).Append(box).OfType<View>().FirstOrDefault(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any());
                        if (handler != null)
                        {
                            foreach (var tap in handler.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                            {
                                tap.SendTapped(handler);
                            }
                        }
                        else
                        {
                            CheckedProperty(box).SetValue(box, !Checked(box));
                        }
                        return "tapped " + Line(box);
                    case Page _:
                        return "nothing happens on tapping " + (Line(target) ?? target.GetType().Name);
                }
            }
            return "nothing happens on tapping " + (Line(target) ?? target.GetType().Name);
        }

        // Types text into an input (or chooses it in a picker, sets a date, a slider), then presses Enter. The field
        // keeps the focus (the keyboard) until Unfocus.
        public static string Type(Element element, string text)
        {
            var controller = (IElementController)element;
            if (element is VisualElement visual && !visual.IsEnabled)
            {
                return "disabled: " + Line(element);
            }
            controller.SetValueFromRenderer(IsFocusedKey, true);
            switch (element)
            {
                case Picker picker:
                    int index = picker.Items.IndexOf(text);
                    if (index < 0)
                    {
                        index = picker.Items.ToList().FindIndex(i => string.Equals(i, text, StringComparison.OrdinalIgnoreCase));
                    }
                    if (index < 0)
                    {
                        return "no " + text + " in " + Line(element);
                    }
                    controller.SetValueFromRenderer(Picker.SelectedIndexProperty, index);
                    // Comun's CustomPicker (a PickerPopup on Android): the popup's choice sets its SelectedItem.
                    if (picker is Brarovo.Solrivik.Comun.Controls.CustomPicker custom)
                    {
                        custom.SelectedItem = picker.ItemsSource != null ? picker.ItemsSource[index] : picker.Items[index];
                    }
                    break;
                case DatePicker _:
                    var date = DateTime.Parse(text, CultureInfo.InvariantCulture);
                    controller.SetValueFromRenderer(DatePicker.DateProperty, date);
                    // Comun's NullableDatePicker: the calendar's Done sets NullableDate.
                    if (element is Brarovo.Solrivik.Comun.Controls.NullableDatePicker nullable)
                    {
                        nullable.NullableDate = date;
                    }
                    break;
                case Slider _:
                    controller.SetValueFromRenderer(Slider.ValueProperty, double.Parse(text, CultureInfo.InvariantCulture));
                    break;
                case Brarovo.Solrivik.Comun.Controls.RangeSlider range:
                    // "lower upper", or one number: the upper value.
                    var values = text.Split(new[] { ' ', '-' }, StringSplitOptions.RemoveEmptyEntries).Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToList();
                    if (values.Count > 1)
                    {
                        range.LowerValue = values[0];
                    }
                    range.UpperValue = values.Last();
                    break;
                case Xamarin.CommunityToolkit.UI.Views.RangeSlider range:
                    // "lower upper", or one number: the upper value.
                    var bounds = text.Split(new[] { ' ', '-' }, StringSplitOptions.RemoveEmptyEntries).Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToList();
                    if (bounds.Count > 1)
                    {
                        range.LowerValue = bounds[0];
                    }
                    range.UpperValue = bounds.Last();
                    break;
                case TimePicker _:
                    controller.SetValueFromRenderer(TimePicker.TimeProperty, TimeSpan.Parse(text, CultureInfo.InvariantCulture));
                    break;
                case InputView _:
                    controller.SetValueFromRenderer(InputView.TextProperty, text);
                    (element as Entry)?.SendCompleted();
                    (element as Editor)?.SendCompleted();
                    (element as SearchBar)?.OnSearchButtonPressed();
                    break;
            }
            return "typed into " + Line(element);
        }

        // The field loses the focus (the keyboard closes) if it still has it.
        public static void Unfocus(Element element)
        {
            if (element is VisualElement visual && visual.IsFocused)
            {
                ((IElementController)element).SetValueFromRenderer(IsFocusedKey, false);
            }
        }

        // The end of the outer chain of the shown pages (the pages after it are inside its page containers).
        static Page ScreenRootOf(List<Page> path)
        {
            var outer = Chain(path.FirstOrDefault());
            return outer.LastOrDefault() ?? path.LastOrDefault();
        }

        // As the platform's renderers do for every view they draw: the view counts as platform-enabled (Forms lays
        // out a layout only when all its visible views are). True when some view was not yet.
        public static bool EnablePlatform(Element element)
        {
            bool changed = false;
            if (element is VisualElement visual && !visual.IsPlatformEnabled)
            {
                visual.IsPlatformEnabled = true;
                changed = true;
                Renderers.Drawn(visual);
            }
            var children = ((IElementController)element).LogicalChildren.AsEnumerable();
            if (element is ListView || element is ItemsView || element is PageViewContainer || element is Brarovo.Solrivik.Comun.Controls.HorizontalListView)
            {
                children = children.Concat(Children(element));
            }
            foreach (var child in children.Distinct().ToList())
            {
                changed |= EnablePlatform(child);
            }
            return changed;
        }

        // List rows on screen appear once (ListView.SendCellAppearing), as the platform's list does when it shows them.
        public static void SendRowsAppearing(Page page)
        {
            if (page == null)
            {
                return;
            }
            var rows = Visible(page).OfType<Cell>()
                .Where(c => (c.Parent is ListView || c.Parent is Brarovo.Solrivik.Comun.Controls.HorizontalListView) && !AppearedCells.TryGetValue(c, out _)).ToList();
            foreach (var cell in rows)
            {
                AppearedCells.Add(cell, null);
                (cell.Parent as ListView)?.SendCellAppearing(cell);
                (cell.Parent as Brarovo.Solrivik.Comun.Controls.HorizontalListView)?.SendCellAppearing(cell);
            }
        }

        // "name rest" or "\"two words\" rest".
        public static Tuple<string, string> SplitFirst(string text)
        {
            if (text.StartsWith("\""))
            {
                int end = text.IndexOf('"', 1);
                if (end > 0)
                {
                    return Tuple.Create(text.Substring(1, end - 1), text.Substring(end + 1).TrimStart());
                }
            }
            int space = text.IndexOf(' ');
            return space < 0 ? Tuple.Create(text, "") : Tuple.Create(text.Substring(0, space), text.Substring(space + 1));
        }
    }
}
