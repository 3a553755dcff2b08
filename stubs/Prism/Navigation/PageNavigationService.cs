// Stand-in for Prism.Forms' Prism.Navigation.PageNavigationService: navigation by registered page
// names ("X", "NavigationPage/X", "/NavigationPage/X"), back and back to root, with the
// IInitialize, INavigationAware and IDestructible callbacks on pages and their view models.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Common;
using Prism.Ioc;
using Prism.Mvvm;
using Xamarin.Forms;

namespace Prism.Navigation
{
    public class PageNavigationService : INavigationService
    {
        private readonly IContainerProvider _container;
        private readonly IApplicationProvider _applicationProvider;

        public PageNavigationService(IContainerProvider container, IApplicationProvider applicationProvider)
        {
            _container = container;
            _applicationProvider = applicationProvider;
        }

        /// <summary>
        /// The page this service navigates from (the view model's own page); when null, the page
        /// on top: the last modal page, then down through navigation, flyout and tabbed pages.
        /// </summary>
        public Page Page { get; set; }

        private Page FromPage => Page ?? GetCurrentPage();

        internal static INavigationService ForPage(IContainerProvider container, Page page)
        {
            var navigationService = container.Resolve<INavigationService>();
            if (navigationService is PageNavigationService pageNavigationService)
                pageNavigationService.Page = page;
            return navigationService;
        }

        public Task<INavigationResult> NavigateAsync(string name)
        {
            return NavigateAsync(name, null);
        }

        /// <summary>
        /// A path starting with "/" replaces the main page; otherwise each segment is pushed from
        /// the previous one: onto its navigation page, as the detail of a flyout page, or modally.
        /// Each new page is initialized before it is shown; then the page left is told
        /// OnNavigatedFrom and the new ones OnNavigatedTo.
        /// </summary>
        public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters)
        {
            return Run(async () =>
            {
                parameters = parameters ?? new NavigationParameters();
                var leaving = GetShownPages(FromPage);
                var oldMainPage = name.StartsWith("/") ? _applicationProvider.MainPage : null;
                var parent = oldMainPage == null ? FromPage : null;
                var shown = new List<KeyValuePair<Page, INavigationParameters>>();
                foreach (var segment in name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var page = CreatePage(UriParsingHelper.GetSegmentName(segment));
                    var segmentParameters = UriParsingHelper.GetSegmentParameters(segment, parameters);
                    PageUtilities.InvokeViewAndViewModelAction<IInitialize>(page, p => p.Initialize(segmentParameters));
                    if (parent == null)
                        _applicationProvider.MainPage = page;
                    else
                        await PushAsync(parent, page);
                    shown.Add(new KeyValuePair<Page, INavigationParameters>(page, segmentParameters));
                    parent = page;
                }
                OnNavigatedFrom(leaving, parameters);
                if (oldMainPage != null)
                    Destroy(oldMainPage);
                foreach (var page in shown)
                    OnNavigatedTo(new[] { page.Key }, page.Value);
            });
        }

        public Task<INavigationResult> GoBackAsync()
        {
            return GoBackAsync(null);
        }

        /// <summary>
        /// Pops the page from its navigation page, or else the top modal page.
        /// </summary>
        public Task<INavigationResult> GoBackAsync(INavigationParameters parameters)
        {
            return Run(async () =>
            {
                parameters = parameters ?? new NavigationParameters();
                var navigationPage = GetNavigationPage(FromPage);
                Page leaving;
                if (navigationPage != null && navigationPage.Navigation.NavigationStack.Count > 1)
                    leaving = await navigationPage.PopAsync();
                else if (_applicationProvider.MainPage.Navigation.ModalStack.Count > 0)
                    leaving = await _applicationProvider.MainPage.Navigation.PopModalAsync();
                else
                    throw new InvalidOperationException("There is no page to go back to");
                OnNavigatedFrom(GetShownPages(leaving), parameters);
                OnNavigatedTo(new[] { GetCurrentPage() }, parameters);
                Destroy(leaving);
            });
        }

