/*
 * Gives Xamarin.Forms buttons on UWP a named XAML style chosen by their ButtonType. After the base
 * renderer creates the native Button, the element's type selects one style key from the
 * application resources. That style is then assigned to the native control, so the look comes from
 * the app's resource dictionary and not from this code.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Veltator.Prisanix.ClientV2.UI.Renderers;
using Veltator.Prisanix.ClientV2.Common;
using Xamarin.Forms.Platform.UWP;

namespace Veltator.Prisanix.ClientV2.Uwp.Renderers
{
    public class CustomButtonRenderer : ButtonRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Button> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                Button control = Control;

                // The style keys must exist in Application.Current.Resources, because each case
                // reads its key with the indexer and casts the result to Style.
                ResourceDictionary resources = Application.Current.Resources;
                Style style;

                CustomButton btn = e.NewElement as CustomButton;

                // Each known type maps to a style with a matching name. An unlisted type falls to
                // the default branch and uses SecondaryButton.
                switch (btn.ButtonType)
                {
                    case CustomButtonType.Primary:
                        style = (Style)resources["PrimaryButton"];
                        break;
                    case CustomButtonType.Secondary:
                        style = (Style)resources["SecondaryButton"];
                        break;
                    case CustomButtonType.Danger:
                        style = (Style)resources["DangerButton"];
                        break;
                    case CustomButtonType.Registracija:
                        style = (Style)resources["RegistracijaButton"];
                        break;
                    case CustomButtonType.Prijava:
                        style = (Style)resources["PrijavaButton"];
                        break;
                    case CustomButtonType.Demo:
                        style = (Style)resources["DemoButton"];
                        break;
                    case CustomButtonType.Prime:
                        style = (Style)resources["PrimeButton"];
                        break;
                    case CustomButtonType.Green:
                        style = (Style)resources["GreenButton"];
                        break;
                    case CustomButtonType.Orange:
                        style = (Style)resources["OrangeButton"];
                        break;
                    default:
                        style = (Style)resources["SecondaryButton"];
                        break;
                }

                // The whole native Style is replaced. Any style the base renderer applied before
                // this point is overwritten.
                control.Style = style;
            }
        }
    }
}
