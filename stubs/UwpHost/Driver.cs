// Stand-in for the screen, the mouse and the keyboard of the UWP head: it waits until the UI
// thread has settled, shows the pages, dialogs and alerts as text, taps, types, presses keys
// (publishing them as 006's App_KeyDown does), answers alerts and picks files. The console
// (Program) and the tests drive the app through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Prism.Events;
using Prism.Services.Dialogs;
using Telerik.XamarinForms.DataControls;
using Veltator.Prisanix.ClientV2.Events;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace UwpHost
{
    public sealed partial class Driver
    {
        private readonly ConditionalWeakTable<ItemsView, ItemViewList> _itemViews = new ConditionalWeakTable<ItemsView, ItemViewList>();
        private VisualElement _focused;
        private bool _ctrl;
        private bool _dialogShown;
        private TaskCompletionSource<IDialogResult> _debugDialogClosed;
        private bool _popupShown;
        private int _popupOperations;
        private DateTime _popupOperationsSince;
        private DateTime? _animatingSince;
        private int _animationOperations;

        /// <summary>
        /// Waits (up to 10 s) until no work is queued on the UI thread, no animation runs (but one
        /// that runs on for seconds) and no async handler is under way, unless it waits for the
        /// user's answer (an alert, a prompt or an open dialog).
        /// </summary>
        public void WaitIdle()
        {
            var deadline = DateTime.UtcNow.AddSeconds(10);
            for (var calm = 0; calm < 3 && !Exited && DateTime.UtcNow < deadline; calm = IsIdle ? calm + 1 : 0)
                Thread.Sleep(10);
        }

        private bool IsIdle
        {
            get
            {
                if (!_ui.IsEmpty)
                    return false;
                var settled = 0;
                if (_platform.Ticker.IsRunning)
                {
                    // An animation that runs on for seconds (the demo label's endless pulse) is the
                    // page's own: the handlers that were under way all along are its handlers.
                    if (_animatingSince == null)
                        (_animatingSince, _animationOperations) = (DateTime.UtcNow, _ui.Operations);
                    _animationOperations = Math.Min(_animationOperations, _ui.Operations);
                    if (DateTime.UtcNow - _animatingSince < TimeSpan.FromSeconds(2))
                        return false;
                    settled = _animationOperations;
                }
                else
                    _animatingSince = null;
                if (_ui.Operations <= settled || _requests.Count > 0)
                    return true;
                // The async handlers that wait for the open dialog's result wait for the user:
                // while their number holds for half a second, the dialog waits for an answer.
                if (!_popupShown)
                    return false;
                if (_ui.Operations != _popupOperations)
                    (_popupOperations, _popupOperationsSince) = (_ui.Operations, DateTime.UtcNow);
                return DateTime.UtcNow - _popupOperationsSince > TimeSpan.FromMilliseconds(500);
            }
        }

        /// <summary>
        /// The page, its open dialogs and modal pages, the alert, prompt or file picker waiting for
        /// an answer, toasts and loading dialogs, one line each element: "Button "Prijava" [login]".
        /// </summary>
        public string Show()
        {
            WaitIdle();
            if (Exited || Application.Current?.MainPage == null)
                return Exited ? "(closed)" : "(no page)";
            return _ui.Invoke(() =>
            {
                var text = new StringBuilder();
                foreach (var page in Screens())
                {
                    var dialog = page.GetType().GetProperty("DialogView")?.GetValue(page) as View;
                    text.AppendLine(dialog != null ? $"Dialog {dialog.GetType().Name}" : $"Page {page.GetType().Name} \"{page.Title}\"");
                    Write(text, dialog ?? (Element)page, "  ", false);
                }
                lock (_requests)
                    _requests.ForEach(request => text.AppendLine(Describe(request)));
                UserDialogs.Showing.ToList().ForEach(loading => text.AppendLine($"Loading \"{loading.Title}\""));
                UserDialogs.Toasts.ToList().ForEach(toast => text.AppendLine($"Toast \"{toast.Message}\""));
                return text.ToString();
            });
        }

        /// <summary>
        /// Taps the element whose x:Name or text is the target (exactly, else ignoring case, else
        /// containing it); "target#2" takes the second match. Buttons are clicked, tap gestures
        /// sent, list rows tapped or selected, check boxes and switches toggled, radio buttons checked.
        /// </summary>
        public void Tap(string target)
        {
            Act(() =>
            {
                var (element, tap) = Find(target, Tappables());
                if (element is VisualElement visual && !visual.IsEnabled)
                    throw new InvalidOperationException($"{target} is disabled");
                if (_focused != null && element != _focused)
                    SetFocus(null);
                tap();
            });
        }

        /// <summary>
        /// Presses the element (by x:Name or text, as Tap finds it) long: its touch effect's long
        /// press command runs.
        /// </summary>
        public void Press(string target)
        {
            Act(() =>
            {
                var pressables = Elements(Top()).Where(e => e.GetValue(TouchEffect.LongPressCommandProperty) is ICommand)
                    .Select(e => (e, TextOf(e), (Action)(() => ((ICommand)e.GetValue(TouchEffect.LongPressCommandProperty)).Execute(e.GetValue(TouchEffect.LongPressCommandParameterProperty)))));
                Find(target, pressables).Item2();
            });
        }

        /// <summary>
        /// Focuses the entry, editor, search bar or picker named (or with that placeholder, else
        /// under that label) and sets its text, selected item or date, as typing or picking there
        /// does.
        /// </summary>
        public void Type(string target, string text)
        {
            Act(() =>
            {
                var inputs = new List<(Element, string, Action)>();
                string label = null;
                foreach (var e in Elements(Top()))
                {
                    if (e is Label labelElement)
                        label = labelElement.Text;
                    else if (e is InputView || e is Picker || e is DatePicker)
                        inputs.Add((e, Placeholder(e) ?? label, null));
                }
                var (element, _) = Find(target, inputs);
                var input = (VisualElement)element;
                SetFocus(input);
                if (input is Picker picker)
                    input.SetValueFromRenderer(Picker.SelectedIndexProperty, picker.Items.IndexOf(text) >= 0 ? picker.Items.IndexOf(text) : throw new InvalidOperationException($"{target} has no item {text}"));
                else if (input is DatePicker)
                    input.SetValueFromRenderer(DatePicker.DateProperty, DateTime.Parse(text));
                else
                    input.SetValueFromRenderer(InputView.TextProperty, text);
            });
        }

        /// <summary>
        /// Presses a key by its Events.VirtualKey name ("F3", "Enter", "Digit1"); "Ctrl+F1" presses
        /// Control first.
        /// </summary>
        public void Key(string key)
        {
            Act(() =>
            {
                foreach (var name in key.Split('+'))
                    KeyDown(name.Equals("Ctrl", StringComparison.OrdinalIgnoreCase) ? VirtualKey.Control : Enum.Parse<VirtualKey>(name, true));
            });
        }

        /// <summary>
        /// Answers the first open alert (with one of its buttons), prompt (with the text, or its
        /// cancel button) or action sheet (with one of its choices).
        /// </summary>
        public void Answer(string answer)
        {
            Act(() =>
            {
                var request = TakeRequest<object>(r => !(r is FileRequest));
                switch (request)
                {
                    case AlertArguments alert:
                        if (alert.Accept != null && !Same(answer, alert.Accept) && !Same(answer, alert.Cancel))
                            throw Keep(request, $"Answer {alert.Accept} or {alert.Cancel}");
                        alert.SetResult(Same(answer, alert.Accept));
                        break;
                    case PromptArguments prompt:
                        prompt.SetResult(Same(answer, prompt.Cancel) ? null : answer);
                        break;
                    case ActionSheetArguments sheet:
                        var choice = sheet.Buttons.Append(sheet.Cancel).Append(sheet.Destruction).FirstOrDefault(b => Same(answer, b));
                        sheet.SetResult(choice ?? throw Keep(request, "Answer one of the choices"));
                        break;
                }
            }, true);
        }

        /// <summary>
        /// Answers the open file picker with the file's path; no path cancels it.
        /// </summary>
        public void Pick(string path)
        {
            Act(() => TakeRequest<FileRequest>(r => r is FileRequest).Result.SetResult(string.IsNullOrEmpty(path) ? null : path), true);
        }

        /// <summary>
        /// One console line: show, tap X, press X (long), type X text (X in quotes if it has
        /// spaces), key K, answer A, pick PATH, quit, suspend, resume, energysaver On|Off (the
        /// platform's energy saver status). Answers what the screen shows after it.
        /// </summary>
        public string Run(string line)
        {
            var words = line.Trim().Split(' ', 2);
            var rest = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0].ToLowerInvariant())
            {
                case "show":
                    break;
                case "tap":
                    Tap(rest);
                    break;
                case "press":
                    Press(rest);
                    break;
                case "type":
                    var split = rest.StartsWith("\"") ? rest.IndexOf('"', 1) + 1 : rest.IndexOf(' ');
                    Type(rest.Substring(0, split < 1 ? rest.Length : split).Trim('"'), split < 1 ? "" : rest.Substring(split).TrimStart());
                    break;
                case "key":
                    Key(rest);
                    break;
                case "answer":
                    Answer(rest);
                    break;
                case "pick":
                    Pick(rest);
                    break;
                case "quit":
                    Close();
                    break;
                case "suspend":
                    Suspend();
                    break;
                case "resume":
                    Resume();
                    break;
                case "energysaver":
                    Act(() => Xamarin.Essentials.Battery.EnergySaverStatus = Enum.Parse<Xamarin.Essentials.EnergySaverStatus>(rest, true));
                    break;
                default:
                    throw new ArgumentException("Commands: show, tap X, press X, type X text, key K, answer A, pick PATH, quit, suspend, resume, energysaver On|Off");
            }
            return Show();
        }

        /// <summary>
        /// An open alert, prompt or picker holds the screen until it is answered.
        /// </summary>
        private void Act(Action action, bool answers = false)
        {
            WaitIdle();
            if (Exited)
                throw new InvalidOperationException("The app is closed");
            if (!answers && _requests.Count > 0)
                throw new InvalidOperationException("Answer first: " + Describe(_requests[0]));
            _ui.Invoke(() => { action(); return true; });
            WaitIdle();
        }

        /// <summary>
        /// 006's App_KeyDown: Control arms the next key; Ctrl+F1 opens the debug dialog, Ctrl+F2
        /// restarts, Ctrl+F12 shows the advanced options; other keys are published. Enter also
        /// completes the focused entry or searches in the focused search bar, and is kept by a
        /// multi-line editor.
        /// </summary>
        private async void KeyDown(VirtualKey key)
        {
            var events = Resolve<IEventAggregator>();
            if (!_dialogShown && !_ctrl && key == VirtualKey.Control)
            {
                _ctrl = true;
            }
            else if (_ctrl && key == VirtualKey.F1)
            {
                _ctrl = false;
                _dialogShown = true;
                _debugDialogClosed = new TaskCompletionSource<IDialogResult>();
                Resolve<IDialogService>().ShowDialog("DebugDialog", new DialogParameters(), result => _debugDialogClosed.TrySetResult(result));
                await _debugDialogClosed.Task;
                _dialogShown = false;
            }
            else if (_ctrl && (key == VirtualKey.F2 || key == VirtualKey.F12))
            {
                _ctrl = false;
                if (key == VirtualKey.F2)
                    events.GetEvent<AppRestartEvent>().Publish();
                else
                    events.GetEvent<ShowAdvancedOptionsEvent>().Publish();
            }
            else
            {
                _ctrl = false;
                if (key == VirtualKey.Enter && _focused is Editor)
                    return;
                if (key == VirtualKey.Enter && _focused is Entry entry && !entry.IsPassword)
                    entry.SendCompleted();
                if (key == VirtualKey.Enter && _focused is SearchBar searchBar)
                    ((ISearchBarController)searchBar).OnSearchButtonPressed();
                events.GetEvent<WindowsKeyDownEvent>().Publish(key);
            }
        }

        private void SetFocus(VisualElement element)
        {
            if (element == _focused)
                return;
            _focused?.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            _focused = element;
            _focused?.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
        }

        private T TakeRequest<T>(Func<object, bool> match)
        {
            lock (_requests)
            {
                var request = _requests.FirstOrDefault(match) ?? throw new InvalidOperationException("Nothing waits for an answer");
                _requests.Remove(request);
                return (T)request;
            }
        }

        private Exception Keep(object request, string message)
        {
            lock (_requests)
                _requests.Insert(0, request);
            return new InvalidOperationException(message);
        }

        private static bool Same(string answer, string text)
        {
            return text != null && string.Equals(answer.Trim(), text.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The pages on screen: the main page's shown pages, then each modal page's.
        /// </summary>
        private List<Page> Screens()
        {
            var mainPage = Application.Current.MainPage;
            return new[] { mainPage }.Concat(mainPage.Navigation.ModalStack).SelectMany(Shown)
                .Where(page => !(page is NavigationPage || page is FlyoutPage || page is TabbedPage)).ToList();
        }

        /// <summary>
        /// The part of the screen that takes input: the top modal page, else the main page.
        /// </summary>
        private Page Top()
        {
            var mainPage = Application.Current.MainPage;
            return mainPage.Navigation.ModalStack.LastOrDefault() ?? mainPage;
        }

        private static (Element, Action) Find(string target, IEnumerable<(Element Element, string Text, Action Tap)> candidates)
        {
            var index = target.LastIndexOf('#');
            var nth = index > 0 && int.TryParse(target.Substring(index + 1), out var n) ? n : 1;
            target = nth > 1 || target.EndsWith("#1") ? target.Substring(0, index) : target;
            var all = candidates.ToList();
            var found = new Func<string, string, bool>[]
            {
                (a, b) => a == b,
                (a, b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase),
                (a, b) => b != null && b.IndexOf(a, StringComparison.OrdinalIgnoreCase) >= 0
            }.Select(match => all.Where(c => match(target, Name(c.Element)) || match(target, c.Text)).ToList()).FirstOrDefault(matches => matches.Count >= nth);
            var chosen = found?[nth - 1] ?? throw new InvalidOperationException($"Nothing on the screen is {target}");
            return (chosen.Element, chosen.Tap);
        }

        /// <summary>
        /// What can be tapped on the top page, in screen order, with its text and its action.
        /// </summary>
        private IEnumerable<(Element, string, Action)> Tappables()
        {
            foreach (var element in Elements(Top()))
            {
                var taps = (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                if (element is Button button)
                    yield return (element, button.Text, button.SendClicked);
                else if (element is ImageButton imageButton)
                    yield return (element, (imageButton.Source as FileImageSource)?.File, imageButton.SendClicked);
                else if (element is CheckBox checkBox)
                    yield return (element, null, () => checkBox.SetValueFromRenderer(CheckBox.IsCheckedProperty, !checkBox.IsChecked));
                else if (element is Switch toggle)
                    yield return (element, null, () => toggle.SetValueFromRenderer(Switch.IsToggledProperty, !toggle.IsToggled));
                else if (element is RadioButton radio)
                    yield return (element, radio.Content?.ToString(), () => radio.SetValueFromRenderer(RadioButton.IsCheckedProperty, true));
                else if (element.GetValue(TouchEffect.CommandProperty) is ICommand touch)
                    yield return (element, TextOf(element), () => touch.Execute(element.GetValue(TouchEffect.CommandParameterProperty)));
                else if (taps?.Count > 0)
                    yield return (element, TextOf(element), () => taps.ForEach(tap => tap.SendTapped((View)element)));
                else if (element is Label label && label.FormattedText != null)
                {
                    foreach (var span in label.FormattedText.Spans.Where(s => s.GestureRecognizers.OfType<TapGestureRecognizer>().Any()))
                        yield return (span, span.Text, () => span.GestureRecognizers.OfType<TapGestureRecognizer>().ToList().ForEach(tap => tap.SendTapped(label)));
                }
                if (element is ListView || element is ItemsView || element is RadListView)
                {
                    foreach (var (row, tap) in Rows(element).Where(row => row.Item2 != null))
                        yield return (row, TextOf(row), tap);
                }
            }
        }

        /// <summary>
        /// The rows of a list with their tap: a ListView row is tapped (selected, ItemTapped), a
        /// CollectionView item selected and its view tapped; a RadListView row has only the taps of
        /// what it holds.
        /// </summary>
        private IEnumerable<(Element, Action)> Rows(Element list)
        {
            switch (list)
            {
                case ListView listView:
                    var cells = ((ITemplatedItemsView<Cell>)listView).TemplatedItems;
                    return Enumerable.Range(0, cells.Count).Select(i => ((Element)cells[i], (Action)(() => listView.NotifyRowTapped(i, cells[i]))));
                case RadListView radListView:
                    return ((Layout<View>)radListView.Content).Children.Skip(radListView.HeaderTemplate == null ? 0 : 1).Select(row => ((Element)row, (Action)null));
                case SelectableItemsView selectable:
                    return ItemViews(selectable).Select(row => ((Element)row.Value, (Action)(() =>
                    {
                        selectable.SelectedItem = row.Key;
                        row.Value.GestureRecognizers.OfType<TapGestureRecognizer>().ToList().ForEach(tap => tap.SendTapped(row.Value));
                    })));
                case ItemsView itemsView:
                    return ItemViews(itemsView).Select(row => ((Element)row.Value, (Action)null));
                default:
                    return Enumerable.Empty<(Element, Action)>();
            }
        }

        /// <summary>
        /// A CollectionView's items get their views here, as its renderer would make them (a
        /// ViewCell's view in its place): made again when it is given another list.
        /// </summary>
        private IEnumerable<KeyValuePair<object, View>> ItemViews(ItemsView itemsView)
        {
            var views = _itemViews.GetOrCreateValue(itemsView);
            if (views.Source != itemsView.ItemsSource)
            {
                views.Clear();
                views.Source = itemsView.ItemsSource;
            }
            foreach (var item in itemsView.ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>())
            {
                if (!views.TryGetValue(item, out var view))
                {
                    var template = itemsView.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, itemsView) : itemsView.ItemTemplate;
                    var content = template?.CreateContent();
                    view = (content as ViewCell)?.View ?? content as View ?? new Label { Text = item?.ToString() };
                    view.BindingContext = item;
                    view.Parent = itemsView;
                    views[item] = view;
                }
                yield return new KeyValuePair<object, View>(item, view);
            }
        }

        /// <summary>
        /// The children on screen: a navigation page shows only its current page.
        /// </summary>
        private IEnumerable<Element> Children(Element element)
        {
            if (element is ListView || element is ItemsView)
                return Rows(element).Select(row => row.Item1);
            if (element is NavigationPage navigationPage)
                return new[] { navigationPage.CurrentPage }.Where(page => page != null);
            return ((IElementController)element).LogicalChildren;
        }

        /// <summary>
        /// The visible elements under the element, in screen order (a dialog page's mask left out).
        /// </summary>
        private IEnumerable<Element> Elements(Element element)
        {
            var dialog = element.GetType().GetProperty("DialogView")?.GetValue(element) as View;
            foreach (var child in Children(dialog ?? element).Where(child => (child as VisualElement)?.IsVisible != false))
            {
                yield return child;
                foreach (var descendant in Elements(child))
                    yield return descendant;
            }
        }

        /// <summary>
        /// One line an element; a list row or a tappable box is one line of its texts, with the
        /// buttons and entries in it below it.
        /// </summary>
        private void Write(StringBuilder text, Element element, string indent, bool inputsOnly)
        {
            foreach (var child in Children(element).Where(child => (child as VisualElement)?.IsVisible != false))
            {
                var isRow = element is ListView || element is ItemsView || (element.Parent is RadListView list && Rows(list).Any(row => row.Item1 == child));
                var isBox = isRow || (child is Layout && ((View)child).GestureRecognizers.Any());
                var line = isBox ? $"{(isRow ? "-" : "Tap")} \"{TextOf(child)}\"" : Describe(child, inputsOnly);
                if (line != null)
                    text.AppendLine(indent + line + (Name(child) == null ? "" : $" [{Name(child)}]") + (child == _focused ? " (focused)" : ""));
                Write(text, child, line != null ? indent + "  " : indent, inputsOnly || isBox);
            }
        }

        private static string Describe(Element element, bool inputsOnly)
        {
            var disabled = (element as VisualElement)?.IsEnabled == false ? " (disabled)" : "";
            switch (element)
            {
                case Label label when !inputsOnly && TextOf(label) != "":
                    return $"Label \"{TextOf(label)}\"";
                case Button button:
                    return $"Button \"{button.Text}\"{disabled}";
                case ImageButton imageButton:
                    return $"ImageButton \"{(imageButton.Source as FileImageSource)?.File}\"{disabled}";
                case Entry entry:
                    return $"Entry \"{(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}\" ({entry.Placeholder}){disabled}";
                case SearchBar searchBar:
                    return $"SearchBar \"{searchBar.Text}\" ({searchBar.Placeholder})";
                case InputView input:
                    return $"Editor \"{input.Text}\"{disabled}";
                case Picker picker:
                    return $"Picker \"{(picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : "")}\" {{{string.Join("|", picker.Items)}}}{disabled}";
                case DatePicker datePicker:
                    return $"DatePicker {datePicker.Date:d}{disabled}";
                case CheckBox checkBox:
                    return $"CheckBox {(checkBox.IsChecked ? "[x]" : "[ ]")}{disabled}";
                case Switch toggle:
                    return $"Switch {(toggle.IsToggled ? "on" : "off")}{disabled}";
                case RadioButton radio:
                    return $"RadioButton {(radio.IsChecked ? "(x)" : "( )")} \"{radio.Content}\"{disabled}";
                case ActivityIndicator busy when busy.IsRunning && !inputsOnly:
                    return "Busy";
                default:
                    return null;
            }
        }

        private static string Describe(object request)
        {
            switch (request)
            {
                case AlertArguments alert:
                    return $"Alert \"{alert.Title}\": {alert.Message} {Buttons(alert.Accept, alert.Cancel)}";
                case PromptArguments prompt:
                    return $"Prompt \"{prompt.Title}\": {prompt.Message} = \"{prompt.InitialValue}\" {Buttons(prompt.Accept, prompt.Cancel)}";
                case ActionSheetArguments sheet:
                    return $"Choose \"{sheet.Title}\": {Buttons(sheet.Buttons.Append(sheet.Destruction).Append(sheet.Cancel).ToArray())}";
                default:
                    return $"File picker ({string.Join(", ", ((FileRequest)request).Types ?? new string[0])})";
            }
        }

        private static string Buttons(params string[] buttons)
        {
            return string.Join(" ", buttons.Where(b => b != null).Select(b => $"[{b}]"));
        }

        private static string Name(Element element)
        {
            return element?.StyleId ?? element?.AutomationId;
        }

        private static string Placeholder(Element element)
        {
            return (element as Entry)?.Placeholder ?? (element as SearchBar)?.Placeholder ?? (element as Picker)?.Title;
        }

        /// <summary>
        /// The texts shown in the element: its labels (with their spans) and buttons, " | " between.
        /// </summary>
        private static string TextOf(Element element)
        {
            if (element is Label label)
                return label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text ?? "";
            if (element is TextCell cell)
                return cell.Text;
            var texts = element is Button button ? new[] { button.Text }
                : ((IElementController)element).LogicalChildren.Where(child => (child as VisualElement)?.IsVisible != false).Select(TextOf);
            return string.Join(" | ", texts.Where(t => !string.IsNullOrEmpty(t)));
        }

        private class ItemViewList : Dictionary<object, View>
        {
            public IEnumerable Source;
        }
    }
}
