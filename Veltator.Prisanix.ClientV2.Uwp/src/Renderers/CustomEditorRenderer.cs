/*
 * Adapts a multi-line editor on UWP. It applies the "WhiteFocusTextbox" style, turns off spell
 * checking and always shows the vertical scroll bar. It also answers the shared CustomEditor's
 * scroll-to-top request.
 */
using Veltator.Prisanix.ClientV2.UI.Renderers;
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Xamarin.Forms.Platform.UWP;

namespace Veltator.Prisanix.ClientV2.Uwp.Renderers
{
    public class CustomEditorRenderer : EditorRenderer
    {
        private CustomEditor customEditor;
        private TextBox native;

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Editor> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                customEditor = e.NewElement as CustomEditor;
                customEditor.ScrollToTopRequested += customEditor_ScrollToTopRequested;
                var style = (Style)Application.Current.Resources["WhiteFocusTextbox"];
                Control.Style = style;
            }

            if (Control != null)
            {
                native = Control;
                native.IsSpellCheckEnabled = false;
                ScrollViewer.SetVerticalScrollBarVisibility(native, ScrollBarVisibility.Visible);
            }


        }

        /// <summary>
        /// Moving the caret to the start makes the TextBox bring that position into view.
        /// </summary>
        private void customEditor_ScrollToTopRequested(object sender, EventArgs e)
        {
            // See https://stackoverflow.com/questions/34283214/uwp-xaml-how-to-set-textbox-scroll-position-to-the-top
            native.Select(0, 0);
        }

        /// <summary>
        /// Unhooks the element's event, so the element no longer holds a delegate to this disposed
        /// renderer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            customEditor.ScrollToTopRequested -= customEditor_ScrollToTopRequested;
        }
    }
}
