/*
 * Shows Prism dialogs inside a Telerik side drawer placed on a transparent modal page. ShowDialog
 * resolves the view by name and calls OnDialogOpened on its IDialogAware controller. It then
 * layers a mask and the drawer in an AbsoluteLayout, pushes that modally over the current page and
 * opens the drawer. The controller's RequestClose and the drawer's DrawerClosed event both lead
 * into DialogAware_RequestClose. That method has CloseDialog check CanCloseDialog, publishes
 * events, waits for the slide-out, invokes the caller's callback and pops the modal. The fields
 * _closingDrawer, _isOpen, _radSideDrawer and _drawerClosedEventHandler are shared by every dialog
 * this instance shows.
 */
using System;
using System.Linq;
using Telerik.XamarinForms.Primitives;
using Telerik.XamarinForms.Input;
using Prism;
using Prism.Common;
using Prism.Events;
using Prism.Ioc;
using Prism.Services.Dialogs;
using Veltator.Prisanix.ClientV2.Events;
using Prism.Services.Dialogs.Xaml;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using DryIoc;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs
{
  public sealed class DialogDrawerService : IDialogService
  {
    /// <summary>
    /// Drawer whose close is in progress; DialogAware_RequestClose compares it by reference to drop
    /// a repeated close of the same drawer.
    /// </summary>
    private RadSideDrawer _closingDrawer = null;
    /// <summary>
    /// True from the first DrawerOpened until a close, so PopupDialogOpenedEvent is published once;
    /// being one field for the instance, a dialog opened while another is open publishes nothing.
    /// </summary>
    private bool _isOpen = false;
    private readonly IContainerProvider _containerExtension;
    private readonly IApplicationProvider _applicationProvider;
    private const string _popupOverlayStyle = "PrismDialogMask";
    private RadSideDrawer _radSideDrawer { get; set; }
    /// <summary>
    /// Holds the DrawerClosed handler of the most recently shown dialog; it is the handler detached
    /// when a dialog closes.
    /// </summary>
    private EventHandler _drawerClosedEventHandler = null;
    public DialogDrawerService(IApplicationProvider applicationProvider, IContainerProvider containerProvider)
    {
      _containerExtension = containerProvider;
      _applicationProvider = applicationProvider;
    }

    public async void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback)
    {
      try
      {
        SideDrawer.SideDrawerLocation dl;
        SideDrawerTransitionType tt;
        bool gesturesEnabled = false;
        // Android tablets get a drawer sliding over from the left that can be swiped; every other
        // device gets a bottom drawer pushed in, with gestures off.
        if (Device.RuntimePlatform == "Android" && Device.Idiom == TargetIdiom.Tablet)
        {
          dl = SideDrawer.SideDrawerLocation.Left;
          tt = SideDrawerTransitionType.SlideInOnTop;
          gesturesEnabled = true;
        }
        else
        {
          dl = SideDrawer.SideDrawerLocation.Bottom;
          tt = SideDrawerTransitionType.Push;
          gesturesEnabled = false;
        }

        var drawer = new RadSideDrawer
        {
          DrawerLength = 450,
          DrawerTransitionType = tt,
          AreGesturesEnabled = gesturesEnabled,
          DrawerLocation = dl,
          DrawerTransitionFadeOpacity = 0.1,
          DrawerTransitionDuration = 0.3
        };

        _radSideDrawer = drawer;

        _closingDrawer = null;
        // A name may carry a query part, e.g. "Edit?id=5"; its values are merged into the
        // parameters, and only the segment name resolves the view.
        parameters = UriParsingHelper.GetSegmentParameters(name, parameters);
        var view = CreateViewFor(UriParsingHelper.GetSegmentName(name));
        // OnDialogOpened runs before the page is pushed, so the view model has its parameters when
        // the view first appears.
        var dialogAware = InitializeDialog(view, parameters);
        var currentPage = GetCurrentContentPage();
        var dialogModal = new DialogPage();
        // Each closure captures this call's parameters, callback, controller, page and drawer, so
        // every stacked dialog closes with its own values.
        dialogAware.RequestClose += (outParameters) => DialogAware_RequestClose(outParameters, parameters, callback, dialogAware, currentPage, drawer);
        // DrawerClosed fires on any close, including a swipe on Android tablets and CloseDialog's
        // own IsOpen change; it takes the same path with no output parameters.
        _drawerClosedEventHandler = (s, a) => DialogAware_RequestClose(null, parameters, callback, dialogAware, currentPage, drawer);
        _radSideDrawer.DrawerClosed += _drawerClosedEventHandler;
        _radSideDrawer.DrawerOpened += _radSideDrawer_DrawerOpened;

        if (!parameters.TryGetValue("closeOnBackgroundTapped", out bool closeOnBackgroundTapped))
        {
          var layoutCloseOnBackgroundTapped = DialogLayout.GetCloseOnBackgroundTapped(view);
          if (layoutCloseOnBackgroundTapped.HasValue)
            closeOnBackgroundTapped = layoutCloseOnBackgroundTapped.Value;
        }
        // An int DrawerWidth parameter replaces the default DrawerLength of 450.
        if (parameters.TryGetValue("DrawerWidth", out int w))
          _radSideDrawer.DrawerLength = w;

        _radSideDrawer.DrawerContent = view;
        _radSideDrawer.IsVisible = true;

        var overlay = new AbsoluteLayout();

        // A mask set on the dialog view wins; otherwise a BoxView styled by GetOverlayStyle is
        // made.
        var mask = DialogLayout.GetMask(view);
        if (mask is null)
        {
          var overlayStyle = GetOverlayStyle(view);
          mask = new BoxView { Style = overlayStyle };
        }

        // Binding to the modal page's size keeps the mask covering the whole page as it resizes.
        mask.SetBinding(VisualElement.WidthRequestProperty,
          new Binding { Path = "Width", Source = dialogModal });
        mask.SetBinding(VisualElement.HeightRequestProperty,
          new Binding { Path = "Height", Source = dialogModal });

        // The mask goes in first so the drawer is drawn above it.
        overlay.Children.Add(mask);
        overlay.Children.Add(_radSideDrawer);

        dialogModal.Content = overlay;
        dialogModal.DialogView = view;

        // The drawer opens only after the push completes, so its transition plays on a visible
        // page; the page beneath is then deactivated and the dialog view activated.
        await currentPage.Navigation.PushModalAsync(dialogModal, true);
        drawer.IsOpen = true;
        PageUtilities.InvokeViewAndViewModelAction<IActiveAware>(currentPage, aa => aa.IsActive = false);
        PageUtilities.InvokeViewAndViewModelAction<IActiveAware>(view, aa => aa.IsActive = true);
      }
      catch (Exception ex)
      {
        // Failures while building or showing, e.g. a controller without IDialogAware, go to the
        // callback; in an async void method a thrown exception would reach the synchronization
        // context instead.
        var error = ex.ToString();
        callback?.Invoke(new PrismDialogResult { Exception = ex });
      }
    }


    private async void DialogAware_RequestClose(IDialogParameters outParameters, IDialogParameters parameters, Action<IDialogResult> callback, IDialogAware dialogAware, ContentPage currentPage, RadSideDrawer drawer)
    {
      // Closing can be triggered twice for one dialog: by RequestClose, and again by the
      // DrawerClosed event that CloseDialog raises when it sets IsOpen to false. The drawer being
      // closed lets only the first run through, so the callback fires once; a dialog stacked over
      // another closes on its own drawer, and the one beneath can close after it.
      if (_closingDrawer == drawer)
        return;

      // Set before any await, so the DrawerClosed raised inside CloseDialog finds it and returns.
      _closingDrawer = drawer;

      try
      {
        // A null output, as from DrawerClosed, becomes empty parameters.
        var result = await CloseDialog(outParameters ?? new DialogParameters(), currentPage, drawer);
        if (result.Exception is DialogException de && de.Message == "CanClose returned false")
          return;

        var ea = App.AppContainer.Resolve<IEventAggregator>();
        var dialogClosingEvent = ea.GetEvent<PopupDialogClosingEvent>();
        dialogClosingEvent.Publish();

        drawer.DrawerClosed -= _drawerClosedEventHandler;
        drawer.DrawerOpened -= _radSideDrawer_DrawerOpened;
        dialogAware.RequestClose -= (closeParameters) => DialogAware_RequestClose(closeParameters, parameters, callback, dialogAware, currentPage, drawer);
        drawer.IsOpen = false;
        _isOpen = false;
        // Waits out the slide, e.g. 0.3 s gives 300 ms, before the callback runs and the modal is
        // popped.
        await Task.Delay(Convert.ToInt32(drawer.DrawerTransitionDuration * 1000));
        callback?.Invoke(result);

        var modalPage = await currentPage.Navigation.PopModalAsync() as DialogPage;
        var modalContent = modalPage.Content as AbsoluteLayout;
        // Detaching the content and the field drops references to the dialog view before the
        // forced collection below.
        drawer.DrawerContent = null;
        _radSideDrawer = null;

        var eventAggregator = App.AppContainer.Resolve<IEventAggregator>();
        eventAggregator.GetEvent<TerminalReadyEvent>().Publish();          // <-- Po zatvaranju dijaloga poziv za update terminala

        GC.Collect();
      }
      catch (DialogException dex)
      {
        // A CanCloseDialog refusal clears the guard so a later RequestClose can try again; no
        // callback runs and this path does not close the drawer. Other dialog errors, such as a
        // missing view model, reach the callback.
        if (dex.Message != "CanClose returned false")
          callback?.Invoke(new PrismDialogResult { Exception = dex, Parameters = parameters });
        else
          _closingDrawer = null;
      }
      catch (Exception e)
      {
        callback?.Invoke(new PrismDialogResult { Exception = e, Parameters = parameters });
      }
    }

    /// <summary>
    /// Returns a result only when the dialog may close: any DialogException, including the
    /// CanCloseDialog refusal, is rethrown, while other failures come back inside the result. The
    /// controller is found through DrawerContent, so the drawer must still hold the dialog view.
    /// </summary>
    private async Task<IDialogResult> CloseDialog(IDialogParameters parameters, ContentPage currentPage, RadSideDrawer drawer)
    {
      try
      {
        if (parameters == null)
          parameters = new DialogParameters();

        var view = drawer.DrawerContent;
        var dialogAware = GetDialogController(view);

        if (!dialogAware.CanCloseDialog())
          throw new DialogException("CanClose returned false");

        drawer.IsOpen = false;

        // Reverses the deactivation done in ShowDialog before the controller receives
        // OnDialogClosed.
        PageUtilities.InvokeViewAndViewModelAction<IActiveAware>(currentPage, aa => aa.IsActive = true);
        dialogAware.OnDialogClosed();

        return new PrismDialogResult { Parameters = parameters };
      }
      catch (DialogException)
      {
        throw;
      }
      catch (Exception ex)
      {
        return new PrismDialogResult { Exception = ex, Parameters = parameters };
      }
    }

    private View CreateViewFor(string name)
    {
      // The container entry under the dialog name must be a View; anything else makes the cast
      // throw InvalidCastException, which ShowDialog reports through the callback.
      return (View)_containerExtension.Resolve<object>(name);
    }

    /// <summary>
    /// The view itself is preferred over its BindingContext; a missing or non-IDialogAware view
    /// model throws DialogException.
    /// </summary>
    private static IDialogAware GetDialogController(View view)
    {
      if (view is IDialogAware controller)
        return controller;

      if (view.BindingContext == null)
        throw new DialogException("No ViewModel could be found");

      if (view.BindingContext is IDialogAware viewController)
        return viewController;

      throw new DialogException("The ViewModel does not implement IDialogAware");
    }

    private static IDialogAware InitializeDialog(View view, IDialogParameters parameters)
    {
      var controller = GetDialogController(view);
      controller.OnDialogOpened(parameters);
      return controller;
    }


    /// <summary>
    /// Starts at the main page's visible content page and, if its navigation holds modals, returns
    /// the visible content page of the topmost modal instead, so a dialog can open over another.
    /// </summary>
    private ContentPage GetCurrentContentPage()
    {
      var cp = GetCurrentPage();
      var modalPage = TryGetModalPage(cp);
      return modalPage ?? cp;
    }

    private ContentPage TryGetModalPage(ContentPage cp)
    {
      var p = cp.Navigation.ModalStack.LastOrDefault();
      if (p != null)
        return GetCurrentPage(p);
      return null;
    }

    /// <summary>
    /// Walks down containers to the visible ContentPage: tabbed, navigation and carousel pages by
    /// CurrentPage, flyout pages by Detail after hiding the menu, Shell by its section's presented
    /// page. Null starts from the main page; an unknown type is logged and gives null.
    /// </summary>
    private ContentPage GetCurrentPage(Page page = null)
    {
      switch (page)
      {
        case ContentPage cp:
          return cp;
        case TabbedPage tp:
          return GetCurrentPage(tp.CurrentPage);
        case NavigationPage np:
          return GetCurrentPage(np.CurrentPage);
        case CarouselPage cp:
          return GetCurrentPage(cp.CurrentPage);
        case MasterDetailPage mdp:
          mdp.IsPresented = false;
          return GetCurrentPage(mdp.Detail);
        case FlyoutPage fp:
          // A split flyout (the admin menu on UWP) stays shown: it refuses a change of IsPresented.
          if (((IFlyoutPageController)fp).CanChangeIsPresented)
            fp.IsPresented = false;
          return GetCurrentPage(fp.Detail);
        case Shell s:
          return GetCurrentPage(((IShellSectionController)s.CurrentItem.CurrentItem).PresentedPage);
        case null:
          var rootPage = _applicationProvider.MainPage;
          if (rootPage is null)
            return null;
          return GetCurrentPage(rootPage);
      }

      if (page != null)
        Xamarin.Forms.Internals.Log.Warning("Warning", $"An Unknown Page type {page.GetType()} was found walk walking the Navigation Stack. This is not supported by the DialogService");

      return null;
    }

    /// <summary>
    /// Order: the view's own mask style, then an application resource named PrismDialogMask that
    /// targets BoxView, then a black default at 0.75 opacity. The default is stored under that key,
    /// replacing any non-BoxView entry, so later calls reuse it.
    /// </summary>
    private static Style GetOverlayStyle(View popupView)
    {
      var style = DialogLayout.GetMaskStyle(popupView);

      if (style != null)
        return style;

      if (Application.Current.Resources.ContainsKey(_popupOverlayStyle))
      {
        style = (Style)Application.Current.Resources[_popupOverlayStyle];
        if (style.TargetType == typeof(BoxView))
          return style;
      }

      style = new Style(typeof(BoxView));
      style.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.75 });
      style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Black });

      Application.Current.Resources[_popupOverlayStyle] = style;

      return style;
    }

    private void _radSideDrawer_DrawerOpened(object sender, EventArgs e)
    {
      if (!_isOpen)
      {
        App.AppContainer.Resolve<IEventAggregator>().GetEvent<PopupDialogOpenedEvent>().Publish();

        _isOpen = true;
      }
    }

    /// <summary>
    /// Tears down a view tree. It recurses into layout children (only the first child of a
    /// non-generic Layout) and into a RadSideDrawer's content. It strips a RadDateTimePicker's
    /// templates, selector settings and Date binding, then clears each view's binding context,
    /// behaviors, gestures and style and disposes it.
    /// </summary>
    private void EvilChildKiller(IList<View> children)
    {
      List<View> dieList = new List<View>() { };
      foreach (var item in children)
      {
        if (item == null)
          continue;

        if (item is Layout)
        {
          IList<View> cl = new List<View>() { };
          if (item is Layout<View>)
          {
            // This is the layout's live Children list, so the recursive call removes those
            // children from the layout itself.
            cl = (item as Layout<View>).Children;
          }
          else
          {
            var child = (item as Layout).Children[0];
            cl.Add(child as View);
          }
          EvilChildKiller(cl);
        }
        if (item is RadSideDrawer rsd)
        {
          var drawerContent = rsd.DrawerContent;
          var layoutchildren = (drawerContent as Layout<View>).Children;
          EvilChildKiller(layoutchildren);
        }
        if (item is RadDateTimePicker picker)
        {
          RadDateTimePicker dtp = item as RadDateTimePicker;
          PickerPopupSelectorSettings vc = dtp.SelectorSettings as PickerPopupSelectorSettings;
          vc.FooterTemplate = null;
          vc.HeaderTemplate = null;
          vc.BindingContext = null;
          dtp.RemoveBinding(RadDateTimePicker.DateProperty);
          dtp.SelectorSettings = null;
          dtp.ControlTemplate = null;
          dtp.DisplayTemplate = null;
          dtp.PlaceholderTemplate = null;
        }
        item.BindingContext = null;
        item.Behaviors.Clear();
        item.GestureRecognizers.Clear();
        item.Style = null;

        if (item is IDisposable)
          (item as IDisposable).Dispose();
        dieList.Add(item);
      }
      // Removal waits until the loop ends, since removing from a List<T> during foreach throws;
      // each pass removes index 0, once per collected item.
      for (int i = 0; i < dieList.Count; i++)
      {
        if (children[0] is IDisposable)
          (children[0] as IDisposable).Dispose();
        children.RemoveAt(0);
      }
      dieList.Clear();
    }
  }

  /// <summary>
  /// Modal host for one dialog; the transparent background and the iOS OverFullScreen style keep
  /// the page underneath drawn behind the mask.
  /// </summary>
  internal class DialogPage : ContentPage
  {
    public DialogPage()
    {
      AutomationId = "PrismDialogModal";
      // This color is used to support stacked modals.
      BackgroundColor = Color.Transparent;
      // Support for iOS 13 Mobal Presentation styles
      Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetModalPresentationStyle(
        On<Xamarin.Forms.PlatformConfiguration.iOS>(),
        Xamarin.Forms.PlatformConfiguration.iOSSpecific.UIModalPresentationStyle.OverFullScreen);
    }

    /// <summary>
    /// Raises PropertyChanged only when a different view is assigned; object.Equals treats two
    /// nulls as equal, so nulling twice raises nothing.
    /// </summary>
    public View DialogView
    {
      get { return _dialogView; }
      set
      {
        if (object.Equals(_dialogView, value)) return;
        _dialogView = value; OnPropertyChanged();
      }
    }
    View _dialogView;
  }
}
