// Stand-in for Prism.Forms' Prism.Navigation contracts: the navigation service, its parameters
// and result, and the interfaces that pages and view models implement to take part.
using System;
using System.Threading.Tasks;
using Prism.Common;

namespace Prism.Navigation
{
    public interface INavigationService
    {
        Task<INavigationResult> GoBackAsync();

        Task<INavigationResult> GoBackAsync(INavigationParameters parameters);

        Task<INavigationResult> NavigateAsync(string name);

        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters);
    }

    public static class INavigationServiceExtensions
    {
        public static Task<INavigationResult> GoBackToRootAsync(this INavigationService navigationService, INavigationParameters parameters = null)
        {
            return ((PageNavigationService)navigationService).GoBackToRootAsync(parameters);
        }
    }

    public interface INavigationResult
    {
        bool Success { get; }

        Exception Exception { get; }
    }

    public class NavigationResult : INavigationResult
    {
        public bool Success { get; set; }

        public Exception Exception { get; set; }
    }

    public interface INavigationParameters : IParameters
    {
    }

    public class NavigationParameters : ParametersBase, INavigationParameters
    {
        public NavigationParameters()
        {
        }

        public NavigationParameters(string query) : base(query)
        {
        }
    }

    /// <summary>
    /// Called on a new page and its view model before it is shown.
    /// </summary>
    public interface IInitialize
    {
        void Initialize(INavigationParameters parameters);
    }

    public interface INavigationAware
    {
        void OnNavigatedFrom(INavigationParameters parameters);

        void OnNavigatedTo(INavigationParameters parameters);
    }

    /// <summary>
    /// Called on a page and its view model when the page leaves the navigation stack for good.
    /// </summary>
    public interface IDestructible
    {
        void Destroy();
    }
}
