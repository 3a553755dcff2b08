// Stand-in for Xamarin.CommunityToolkit's AnimationBehavior, AnimationBase and FadeAnimation: the
// named event of the view plays the animation on it through Xamarin.Forms' view animations.
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Behaviors
{
    public class AnimationBehavior : EventToCommandBehavior
    {
        public AnimationBase AnimationType { get; set; }

        protected override async void OnEvent(object sender, System.EventArgs eventArgs)
        {
            if (AnimationType != null)
                await AnimationType.Animate((View)sender);
            base.OnEvent(sender, eventArgs);
        }
    }

    public abstract class AnimationBase
    {
        public uint Duration { get; set; }
        public Easing Easing { get; set; }

        public abstract Task Animate(View view);
    }

    /// <summary>
    /// Fades the view out to a third of its opacity and back.
    /// </summary>
    public class FadeAnimation : AnimationBase
    {
        public override async Task Animate(View view)
        {
            await view.FadeTo(0.3, Duration, Easing);
            await view.FadeTo(1, Duration, Easing);
        }
    }
}
