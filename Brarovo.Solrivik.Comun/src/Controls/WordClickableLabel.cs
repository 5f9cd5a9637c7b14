/*
 * A Label that marks words in its Text as clickable or highlighted and sends clicks to bound
 * commands. GetClickableWords scans Text for tokens starting with # or @ and keeps those that are
 * hashtags or appear in ClickableWords, while GetRemarkableWords returns the words to highlight.
 * WordClickedMethod takes a clicked word and sends it to the overflow command when it equals
 * TextOverflow, or otherwise wraps it as a ClickableWord for LinkClickedCommand. Nothing in the
 * class calls these three methods itself; they serve whatever draws the text and reports taps.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class WordClickableLabel : Label
    {
        /// <summary>
        /// Every bindable property here except the commands and their parameter defaults to OneWayToSource. A binding without an explicit
        /// mode therefore pushes the control's value to the source.
        /// </summary>
        public static readonly BindableProperty ClickableWordsProperty = BindableProperty.Create(
            nameof(ClickableWords),
            typeof(IEnumerable<ClickableWord>),
            typeof(WordClickableLabel),
            default(IEnumerable<ClickableWord>),
            BindingMode.OneWayToSource);

        public static readonly BindableProperty RemarkableWordsProperty = BindableProperty.Create(
            nameof(RemarkableWords),
            typeof(IEnumerable<RemarkableWord>),
            typeof(WordClickableLabel),
            default(IEnumerable<RemarkableWord>),
            BindingMode.OneWayToSource);

        public static readonly BindableProperty LinesProperty = BindableProperty.Create(
            nameof(Lines),
            typeof(int),
            typeof(WordClickableLabel),
            default(int),
            BindingMode.OneWayToSource);

        /// <summary>
        /// Defaults to the default value of Label's TextColorProperty, not to this label's current
        /// TextColor.
        /// </summary>
        public static readonly BindableProperty LinkTextColorProperty = BindableProperty.Create(
            nameof(LinkTextColor),
            typeof(Color),
            typeof(WordClickableLabel),
            TextColorProperty.DefaultValue,
            BindingMode.OneWayToSource);

        /// <summary>
        /// Defaults to the default value of Label's FontFamilyProperty.
        /// </summary>
        public static readonly BindableProperty LinkFontFamilyProperty = BindableProperty.Create(
            nameof(LinkTextColor), // This is intended the same name as LinkTextColorProperty, because it's the same entity, a link info.
            typeof(string),
            typeof(WordClickableLabel),
            FontFamilyProperty.DefaultValue,
            BindingMode.OneWayToSource);

        public static readonly BindableProperty RemarkableFontFamilyProperty = BindableProperty.Create(
            nameof(LinkTextColor), // This is intended the same name as LinkTextColorProperty, because it's the same entity, a link info.
            typeof(string),
            typeof(WordClickableLabel),
            FontFamilyProperty.DefaultValue,
            BindingMode.OneWayToSource);

        /// <summary>
        /// Read by WordClickedMethod, which asks CanExecute before Execute; while it is null a link
        /// click does nothing.
        /// </summary>
        public static readonly BindableProperty LinkClickedCommandProperty = BindableProperty.Create(
            nameof(LinkClickedCommand),
            typeof(ICommand),
            typeof(WordClickableLabel),
            default(ICommand),
            BindingMode.OneWay);

        public static readonly BindableProperty TextOverflowClickedCommandProperty = BindableProperty.Create(
            nameof(TextOverflowClickedCommand),
            typeof(ICommand),
            typeof(WordClickableLabel),
            default(ICommand),
            BindingMode.OneWay);

        /// <summary>
        /// Typed as object with a null default; while it is null, WordClickedMethod passes the
        /// clicked word itself as the parameter.
        /// </summary>
        public static readonly BindableProperty TextOverflowClickedCommandParameterProperty = BindableProperty.Create(
            nameof(TextOverflowClickedCommandParameter),
            typeof(object),
            typeof(WordClickableLabel),
            default(ICommand),
            BindingMode.OneWay);

        public IEnumerable<ClickableWord> ClickableWords
        {
            get { return (IEnumerable<ClickableWord>)GetValue(ClickableWordsProperty); }
            set { SetValue(ClickableWordsProperty, value); }
        }

        public IEnumerable<RemarkableWord> RemarkableWords
        {
            get { return (IEnumerable<RemarkableWord>)GetValue(RemarkableWordsProperty); }
            set { SetValue(RemarkableWordsProperty, value); }
        }

        public int Lines
        {
            get { return (int)GetValue(LinesProperty); }
            set { SetValue(LinesProperty, value); }
        }

        public Color LinkTextColor
        {
            get { return (Color)GetValue(LinkTextColorProperty); }
            set { SetValue(LinkTextColorProperty, value); }
        }

        public string LinkFontFamily
        {
            get { return (string)GetValue(LinkFontFamilyProperty); }
            set { SetValue(LinkFontFamilyProperty, value); }
        }

        public string RemarkableFontFamily
        {
            get { return (string)GetValue(RemarkableFontFamilyProperty); }
            set { SetValue(RemarkableFontFamilyProperty, value); }
        }

        public ICommand LinkClickedCommand
        {
            get { return (ICommand)GetValue(LinkClickedCommandProperty); }
            set { SetValue(LinkClickedCommandProperty, value); }
        }

        public ICommand TextOverflowClickedCommand
        {
            get { return (ICommand)GetValue(TextOverflowClickedCommandProperty); }
            set { SetValue(TextOverflowClickedCommandProperty, value); }
        }

        public object TextOverflowClickedCommandParameter
        {
            get { return GetValue(TextOverflowClickedCommandParameterProperty); }
            set { SetValue(TextOverflowClickedCommandParameterProperty, value); }
        }

        /// <summary>
        /// A plain CLR property, not bindable, so it can't be set through a binding; null or empty
        /// turns off the overflow branch of WordClickedMethod.
        /// </summary>
        public string TextOverflow { get; set; }

        /// <summary>
        /// Example: with TextOverflow "more" and an overflow command set, clicking "more" runs that
        /// command with TextOverflowClickedCommandParameter, or with "more" if the parameter is
        /// null, and returns; any other word takes the link path.
        /// </summary>
        public void WordClickedMethod(string word)
        {
            // When TextOverflowClickedCommand is null, a word equal to TextOverflow falls through
            // and is treated as a link.
            if (!string.IsNullOrEmpty(TextOverflow) && word == TextOverflow && TextOverflowClickedCommand != null)
            {
                TextOverflowClickedCommand?.Execute(TextOverflowClickedCommandParameter ?? word);
                return;
            }

            // Takes the first ClickableWord whose Text equals the word exactly through the
            // null-safe static object.Equals; with no match or no list, a new ClickableWord is
            // built from the word, so the command never receives null.
            var clickableWord = ClickableWords?.FirstOrDefault(c => Equals(c.Text, word)) ?? new ClickableWord(word);

            // CanExecute gets the same ClickableWord that Execute receives; if it returns false
            // the click is dropped without notice.
            if (LinkClickedCommand != null && LinkClickedCommand.CanExecute(clickableWord))
            {
                LinkClickedCommand.Execute(clickableWord);
            }
        }

        public IList<Match> GetClickableWords()
        {
            // Group 1 is the # or @ prefix; group 2 is one or more characters outside the excluded
            // set of whitespace, punctuation, brackets and symbols, so a token ends at the first
            // such character.
            string regex = "(#|@)([^ \\.\\?\\!\\r\\n\\t\\(\\)\\[\\]#,@\\-\\¡\\¿\\{\\}\\€\\$\\%\\=\\*\\+\\“\\·\\/\\‘\\£\\|\\;\\:\\<\\>\\^\\`\\¨\\´\\~\\x00\\x1F\\x7F\\xA0]+)";

            // A null Text is scanned as an empty string and yields an empty list.
            return Regex.Matches(Text ?? string.Empty, regex)
                .Cast<Match>()
                .Where(IsHashtagOrClickableWord)
                .ToList();
        }

        /// <summary>
        /// Returns a new list copy, or null rather than an empty list when RemarkableWords is
        /// unset.
        /// </summary>
        public IList<RemarkableWord> GetRemarkableWords()
        {
            return RemarkableWords?.ToList();
        }

        /// <summary>
        /// match.Value includes the leading # or @, so a ClickableWord's Text must carry that
        /// prefix to match. The hashtag test runs first; entries with null or empty Text are
        /// skipped, and with ClickableWords null only tokens passing IsHashtagText are kept.
        /// </summary>
        private bool IsHashtagOrClickableWord(Match match)
        {
            if (match.Value.IsHashtagText())
            {
                return true;
            }
            else if (ClickableWords != null)
            {
                return ClickableWords.Where(c => !string.IsNullOrEmpty(c.Text)).Any(c => c.Text.IsEqual(match?.Value));
            }
            return false;
        }
    }
}
