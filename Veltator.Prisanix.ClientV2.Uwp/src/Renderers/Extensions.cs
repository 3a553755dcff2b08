/*
 * Releases the platform renderers of a visual element and everything beneath it. Each descendant
 * renderer is disposed and detached first, and the element's own renderer is handled last.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.UWP;

namespace Veltator.Prisanix.ClientV2.Uwp.Renderers
{
    public static class Extensions
    {
        internal static void Cleanup(this VisualElement self)
        {
            if (self == null)
               throw new ArgumentNullException("self");
            // The element's own renderer is read before the loop and disposed only after its
            // descendants. Child renderers are therefore released before the parent's.
            var selfRenderer = Platform.GetRenderer(self);
            foreach (Element descendant in self.Descendants())
            {
                var visual = descendant as VisualElement;
                if (visual == null)
                    continue;
                IVisualElementRenderer renderer = Platform.GetRenderer(visual);
                if (renderer == null)
                    continue;
                renderer.Dispose();
                // Clearing the attached renderer means a later GetRenderer on this element returns
                // null.
                Platform.SetRenderer(visual, null);
            }

            if (selfRenderer != null)
            {
                selfRenderer.Dispose();
                Platform.SetRenderer(self, null);
            }
        }
    }
}
