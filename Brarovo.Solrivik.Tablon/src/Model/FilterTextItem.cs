/*
 * A free-text search filter: the typed text lives in SelectedOption.Value, is sent as UrlValue and
 * is bound to an entry view. InitialValue is what Clean brings the text back to.
 */
using System.Linq;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Tablon.Behaviors;
using Brarovo.Solrivik.Tablon.ContentViews;
using Brarovo.Solrivik.Tablon.Service.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.Model
{
    public class FilterTextItem : FilterItemBase
    {
        public string InitialValue { get; set; }

        public FilterTextItem() : base()
        {
        }

        public FilterTextItem(Field field) : base(field)
        {
            // OptionItemEmpty builds a new instance on each access, so editing this Value doesn't
            // affect any other filter.
            SelectedOption = OptionItem.OptionItemEmpty;
        }

        public FilterTextItem(Field field, string initialValue) : this(field)
        {
            SelectedOption.Value = initialValue;
            InitialValue = initialValue;
        }

        public override string UrlValue => SelectedOption?.Value;

        public override void Clean()
        {
            SelectedOption.Value = InitialValue ?? OptionItem.OptionItemEmpty.Value;
        }

        public override void SetInitialValue(OptionItem initialValue)
        {
            // The text is taken from the option's Key, not its Value.
            InitialValue = initialValue.Key;
            Clean();
        }

        public override View GetView()
        {
            var entryView = new TBEntry
            {
                BindingContext = this
            };
            // The entry edits the nested SelectedOption.Value path, so SelectedOption must stay
            // non-null.
            entryView.SetBinding(TBEntry.TextProperty, $"{nameof(SelectedOption)}.{nameof(OptionItem.Value)}");
            entryView.SetBinding(TBEntry.PlaceholderProperty, nameof(Description));
            (entryView.Behaviors.FirstOrDefault(x => x is TitleAnimationBehavior) as TitleAnimationBehavior)
                      .InitializeSize();
            return entryView;
        }
    }
}
