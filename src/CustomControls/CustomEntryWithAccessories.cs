/*
 * Defines an Entry subclass with two bindable properties: an accessory view and a person-ID
 * accessory icon string, both null by default. It also has a plain command property and a public
 * delegate field for accessory taps. Two methods toggle or set private flags for secure text entry
 * and for showing a clear button.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace Cytanix.CustomControls
{
    // Necessary to support doubleclick on clearbutton
    public delegate void AccesoryViewTappedDelegate();

    public class CustomEntryWithAccesories : Entry
    {
        #region Properties

        /// <summary>
        /// Backed by the bindable-property system, so XAML can bind or style it; the registered
        /// name matches the CLR wrapper below.
        /// </summary>
        public static readonly BindableProperty AccessoryViewProperty =
        BindableProperty.Create(propertyName: "AccessoryView",
                                returnType: typeof(View),
                                declaringType: typeof(CustomEntryWithAccesories),
                                defaultValue: null);

        public View AccessoryView
        {
            get { return (View)GetValue(AccessoryViewProperty); }
            set { SetValue(AccessoryViewProperty, value); }
        }


        //				PersonIDAccessoryIcon

        public static readonly BindableProperty PersonIDAccessoryIconProperty =
        BindableProperty.Create(propertyName: "PersonIDAccessoryIcon",
                                returnType: typeof(string),
        declaringType: typeof(CustomEntryWithAccesories),
                                defaultValue: null);

        public string PersonIDAccessoryIcon
        {
            get { return (string)GetValue(PersonIDAccessoryIconProperty); }
            set { SetValue(PersonIDAccessoryIconProperty, value); }
        }

        /// <summary>
        /// Ordinary auto-property, not bindable, so assigning it raises no property-changed
        /// notification.
        /// </summary>
        public ICommand TapCommand
        {
            get;
            set;
        }


        #endregion
        #region Fields

        bool isSecure;
        bool isClearView;

        public AccesoryViewTappedDelegate AccessoryTappedDelegate;
        #endregion
        #region Methods
        /// <summary>
        /// Each call inverts the flag, so two calls restore the previous state.
        /// </summary>
        public void SwitchSecureTextEntryState()
        {
            isSecure = !isSecure;
        }

        /// <summary>
        /// Only sets the flag to true; nothing here sets it back.
        /// </summary>
        public void showClearButton()
        {
            isClearView = true;
        }

        #endregion
    }
}
