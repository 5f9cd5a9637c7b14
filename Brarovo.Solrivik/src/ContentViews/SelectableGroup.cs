using System.Linq;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ContentViews
{
    public class SelectableGroup : Grid
    {
        /// <summary>
        /// Obtiene o establece el número máximo de elementos seleccionables que pueden
        /// estar seleccionados. Cero es sin límite.
        /// </summary>
        public int MaximumSelectedItems
        {
            get => (int)GetValue(MaximumSelectedItemsProperty);
            set => SetValue(MaximumSelectedItemsProperty, value);
        }

        /// <summary>
        /// Identifica la <see cref="BindableProperty"/> de la propiedad <see cref="MaximumSelectedItems"/>.
        /// </summary>
        public static readonly BindableProperty MaximumSelectedItemsProperty =
            BindableProperty.Create(nameof(MaximumSelectedItems), typeof(int),
                    typeof(SelectableGroup), 0, BindingMode.TwoWay);

        /// <summary>
        /// Gestiona el cambio de estado de un control.
        /// </summary>
        public void OnCheckedChanged(InetRadioButton selectableControl)
        {
            // Acts only when the control is unchecked, so picking a control that is already chosen
            // changes nothing and cannot clear it.
            if (!selectableControl.IsChecked)
            {
                selectableControl.IsChecked = true;
                // Others are matched by Identifier, so any child sharing the chosen control's
                // Identifier stays checked. Only direct children that implement ISelectableControl
                // are cleared.
                var checkableElements = this.Children.OfType<ISelectableControl>()
                    .Where(c => c.Identifier != selectableControl.Identifier);

                foreach (var checkableElement in checkableElements)
                {
                    checkableElement.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Indica si es posible seleccionar un nuevo elemento.
        /// </summary>
        private bool CanSelectOneMore()
        {
            var checkableElements = this.Children.OfType<ISelectableControl>();
            // Zero means no limit and always allows one more. With a maximum of 2, two checked
            // children give false and one gives true.
            return this.MaximumSelectedItems != 0
                ? checkableElements.Count(s => s.IsChecked) < this.MaximumSelectedItems
                : true;
        }
    }
}
