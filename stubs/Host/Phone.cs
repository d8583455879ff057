// Stand-in for the phone's screen: starts the app as the head project does, shows the current page as
// numbered lines of text, and turns the commands typed on stdin into taps, typing and picks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Cytanix.CustomControls;
using Cytanix.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Cytanix.Host
{
    public class Phone
    {
        private const string Help = "commands: tap N, type N text, pick N index, hold N, back, show, quit";
        private readonly TextWriter output;
        private readonly MainThread mainThread = new MainThread();
        private readonly Queue<(string question, TaskCompletionSource<string> answer)> questions = new Queue<(string, TaskCompletionSource<string>)>();
        private readonly List<Shown> shown = new List<Shown>();

        public Phone(TextWriter output)
        {
            this.output = output;
        }

        public App App { get; private set; }

        public Page CurrentPage
        {
            get
            {
                var main = Application.Current?.MainPage;
                var top = main?.Navigation.ModalStack.LastOrDefault() ?? main;
                return top is NavigationPage navigationPage ? navigationPage.CurrentPage : top;
            }
        }

        public void Print(string text) => output.WriteLine(text);

        // A question the user answers on the next input line (alerts, sheets, the device's pickers).
        public Task<string> Ask(string question)
        {
            var answer = new TaskCompletionSource<string>();
            questions.Enqueue((question, answer));
            Print($"? {question}");
            return answer.Task;
        }

        public void Start()
        {
            Device.PlatformServices = new PlatformServices(mainThread, Print);
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResourcesProvider());
            DependencyService.RegisterSingleton<INetworkConnection>(new NetworkConnection());
            DependencyService.RegisterSingleton<INotificationService>(new NotificationService(this));
            DependencyService.RegisterSingleton<IClipboardService>(new ClipboardService(this));
            DependencyService.RegisterSingleton<IFilePathHelper>(new FilePathHelper());
            DependencyService.RegisterSingleton<IFacebookManager>(new FacebookManager(this));
            DependencyService.RegisterSingleton<IGoogleManager>(new GoogleManager(this));
            Plugin.DeviceInput.Ask = Ask;
            // Each handler answers for this phone's app only: an earlier phone in the same process (tests) keeps out.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, "Xamarin.SendAlert", async (page, alert) =>
            {
                if (Application.Current != App)
                    return;
                var buttons = alert.Cancel == null ? $"[{alert.Accept}]" : alert.Accept == null ? $"[{alert.Cancel}]" : $"[y: {alert.Accept} / n: {alert.Cancel}]";
                var answer = await Ask($"alert: {alert.Title} {alert.Message} {buttons}".Replace("  ", " "));
                alert.SetResult(alert.Cancel == null || answer.Trim().StartsWith("y", StringComparison.OrdinalIgnoreCase));
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, "Xamarin.ShowActionSheet", async (page, sheet) =>
            {
                if (Application.Current != App)
                    return;
                var options = sheet.Buttons.Concat(new[] { sheet.Destruction, sheet.Cancel }).Where(o => o != null).ToList();
                var answer = await Ask($"sheet: {sheet.Title} " + string.Join(" ", options.Select((o, i) => $"[{i + 1}: {o}]")));
                sheet.SetResult(int.TryParse(answer, out var n) && n >= 1 && n <= options.Count ? options[n - 1] : sheet.Cancel);
            });
            Run(() =>
            {
                App = new App();
                typeof(Application).GetMethod("SendStart", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(App, null);
            });
        }

        // One input line: the answer to a waiting question, or a command. False after quit.
        public bool Execute(string line)
        {
            if (questions.Count > 0)
            {
                var (_, answer) = questions.Dequeue();
                Run(() => answer.SetResult(line));
                return true;
            }
            var parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || parts[0] == "show")
            {
                Run(() => { });
                return true;
            }
            if (parts[0] == "quit")
                return false;
            if (parts[0] == "back")
            {
                Run(Back);
                return true;
            }
            if (parts.Length < 2 || !int.TryParse(parts[1], out var number) || number < 1 || number > shown.Count)
            {
                Print(Help);
                return true;
            }
            var target = shown[number - 1];
            var text = parts.Length > 2 ? parts[2] : string.Empty;
            Action action = parts[0] switch
            {
                "tap" => target.Tap,
                "type" => () => target.Type(text),
                "pick" when int.TryParse(text, out var index) => () => target.Pick(index),
                "hold" => target.Hold,
                _ => null
            };
            if (action == null)
                Print(Help);
            else
                Run(action);
            return true;
        }

        // Runs the action on the main thread, then the app until it is idle or asks something, then shows the page
        // (also while it waits on a delay, e.g. a banner that hides after some seconds).
        private void Run(Action action)
        {
            mainThread.Post(_ => action(), null);
            do
                mainThread.RunUntilIdle(Asking, Show);
            while (Enable());
            Show();
        }

        private bool Asking()
        {
            Enable();
            return questions.Count > 0;
        }

        // The page on screen has its renderer, as on the phone: the alerts it asked for come up.
        private bool Enable()
        {
            var page = CurrentPage;
            if (page == null || page.IsPlatformEnabled)
                return false;
            mainThread.Post(_ => page.IsPlatformEnabled = true, null);
            return true;
        }

        private void Back()
        {
            var page = CurrentPage;
            var main = Application.Current.MainPage;
            // The press goes to the top page, not to a NavigationPage holding it, so a modal that
            // wraps a navigation stack is popped whole, where on Android that stack is popped
            // first; on the first page Android leaves the app, while here only a message is
            // printed.
            if (page == null || page.SendBackButtonPressed())
                return;
            if (main.Navigation.ModalStack.Count > 0)
                main.Navigation.PopModalAsync();
            else if (main is NavigationPage navigationPage && navigationPage.Navigation.NavigationStack.Count > 1)
                navigationPage.PopAsync();
            else
                Print("(first page: nothing to go back to)");
        }

        public void Show()
        {
            shown.Clear();
            var page = CurrentPage;
            if (page == null)
                return;
            Print($"== {page.GetType().Name}{(string.IsNullOrEmpty(page.Title) ? "" : " - " + page.Title)}");
            foreach (var item in page.ToolbarItems)
                Add(new Shown(this, item), $"toolbar: {item.Text}");
            Walk(page);
            if (questions.Count > 0)
                Print($"? {questions.Peek().question}");
        }

        private void Walk(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            if (element is View view && (view.GestureRecognizers.OfType<TapGestureRecognizer>().Any() || LongPressedEffect.GetCommand(view) != null))
            {
                Add(new Shown(this, view), $"tap{(LongPressedEffect.GetCommand(view) != null ? "/hold" : "")}: {string.Join(" ", Texts(view)).Trim()}");
                if (view is Label)
                    return;
            }
            switch (element)
            {
                case Label label:
                    if (!string.IsNullOrWhiteSpace(label.Text ?? label.FormattedText?.ToString()))
                        Add(new Shown(this, label), $"label: {label.Text ?? label.FormattedText.ToString()}");
                    return;
                case Entry entry:
                    Add(new Shown(this, entry), $"entry \"{entry.Placeholder}\"{Red(entry.PlaceholderColor)}: {(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}");
                    return;
                case Editor editor:
                    Add(new Shown(this, editor), $"editor \"{editor.Placeholder}\"{Red(editor.PlaceholderColor)}: {editor.Text}");
                    return;
                case SearchBar search:
                    Add(new Shown(this, search), $"search \"{search.Placeholder}\": {search.Text}");
                    return;
                case Button button:
                    Add(new Shown(this, button), $"button: {button.Text}");
                    return;
                case ImageButton imageButton:
                    Add(new Shown(this, imageButton), $"button: {Source(imageButton.Source)}");
                    return;
                case Picker picker:
                    var items = picker.Items.Select((text, i) => $"{i}: {text}");
                    Add(new Shown(this, picker), $"picker \"{picker.Title}\" = {picker.SelectedItem ?? "(none)"} {{{string.Join(", ", items)}}}");
                    return;
                case CustomDatePicker nullableDate:
                    Add(new Shown(this, nullableDate), $"date: {nullableDate.NullableDate?.ToString(nullableDate.Format) ?? nullableDate.PlaceHolder}");
                    return;
                case DatePicker date:
                    Add(new Shown(this, date), $"date: {date.Date.ToString(date.Format)}");
                    return;
                case TimePicker time:
                    Add(new Shown(this, time), $"time: {time.Time}");
                    return;
                case Switch toggle:
                    Add(new Shown(this, toggle), $"switch: {(toggle.IsToggled ? "on" : "off")}");
                    return;
                case CheckBox check:
                    Add(new Shown(this, check), $"checkbox: {(check.IsChecked ? "checked" : "unchecked")}");
                    return;
                case WebView web:
                    Add(new Shown(this, web), $"web: {(web.Source as UrlWebViewSource)?.Url}");
                    return;
                case ListView list:
                    WalkList(list);
                    return;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
                Walk(child);
        }

        private void WalkList(ListView list)
        {
            var index = 0;
            foreach (var item in list.ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>())
            {
                // Each showing builds a new cell from the template for every item, where the
                // phone's ListView builds and reuses cells for rows on screen only;
                // IsGroupingEnabled is not followed, so each group passes through ItemTemplate as
                // one item, and headers and footers are not shown.
                var template = list.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, list) : list.ItemTemplate;
                var cell = template?.CreateContent() as Cell;
                if (cell == null)
                    continue;
                cell.BindingContext = item;
                cell.Parent = list;
                Add(new Shown(this, list, index++, cell), $"item: {string.Join(" ", Texts(cell)).Trim()}");
                if (cell is ViewCell viewCell)
                    Walk(viewCell.View);
            }
        }

        private static IEnumerable<string> Texts(Element element) =>
            element is Label label ? new[] { label.Text } :
            element is Image image && image.IsVisible ? new[] { $"[{Source(image.Source)}]" } :
            element is VisualElement visual && !visual.IsVisible ? Enumerable.Empty<string>() :
            ((IElementController)element).LogicalChildren.SelectMany(Texts);

        private static string Source(ImageSource source) =>
            source is FileImageSource file ? file.File : source is UriImageSource uri ? uri.Uri?.ToString() : "image";

        private static string Red(Color color) => color == Color.Red ? " [red]" : "";

        private void Add(Shown target, string text)
        {
            shown.Add(target);
            Print($"{shown.Count,3} {text}");
        }

        // What a numbered line stands for, and what the commands do to it.
        private class Shown
        {
            private readonly Phone phone;
            private readonly object element;
            private readonly int row;
            private readonly Cell cell;

            public Shown(Phone phone, object element, int row = -1, Cell cell = null)
            {
                this.phone = phone;
                this.element = element;
                this.row = row;
                this.cell = cell;
            }

            public void Tap()
            {
                // As on the phone, a view that is not enabled takes no tap.
                if (element is VisualElement visual && !visual.IsEnabled)
                {
                    phone.Print("not enabled: nothing happens");
                    return;
                }
                switch (element)
                {
                    case ListView list:
                        list.NotifyRowTapped(row, cell);
                        break;
                    case IButtonController button:
                        // Only Clicked, with the button's Command, is raised, where a tap on the
                        // phone also raises Pressed and Released.
                        button.SendClicked();
                        break;
                    case IMenuItemController item:
                        item.Activate();
                        break;
                    case Switch toggle:
                        toggle.IsToggled = !toggle.IsToggled;
                        break;
                    case CheckBox check:
                        check.IsChecked = !check.IsChecked;
                        break;
                    case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                        // Each TapGestureRecognizer fires on this one tap whatever its
                        // NumberOfTapsRequired, where on the phone one that needs two taps waits
                        // for a double tap.
                        foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                            typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(tap, new object[] { view });
                        break;
                    default:
                        phone.Print("nothing to tap there");
                        break;
                }
            }

            public void Type(string text)
            {
                switch (element)
                {
                    case InputView input:
                        // Focused to type into, left when done, as on the phone.
                        ((IElementController)input).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
                        // The text is set in one step, so TextChanged comes once for the whole
                        // text, where typing on the phone changes it once per key.
                        input.Text = text;
                        ((IElementController)input).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
                        break;
                    // A picker takes only a date or time that it can show, as on the phone.
                    case DatePicker date when DateTime.TryParseExact(text, date.Format, CultureInfo.InvariantCulture, DateTimeStyles.None, out var day):
                        date.Date = day;
                        break;
                    case TimePicker time when TimeSpan.TryParse(text, CultureInfo.InvariantCulture, out var clock):
                        time.Time = clock;
                        break;
                    case DatePicker date:
                        phone.Print($"not a date: type it as {date.Format}");
                        break;
                    case TimePicker _:
                        phone.Print("not a time: type it as hh:mm");
                        break;
                    default:
                        phone.Print("nothing to type into there");
                        break;
                }
            }

            public void Pick(int index)
            {
                if (element is Picker picker)
                    picker.SelectedIndex = index;
                else
                    phone.Print("nothing to pick there");
            }

            public void Hold()
            {
                var view = element as BindableObject;
                var command = view == null ? null : LongPressedEffect.GetCommand(view);
                if (command == null)
                    phone.Print("nothing to hold there");
                else
                    command.Execute(LongPressedEffect.GetCommandParameter(view));
            }
        }
    }
}
