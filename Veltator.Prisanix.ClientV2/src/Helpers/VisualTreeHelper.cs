/*
 * Extension methods that search a Xamarin.Forms element tree in both directions. GetParent climbs
 * Parent links and returns the element itself or its nearest ancestor of type T, or null when
 * there is none. GetChildren finds a Content or Children property by reflection. It lazily yields
 * every descendant of type T depth-first, each match before its own descendants.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Xamarin.Forms;

namespace Veltator.Prisanix.ClientV2.Helpers
{
    public static class VisualTreeHelper
    {
        public static T GetParent<T>(this Element element) where T : Element
        {
            var retval = default(T);
            // The element itself counts as a match, so calling this on a T returns that element,
            // not an ancestor.
            if (element is T)
            {
                retval = element as T;
            }
            else
            {
                if (element.Parent != null)
                {
                    return GetParent<T>(element.Parent);
                }
            }
            return retval;
        }

        public static IEnumerable<T> GetChildren<T>(this Element element) where T : Element
        {
            // GetRuntimeProperties includes inherited and non-public properties, so any element
            // exposing Content or Children under those names is walked.
            IEnumerable<PropertyInfo> properties = element.GetType().GetRuntimeProperties();
            var contentProperty = properties.FirstOrDefault(w => w.Name == "Content");
            // Content takes precedence: when that property exists, Children is never checked, and
            // null or non-Element content yields nothing.
            if (contentProperty != null)
            {
                var content = contentProperty.GetValue(element) as Element;
                if (content != null)
                {
                    if (content is T)
                    {
                        yield return content as T;
                    }
                    foreach (var child in content.GetChildren<T>())
                    {
                        yield return child;
                    };
                }
                yield break;
            }
            else
            {
                var childrenProperty = properties.FirstOrDefault(w => w.Name == "Children");
                if (childrenProperty != null)
                {
                    // Items that aren't Elements are skipped together with their subtrees; an
                    // element with neither property yields nothing.
                    var children = childrenProperty.GetValue(element) as IEnumerable;
                    foreach (var child in children)
                    {
                        var childVisualElement = child as Element;
                        if (childVisualElement != null)
                        {
                            if (childVisualElement is T)
                            {
                                yield return childVisualElement as T;
                            }
                            foreach (var childVisual in childVisualElement.GetChildren<T>())
                            {
                                yield return childVisual;
                            };
                        }
                    }
                    yield break;
                }
            }
        }
    }
}
