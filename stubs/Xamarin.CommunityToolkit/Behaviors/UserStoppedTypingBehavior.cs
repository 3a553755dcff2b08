// Stand-in for Xamarin.CommunityToolkit's UserStoppedTypingBehavior: once the text has stayed
// unchanged for StoppedTypingTimeThreshold milliseconds, Command runs with CommandParameter or
// else the text.
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Behaviors
{
    public class UserStoppedTypingBehavior : BaseBehavior<InputView>
    {
        public static readonly BindableProperty StoppedTypingTimeThresholdProperty =
            BindableProperty.Create(nameof(StoppedTypingTimeThreshold), typeof(int), typeof(UserStoppedTypingBehavior), 1000);

        public static readonly BindableProperty ShouldDismissKeyboardAutomaticallyProperty =
            BindableProperty.Create(nameof(ShouldDismissKeyboardAutomatically), typeof(bool), typeof(UserStoppedTypingBehavior), false);

        private CancellationTokenSource _typing;

        public int StoppedTypingTimeThreshold
        {
            get => (int)GetValue(StoppedTypingTimeThresholdProperty);
            set => SetValue(StoppedTypingTimeThresholdProperty, value);
        }

        public bool ShouldDismissKeyboardAutomatically
        {
            get => (bool)GetValue(ShouldDismissKeyboardAutomaticallyProperty);
            set => SetValue(ShouldDismissKeyboardAutomaticallyProperty, value);
        }

        protected override void OnAttachedTo(InputView bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnTextChanged;
        }

        private async void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            _typing?.Cancel();
            var typing = _typing = new CancellationTokenSource();
            try
            {
                await Task.Delay(StoppedTypingTimeThreshold, typing.Token);
            }
            catch (TaskCanceledException)
            {
                return;
            }

            // No MinimumLengthThreshold in this stub, unlike XCT, where shorter text does not run
            // the command.
            if (ShouldDismissKeyboardAutomatically)
                View.Unfocus();
            ExecuteCommand(View.Text);
        }
    }
}
