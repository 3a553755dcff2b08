using FluentValidation;
using Prism.Navigation;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Helpers;

namespace Veltator.Prisanix.ClientV2.UI
{
    /// <summary>
    /// Base of the page view models: active while its page is the current one; Esc goes back
    /// where GoBackOnEscKey is set.
    /// </summary>
    public abstract class ViewModelBase : ViewModelCommon, IInitialize, INavigationAware
    {
        protected readonly INavigationService _navigationService;

        public bool GoBackOnEscKey { get; set; }

        protected ViewModelBase(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public virtual void Initialize(INavigationParameters parameters)
        {
        }

        public virtual void OnNavigatedTo(INavigationParameters parameters) => IsActive = true;

        public virtual void OnNavigatedFrom(INavigationParameters parameters) => IsActive = false;

        protected override async void OnKeyDown(VirtualKey key)
        {
            base.OnKeyDown(key);
            if (key == VirtualKey.Escape && GoBackOnEscKey)
                await _navigationService.GoBackAsync();
        }
    }

    /// <summary>
    /// A page view model that gets its Parameter from the page before it (NavigateAsync&lt;TPage, TParam&gt;)
    /// and validates itself with TValidator.
    /// </summary>
    public abstract class ViewModelBase<TParam, TValidator> : ViewModelBase where TValidator : IValidator, new()
    {
        private TParam _parameter;

        public TParam Parameter
        {
            get => _parameter;
            set { _parameter = value; OnPropertyChanged(); }
        }

        protected ViewModelBase(INavigationService navigationService) : base(navigationService)
        {
        }

        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);
            if (parameters.ContainsKey(NavigationExtensions.ParameterKey))
                Parameter = parameters.GetValue<TParam>(NavigationExtensions.ParameterKey);
        }

        public bool Validate() => Validate(new TValidator());
    }
}
