/*
 * Routing effect for long presses, paired with two attached properties, Command and
 * CommandParameter. Their values are stored on the view they are set on, not on the effect
 * instance, so one effect type can serve many views.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace Cytanix.CustomControls
{
    public class LongPressedEffect : RoutingEffect
    {

        /// <summary>
        /// Resolves to a platform effect registered under the group Xamarin with the name
        /// LongPressedEffect; if no such effect is registered, the effect has no platform
        /// behaviour.
        /// </summary>
        public LongPressedEffect()
            : base("Xamarin.LongPressedEffect")
        {
        }

        public static readonly BindableProperty CommandProperty = BindableProperty.CreateAttached("Command", typeof(ICommand), typeof(LongPressedEffect), null);

        /// <summary>
        /// Returns null when no command has been set on the view.
        /// </summary>
        public static ICommand GetCommand(BindableObject view)
        {
            return (ICommand)view.GetValue(LongPressedEffect.CommandProperty);
        }

        public static void SetCommand(BindableObject view, ICommand value)
        {
            view.SetValue(LongPressedEffect.CommandProperty, value);
        }

        /// <summary>
        /// Defaults to null; it is stored separately from CommandProperty.
        /// </summary>
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.CreateAttached("CommandParameter", typeof(object), typeof(LongPressedEffect), null);

        public static object GetCommandParameter(BindableObject view)
        {
            return view.GetValue(CommandParameterProperty);
        }

        public static void SetCommandParameter(BindableObject view, object value)
        {
            view.SetValue(CommandParameterProperty, value);
        }
    }
}