        /// <summary>
        /// Pops the navigation page that holds the page down to its root page.
        /// </summary>
        public Task<INavigationResult> GoBackToRootAsync(INavigationParameters parameters)
        {
            return Run(async () =>
            {
                parameters = parameters ?? new NavigationParameters();
                var navigationPage = GetNavigationPage(FromPage)
                    ?? throw new InvalidOperationException("The page is not in a navigation page");
                var popped = navigationPage.Navigation.NavigationStack.Skip(1).Reverse().ToList();
                await navigationPage.PopToRootAsync();
                OnNavigatedFrom(GetShownPages(popped.FirstOrDefault()), parameters);
                OnNavigatedTo(GetShownPages(navigationPage.RootPage), parameters);
                popped.ForEach(Destroy);
            });
        }

        private static async Task<INavigationResult> Run(Func<Task> navigation)
        {
            try
            {
                await navigation();
                return new NavigationResult { Success = true };
            }
            catch (Exception ex)
            {
                return new NavigationResult { Exception = ex };
            }
        }

        private static void OnNavigatedFrom(IEnumerable<Page> pages, INavigationParameters parameters)
        {
            foreach (var page in pages)
                PageUtilities.InvokeViewAndViewModelAction<INavigationAware>(page, p => p.OnNavigatedFrom(parameters));
        }

        private static void OnNavigatedTo(IEnumerable<Page> pages, INavigationParameters parameters)
        {
            foreach (var page in pages)
                PageUtilities.InvokeViewAndViewModelAction<INavigationAware>(page, p => p.OnNavigatedTo(parameters));
        }

        /// <summary>
        /// The page registered under the name; it gets its view model by convention unless it
        /// says otherwise.
        /// </summary>
        private Page CreatePage(string name)
        {
            var page = (Page)_container.Resolve<object>(name);
            if (ViewModelLocator.GetAutowireViewModel(page) == null)
                ViewModelLocator.SetAutowireViewModel(page, true);
            return page;
        }

        private static async Task PushAsync(Page parent, Page page)
        {
            if (parent is FlyoutPage flyoutPage)
            {
                var oldDetail = flyoutPage.Detail;
                flyoutPage.Detail = page;
                Destroy(oldDetail);
                return;
            }
            var navigationPage = parent as NavigationPage ?? parent.Parent as NavigationPage;
            if (navigationPage != null && !(page is NavigationPage))
                await navigationPage.PushAsync(page);
            else
                await parent.Navigation.PushModalAsync(page);
        }

        private Page GetCurrentPage()
        {
            var page = _applicationProvider.MainPage;
            page = page?.Navigation.ModalStack.LastOrDefault() ?? page;
            while (true)
            {
                switch (page)
                {
                    case NavigationPage navigationPage:
                        page = navigationPage.CurrentPage;
                        break;
                    case FlyoutPage flyoutPage:
                        page = flyoutPage.Detail;
                        break;
                    case TabbedPage tabbedPage:
                        page = tabbedPage.CurrentPage;
                        break;
                    default:
                        return page;
                }
            }
        }

        /// <summary>
        /// The page, then the page shown inside it (a navigation page's current page, a flyout's
        /// detail, a tabbed page's current tab), and so on down.
        /// </summary>
        private static List<Page> GetShownPages(Page page)
        {
            var pages = new List<Page>();
            for (; page != null; page = page is NavigationPage navigationPage ? navigationPage.CurrentPage : page is FlyoutPage flyoutPage ? flyoutPage.Detail : (page as TabbedPage)?.CurrentPage)
                pages.Add(page);
            return pages;
        }

        private static NavigationPage GetNavigationPage(Element element)
        {
            while (element != null && !(element is NavigationPage))
                element = element.Parent;
            return (NavigationPage)element;
        }

        /// <summary>
        /// Destroys the pages inside first (a navigation page's stack, a flyout's flyout and
        /// detail), then the page and its view model.
        /// </summary>
        private static void Destroy(Page page)
        {
            if (page == null)
                return;
            foreach (var child in ((IElementController)page).LogicalChildren.OfType<Page>().Reverse().ToList())
                Destroy(child);
            PageUtilities.InvokeViewAndViewModelAction<IDestructible>(page, d => d.Destroy());
        }
    }
}
