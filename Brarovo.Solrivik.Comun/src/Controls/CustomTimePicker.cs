/*
 * A time picker that attaches a borderless editor effect to itself when constructed.
 */
using Xamarin.Forms;
using Brarovo.Solrivik.Comun.Effects;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class CustomTimePicker: TimePicker
    {
        public CustomTimePicker () : base()
        {
            Effects.Add(new BorderlessEditorEffect());
        }
    }
}
