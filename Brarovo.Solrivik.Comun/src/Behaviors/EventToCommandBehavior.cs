/*
 * Attaching looks up, by reflection, the public event whose name EventName holds on the view's
 * runtime type. It then subscribes a delegate built from the private OnEvent method, and detaching
 * removes that same delegate. Each time the event fires, the command is asked CanExecute with the
 * bound parameter before Execute runs.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Behaviors
{
    /// <summary>
    /// Runs Command, with CommandParameter, each time the attached view raises the event named by
    /// EventName.
    /// </summary>
    public class EventToCommandBehavior : BehaviorBase<View>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior), null);

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior), null);

        private EventInfo eventInfo;
        private Delegate eventHandler;

        public string EventName
        {
            get { return (string)GetValue(EventNameProperty); }
            set { SetValue(EventNameProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            // EventName is read only here, so it must be set before the behavior is attached;
            // changing it later does not move the handler. When the view type has no such event,
            // the behavior stays attached and does nothing.
            eventInfo = bindable.GetType().GetRuntimeEvent(EventName);
            if (eventInfo == null)
            {
                return;
            }

            // OnEvent's (object, EventArgs) signature can bind to any event handler type whose
            // argument derives from EventArgs. The delegate is kept so this exact instance can be
            // removed on detach.
            eventHandler = GetType().GetTypeInfo().GetDeclaredMethod(nameof(OnEvent)).CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(bindable, eventHandler);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            // When attaching found no event, eventInfo is null and there is nothing to remove.
            eventInfo?.RemoveEventHandler(bindable, eventHandler);
            base.OnDetachingFrom(bindable);
        }

        private void OnEvent(object sender, EventArgs e)
        {
            // The sender and event args are dropped; the command only ever gets the bound
            // CommandParameter.
            if (Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }
        }
    }
}
