// Stand-in for Prism.Forms' Prism.Navigation.Xaml.GoBackExtension: {prism:GoBack}, a command that
// goes back from the page holding its target element (or from SourcePage).
using System;
using System.Windows.Input;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Prism.Navigation.Xaml
{
    public class GoBackExtension : IMarkupExtension<ICommand>, ICommand
    {
        private Element _targetElement;

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public Element SourcePage { get; set; }

        /// <summary>
        /// This stub always returns true and never raises CanExecuteChanged, while Prism's
        /// navigation extensions report false while their navigation is under way.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public async void Execute(object parameter)
        {
            Element element = SourcePage ?? _targetElement;
            while (element != null && !(element is Page))
                element = element.Parent;
            await PageNavigationService.ForPage(ContainerLocator.Container, (Page)element).GoBackAsync();
        }

        public ICommand ProvideValue(IServiceProvider serviceProvider)
        {
            _targetElement = (serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget)?.TargetObject as Element;
            return this;
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }
}
