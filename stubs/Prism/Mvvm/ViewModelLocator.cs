// Stand-in for Prism.Forms' Prism.Mvvm.ViewModelLocator: AutowireViewModel="True" resolves the
// view's view model from the container and sets it as the BindingContext.
using System;
using System.Collections.Generic;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.Mvvm
{
    public static class ViewModelLocator
    {
        private static readonly Dictionary<Type, Type> _viewModelTypes = new Dictionary<Type, Type>();

        public static readonly BindableProperty AutowireViewModelProperty =
            BindableProperty.CreateAttached("AutowireViewModel", typeof(bool?), typeof(ViewModelLocator), null, propertyChanged: OnAutowireViewModelChanged);

        public static bool? GetAutowireViewModel(BindableObject bindable)
        {
            return (bool?)bindable.GetValue(AutowireViewModelProperty);
        }

        public static void SetAutowireViewModel(BindableObject bindable, bool? value)
        {
            bindable.SetValue(AutowireViewModelProperty, value);
        }

        /// <summary>
        /// A view model type for a view whose view model is not found by convention.
        /// </summary>
        internal static void Register(Type viewType, Type viewModelType)
        {
            _viewModelTypes[viewType] = viewModelType;
        }

        /// <summary>
        /// The registered view model type, else "X" gives "XViewModel" in the same namespace and
        /// assembly. A page's view model gets a navigation service that navigates from that page.
        /// </summary>
        private static void OnAutowireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if ((bool?)newValue != true)
                return;
            var viewType = bindable.GetType();
            if (!_viewModelTypes.TryGetValue(viewType, out var viewModelType))
                viewModelType = viewType.Assembly.GetType(viewType.FullName + "ViewModel");
            if (viewModelType == null)
                return;
            var container = ContainerLocator.Container;
            bindable.BindingContext = bindable is Page page
                ? container.Resolve(viewModelType, (typeof(INavigationService), PageNavigationService.ForPage(container, page)))
                : container.Resolve(viewModelType);
        }
    }
}
