// Stand-in for Prism.Forms' Prism.Common: the application provider, the navigation path parser
// and the helper that calls an interface on a view and on its view model.
using System;
using Prism.Navigation;
using Prism.Services.Dialogs;
using Xamarin.Forms;

namespace Prism.Common
{
    public interface IApplicationProvider
    {
        Page MainPage { get; set; }
    }

    public class ApplicationProvider : IApplicationProvider
    {
        public Page MainPage
        {
            get => Application.Current.MainPage;
            set => Application.Current.MainPage = value;
        }
    }

    public static class UriParsingHelper
    {
        /// <summary>
        /// "Name?a=1" gives "Name".
        /// </summary>
        public static string GetSegmentName(string segment)
        {
            return segment.Split('?')[0].Trim('/');
        }

        public static INavigationParameters GetSegmentParameters(string segment, INavigationParameters parameters)
        {
            return Merge(new NavigationParameters(GetQuery(segment)), parameters);
        }

        public static IDialogParameters GetSegmentParameters(string segment, IDialogParameters parameters)
        {
            return Merge(new DialogParameters(GetQuery(segment)), parameters);
        }

        private static string GetQuery(string segment)
        {
            var index = segment.IndexOf('?');
            return index < 0 ? "" : segment.Substring(index + 1);
        }

        private static T Merge<T>(T target, IParameters source) where T : IParameters
        {
            if (source != null)
            {
                foreach (var entry in source)
                    target.Add(entry.Key, entry.Value);
            }
            return target;
        }
    }

    public static class PageUtilities
    {
        /// <summary>
        /// Calls the action on the view if it implements T, then on its BindingContext if that does.
        /// </summary>
        public static void InvokeViewAndViewModelAction<T>(object view, Action<T> action) where T : class
        {
            if (view is T viewAsT)
                action(viewAsT);
            if (view is BindableObject bindable && bindable.BindingContext is T viewModel && !ReferenceEquals(viewModel, view))
                action(viewModel);
        }
    }
}
