/*
 * Extends a placeholder editor with its own focus events and focus flag, a remeasure on every text
 * change, and bindable hooks for cursor handling. The constructor wires the base focus events to
 * OnFocusedChange, which records IsFocused and re-raises the hidden Focused or Unfocused event
 * with this editor as sender. It also wires TextChanged to InvalidateMeasure. Cursor reading,
 * setting and change notification come from outside as delegates and a command; CursorChanged only
 * runs the command.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class InStoriesPlaceholderEditor : PlaceholderEditor
    {
        #region Constantes

        /// <summary>
        /// Stores a delegate rather than a number, so reading the cursor means invoking whatever
        /// Func&lt;int&gt; was assigned; it is null by default.
        /// </summary>
        public static readonly BindableProperty CursorPositionProperty = BindableProperty.Create(nameof(CursorPosition), typeof(Func<int>), typeof(InStoriesPlaceholderEditor), null, BindingMode.TwoWay);
        public static readonly BindableProperty SetCursorPositionProperty = BindableProperty.Create(nameof(CursorPosition), typeof(Action<int>), typeof(InStoriesPlaceholderEditor), null, BindingMode.TwoWay);
        public static readonly BindableProperty CursorChangedCommandProperty = BindableProperty.Create(nameof(CursorChangedCommand), typeof(ICommand), typeof(InStoriesPlaceholderEditor), null, BindingMode.TwoWay);

        #endregion

        #region Eventos

        /// <summary>
        /// These hide the base events, so only handlers attached through this type receive the
        /// re-raised calls from OnFocusedChange.
        /// </summary>
        public new event EventHandler<FocusEventArgs> Focused;
        public new event EventHandler<FocusEventArgs> Unfocused;

        #endregion

        #region Propiedades

        /// <summary>
        /// Hides the base flag and is written only by OnFocusedChange from the event arguments.
        /// </summary>
        public new bool IsFocused { get; private set; }
        public bool IsUnfocusable { get; set; }

        public Func<int> CursorPosition { get => (Func<int>)GetValue(CursorPositionProperty); set => SetValue(CursorPositionProperty, value); }
        public Action<int> SetCursorPosition { get => (Action<int>)GetValue(SetCursorPositionProperty); set => SetValue(SetCursorPositionProperty, value); }
        public ICommand CursorChangedCommand { get => (ICommand)GetValue(CursorChangedCommandProperty); set => SetValue(CursorChangedCommandProperty, value); }

        #endregion

        #region Constructores

        public InStoriesPlaceholderEditor()
        {
            base.Focused += OnFocusedChange;
            base.Unfocused += OnFocusedChange;
            TextChanged += OnTextChanged;
        }

        ~InStoriesPlaceholderEditor()
        {
            Focused -= OnFocusedChange;
            Unfocused -= OnFocusedChange;
            TextChanged -= OnTextChanged;
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Runs only on Android and is posted to the main thread. Non-empty text is changed twice,
        /// for example "Hi" to "Hi " and back to "Hi", so TextChanged fires twice and each time
        /// triggers a remeasure; null or empty text is left alone.
        /// </summary>
        public void FixAndroidTextWrapping()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (!string.IsNullOrEmpty(Text))
                    {
                        var baseText = Text;
                        Text = baseText + " ";
                        Text = baseText;
                    }
                });
            }
        }

        /// <summary>
        /// Exactly one of the two events is raised, chosen by e.IsFocused, after the flag is
        /// updated so handlers already see the new state.
        /// </summary>
        public void OnFocusedChange(object sender, FocusEventArgs e)
        {
            IsFocused = e.IsFocused;

            if (e.IsFocused)
            {
                Focused?.Invoke(this, e);
            }
            else
            {
                Unfocused?.Invoke(this, e);
            }
        }

        /// <summary>
        /// Passes no parameter; nothing happens if no command is bound.
        /// </summary>
        public void CursorChanged()
        {
            CursorChangedCommand?.Execute(null);
        }

        /// <summary>
        /// Invalidating the measure lets the editor's size be recomputed as the text grows or
        /// shrinks.
        /// </summary>
        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            InvalidateMeasure();
        }

        #endregion
    }
}
