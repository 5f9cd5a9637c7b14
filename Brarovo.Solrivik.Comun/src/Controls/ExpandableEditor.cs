/*
 * An editor with the borderless effect that re-measures itself on each text change and exposes
 * cursor handling as bindable delegates plus a command. CursorPosition reads the position and
 * SetCursorPosition writes it, both through functions supplied from outside, and CursorChanged
 * runs the bound command.
 */
using System;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Effects;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class ExpandableEditor : Editor
    {
        public bool IsUnfocusable { get; set; }
        public static readonly BindableProperty CursorPositionProperty =
            BindableProperty.Create(nameof(CursorPosition), typeof(Func<int>), typeof(ExpandableEditor), null, BindingMode.OneWay);

        public static readonly BindableProperty SetCursorPositionProperty =
            BindableProperty.Create(nameof(CursorPosition), typeof(Action<int>), typeof(ExpandableEditor), null, BindingMode.OneWay);

        public static readonly BindableProperty CursorChangedCommandProperty =
            BindableProperty.Create(nameof(CursorChangedCommand), typeof(ICommand), typeof(ExpandableEditor), defaultBindingMode: BindingMode.OneWay);

        public Func<int> CursorPosition
        {
            get { return (Func<int>)GetValue(CursorPositionProperty); }
            set { SetValue(CursorPositionProperty, value); }
        }

        public Action<int> SetCursorPosition
        {
            get { return (Action<int>)GetValue(SetCursorPositionProperty); }
            set { SetValue(SetCursorPositionProperty, value); }
        }

        public ICommand CursorChangedCommand
        {
            get { return (ICommand)GetValue(CursorChangedCommandProperty); }
            set { SetValue(CursorChangedCommandProperty, value); }
        }

        public ExpandableEditor()
        {
            Effects.Add(new BorderlessEditorEffect());
            // Invalidating the measure on each TextChanged lets layout recompute the editor's size
            // as lines are added or removed; the finalizer detaches this handler.
            TextChanged += OnTextChanged;
        }

        ~ExpandableEditor()
        {
            TextChanged -= OnTextChanged; ;
        }

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            InvalidateMeasure();
        }


        public void CursorChanged()
        {
            // Executes the command with a null parameter without checking CanExecute, and does
            // nothing when no command is bound.
            if (CursorChangedCommand != null)
                CursorChangedCommand.Execute(null);
        }
    }
}
