/*
 * Lays a main view over optional left and right action views and slides it sideways to reveal one
 * of them. While dragging, callers pass drag progress to PerformTranslation as a fraction of the
 * control's width. On release, CompleteTranslation either snaps the main view back or slides it to
 * a resting offset worked out from the revealed view's children. Native swipe gestures go straight
 * to CompleteTranslationForSwipe, and the completion and dismissal paths keep IsSwipedView,
 * CanSelectView and the enabled state of both action views in step. A tap either selects the item
 * in its ODListView parent or, when swiped, slides the main view back, and a binding context
 * change resets it without animation.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ODSwipeItemView : ContentViewBase
    {
        public static readonly BindableProperty MainContentProperty = BindableProperty.Create(
            nameof(MainContent),
            typeof(View),
            typeof(ODSwipeItemView),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay ,
            propertyChanged: null);
        public View MainContent
        {
            get { return (View)GetValue(MainContentProperty); }
            set { SetValue(MainContentProperty, value); }
        }

        public static readonly BindableProperty SwipeLeftContentProperty = BindableProperty.Create(
            nameof(SwipeLeftContent),
            typeof(View),
            typeof(ODSwipeItemView),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: null);

        public View SwipeLeftContent
        {
            get { return (View)GetValue(SwipeLeftContentProperty); }
            set { SetValue(SwipeLeftContentProperty, value); }
        }

        /// <summary>
        /// A direction is allowed only when that side has content, so a null view turns that
        /// direction off in every path below.
        /// </summary>
        private bool _doAllowSwipeRight => SwipeRightContent != null;
        private bool _doAllowSwipeLeft => SwipeLeftContent != null;

        public static readonly BindableProperty SwipeRightContentProperty = BindableProperty.Create(
            nameof(SwipeRightContent),
            typeof(View),
            typeof(ODSwipeItemView),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: null);

        public View SwipeRightContent
        {
            get { return (View)GetValue(SwipeRightContentProperty); }
            set { SetValue(SwipeRightContentProperty, value); }
        }

        /// <summary>
        /// Both sides start visible; GetTargetSwipeView then sets this flag and its left
        /// counterpart so that only the side being revealed stays visible.
        /// </summary>
        public static readonly BindableProperty IsRightContentVisibleProperty = BindableProperty.Create(
            nameof(IsRightContentVisible),
            typeof(bool),
            typeof(ODSwipeItemView),
            defaultValue: true,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: null);

        public bool IsRightContentVisible
        {
            get { return (bool)GetValue(IsRightContentVisibleProperty); }
            set { SetValue(IsRightContentVisibleProperty, value); }
        }

        public static readonly BindableProperty IsLeftContentVisibleProperty = BindableProperty.Create(
            nameof(IsLeftContentVisible),
            typeof(bool),
            typeof(ODSwipeItemView),
            defaultValue: true,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: null);

        public bool IsLeftContentVisible
        {
            get { return (bool)GetValue(IsLeftContentVisibleProperty); }
            set { SetValue(IsLeftContentVisibleProperty, value); }
        }

        /// <summary>
        /// Backing store for IsSwipedView, which is true while the main view rests in its
        /// swiped-open position.
        /// </summary>
        public static readonly BindableProperty IsSwipeContentFullyVisibleProperty = BindableProperty.Create(
            nameof(IsSwipedView),
            typeof(bool),
            typeof(ODSwipeItemView),
            defaultValue: false,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: null);

        public bool IsSwipedView 
        {
            get { return (bool)GetValue(IsSwipeContentFullyVisibleProperty); }
            set { SetValue(IsSwipeContentFullyVisibleProperty, value); }
        }

        /// <summary>
        /// This is the fraction of the control's width, in either direction, below which a released
        /// drag snaps back. With the default 0.25 and a width of 400, a drag of 90 units (0.225) is
        /// dismissed.
        /// </summary>
        public double DismissSwipeBefore { get; set; } = 0.25;

        /// <summary>
        /// Duration in milliseconds of each translate and each fade. With ChangeOpacity they run
        /// one after the other, so an animated completion or dismissal takes twice this long.
        /// </summary>
        public uint SwipeDuration { get; set; } = 200;

        public bool ChangeOpacity { get; set; } = false;

        /// <summary>
        /// Cleared when a swipe completes and set back to true by DismissedSwipe.
        /// </summary>
        public bool CanSelectView { get; set; } = true;

        public enum ODSwipeDirection
        {
            None,
            Left,
            Right
        }

        public ODSwipeItemView()
        {
            InitializeComponent();

            // Recorded here so that a BindingContextChanged carrying the same reference does
            // nothing.
            _bindingContextOld = BindingContext;
            BindingContextChanged += ODSwipeItemView_BindingContextChanged;
        }

        private object _bindingContextOld = null;

        private void ODSwipeItemView_BindingContextChanged(object sender, EventArgs e)
        {
            // The comparison is by reference. A new context object, as when the view is reused for
            // another item, resets the swipe at once and without animation, so the new item never
            // shows as swiped.
            if (_bindingContextOld == BindingContext)
                return;
            _bindingContextOld = BindingContext;
            TaskEx.FireAndForget(async () =>
            {
                await ShowMainContent(doAnimate: false);
            });
        }

        /// <summary>
        /// deltaX is the drag distance as a fraction of Width, positive to the right. For example,
        /// 0.3 on a 400-wide view moves the main view 120 to the right and, with ChangeOpacity,
        /// sets its opacity to 0.7.
        /// </summary>
        public void PerformTranslation(double deltaX)
        {
            var swipe = GetSwipeDirection(deltaX);
            // Called for its side effect: it makes the action view on the side being dragged
            // toward the only visible one.
            var targetView = GetTargetSwipeView(swipe);
            switch (swipe)
            {
                case ODSwipeDirection.None: break;
                case ODSwipeDirection.Left:
                    {
                        // With no content on that side the drag is ignored, and the main view
                        // stays where it was.
                        if (!_doAllowSwipeLeft)
                            return;
                        break;
                    }
                case ODSwipeDirection.Right:
                    {
                        if (!_doAllowSwipeRight)
                            return;
                        break;
                    }
            }

            if (ChangeOpacity)
                _mainOuterContent.Opacity = 1 - Math.Abs(deltaX);
            _mainOuterContent.TranslationX = deltaX * Width;
        }

        public async Task<bool> CompleteTranslation(double deltaX)
        {
            // Short drags snap back. With the default threshold, -0.2 is dismissed, while -0.4
            // goes on to complete a left swipe.
            if (Math.Abs(deltaX) < DismissSwipeBefore)
            {
                await DismissedSwipe();
                return false;
            }

            return await CompleteTranslationForSwipe(GetSwipeDirection(deltaX));
        }

        /// <summary>
        /// Only an unswiped view can open. If the view is already swiped, or the direction is None
        /// or has no content, the main view slides back and false is returned.
        /// </summary>
        public async Task<bool> CompleteTranslationForSwipe(ODSwipeDirection swipe, bool doAnimate = true)
        {
            if (!IsSwipedView)
            {
                if ((_doAllowSwipeLeft && swipe == ODSwipeDirection.Left))
                {
                    CanSelectView = false;
                    var targetView = GetTargetSwipeView(swipe);
                    // The resting offset puts the main view just past the contents of the revealed
                    // view; see GetSwipeCompletionX.
                    double newX = GetSwipeCompletionX(swipe, targetView, padding: 10);
                    if (doAnimate)
                    {
                        await _mainOuterContent.TranslateTo(newX, 0, SwipeDuration);
                    }
                    else
                    {
                        _mainOuterContent.TranslationX = newX;
                        _mainOuterContent.TranslationY = 0;
                    }
                    if (ChangeOpacity)
                    {
                        if (doAnimate)
                        {
                            // The fade starts only after the translation has finished, not
                            // alongside it.
                            await _mainOuterContent.FadeTo(0, SwipeDuration);
                        }
                        else
                            _mainOuterContent.Opacity = 0;
                    }
                    SetSwipedView(value: true);
                    return true;
                }
                if (_doAllowSwipeRight && swipe == ODSwipeDirection.Right)
                {
                    CanSelectView = false;
                    var targetView = GetTargetSwipeView(swipe);
                    double newX = GetSwipeCompletionX(swipe, targetView, padding: 10);
                    if (doAnimate)
                    {
                        await _mainOuterContent.TranslateTo(newX, 0, SwipeDuration);
                    }
                    else
                    {
                        _mainOuterContent.TranslationX = newX;
                        _mainOuterContent.TranslationY = 0;
                    }
                    if (ChangeOpacity)
                    {
                        if (doAnimate)
                        {
                            await _mainOuterContent.FadeTo(0, SwipeDuration);
                        }
                        else
                            _mainOuterContent.Opacity = 0;
                    }
                    SetSwipedView(value: true);
                    return true;
                }
            }
            await DismissedSwipe(doAnimate);

            return false;
        }

        private void SetSwipedView(bool value)
        {
            IsSwipedView = value;
            // if not enabled, when returning to blank (without target), selecting the item can still target previously swiped view
            // => force to swiped view, let the Dismiss re-enable when returning to mainView
            if (SwipeLeftContent != null)
                SwipeLeftContent.IsEnabled = value;
            if (SwipeRightContent != null)
                SwipeRightContent.IsEnabled = value;
        }

        /// <summary>
        /// Returns the action view for an allowed direction and makes it the only visible side. For
        /// None, or for a side without content, it returns null and leaves both visibility flags as
        /// they were.
        /// </summary>
        private View GetTargetSwipeView(ODSwipeDirection swipe)
        {
            if (swipe == ODSwipeDirection.Right && _doAllowSwipeRight)
            {
                IsRightContentVisible = true;
                IsLeftContentVisible = false;
                return SwipeRightContent;
            }
            else
            {
                if (swipe == ODSwipeDirection.Left && _doAllowSwipeLeft)
                {
                    IsRightContentVisible = false;
                    IsLeftContentVisible = true;
                    return SwipeLeftContent;
                }
            }
            return null;
        }

        /// <summary>
        /// Restores translation and opacity first, then clears the swiped state, which disables
        /// both action views, and allows selection again.
        /// </summary>
        private async Task DismissedSwipe(bool doAnimate = true)
        {
            if (doAnimate)
            {
                await _mainOuterContent.TranslateTo(0, 0, SwipeDuration);
            }
            else
            {
                _mainOuterContent.TranslationX = 0;
                _mainOuterContent.TranslationY = 0;
            }
            if (ChangeOpacity)
            {
                if (doAnimate)
                {
                    await _mainOuterContent.FadeTo(1, SwipeDuration);
                }
                else
                    _mainOuterContent.Opacity = 1;
            }
            SetSwipedView(value: false);
            CanSelectView = true;
        }

        /// <summary>
        /// Left gives a negative offset: minus the view's width, plus its leftmost child's left
        /// edge, minus the larger of padding and the layout's left padding. For example, width 120,
        /// leftmost child at 20 and left padding 5 give -120+20-10 = -110. Right gives the
        /// rightmost child's right edge plus the larger padding, so children ending at 90 with
        /// right padding 16 give 106. For a view that is neither a layout nor a ContentView, Left
        /// gives -Width and Right gives 0.
        /// </summary>
        private double GetSwipeCompletionX(ODSwipeDirection swipe, View swipeView, double padding = 10)
        {
            var newX = 0.0;
            switch (swipe)
            {
                case ODSwipeDirection.Left:
                    newX = -swipeView.Width;
                    if (swipeView is Layout<View> layout)
                    {
                        newX += layout.Children.Min(x => x.Bounds.Left);
                        newX -= Math.Max(padding, layout.Padding.Left);
                    }
                    else if (swipeView is ContentView content)
                    {
                        newX += content.Content.Bounds.Left;
                        newX -= Math.Max(padding, content.Padding.Left);
                    }
                    break;
                case ODSwipeDirection.Right:
                    if (swipeView is Layout<View> layout1)
                    {
                        newX = layout1.Children.Max(x => x.Bounds.Right);
                        newX += Math.Max(padding, layout1.Padding.Right);
                    }
                    else if (swipeView is ContentView content)
                    {
                        newX = content.Content.Bounds.Right;
                        newX += Math.Max(padding, content.Padding.Right);
                    }
                    break;
            }
            return newX;
        }

        /// <summary>
        /// Passing None always takes the dismissal branch, so this slides the main view back
        /// whatever its current state.
        /// </summary>
        public async Task ShowMainContent(bool doAnimate = true)
        {
            await CompleteTranslationForSwipe(ODSwipeDirection.None, doAnimate);
            SetSwipedView(value: false);
        }

        /// <summary>
        /// Zero maps to None, which CompleteTranslation does not reach with the default threshold,
        /// because 0 falls below it and is dismissed first.
        /// </summary>
        private ODSwipeDirection GetSwipeDirection(double deltaX)
        {
            if (deltaX > 0)
                return ODSwipeDirection.Right;
            if (deltaX < 0)
                return ODSwipeDirection.Left;
            else
                return ODSwipeDirection.None;
        }

        /// <summary>
        /// Hints at the left action: after the delay, swings the main view left and back three
        /// times with shrinking reach. With a completion offset of -110, firstX is -115, and the
        /// later swings reach about -75.9 and -37.95.
        /// </summary>
        public async Task ShakeMainContent(int milliDelay = 3000, uint animationDuration = 250)
        {
            // nice to be sure that swipe animation has finished
            var targetView = GetTargetSwipeView(ODSwipeDirection.Left);
            await Task.Delay(milliDelay);
            var firstX = GetSwipeCompletionX(ODSwipeDirection.Left, targetView, padding: 10) - 5;
            // Stops any translation still running so that the shake starts from a known position.
            _mainOuterContent.CancelAnimations();
            await _mainOuterContent.TranslateTo(firstX, 0, animationDuration);
            await _mainOuterContent.TranslateTo(0, 0, animationDuration);
            await _mainOuterContent.TranslateTo(firstX * 0.66, 0, animationDuration);
            await _mainOuterContent.TranslateTo(0, 0, animationDuration);
            await _mainOuterContent.TranslateTo(firstX * 0.33, 0, animationDuration);
            await _mainOuterContent.TranslateTo(0, 0, animationDuration);
            // Leaves the view exactly at rest once the last swing is done.
            _mainOuterContent.TranslationX = 0;
        }

        /// <summary>
        /// Native swipe gestures complete the swipe directly, with no threshold; up and down swipes
        /// fall through and are ignored.
        /// </summary>
        private void SwipeGestureRecognizer_Swiped(object sender, SwipedEventArgs e)
        {
            switch (e.Direction)
            {
                case SwipeDirection.Left:
                    TaskEx.FireAndForget(async () =>
                    {
                        await CompleteTranslationForSwipe(ODSwipeDirection.Left);
                    });
                    return;
                case SwipeDirection.Right:
                    TaskEx.FireAndForget(async () =>
                    {
                        await CompleteTranslationForSwipe(ODSwipeDirection.Right);
                    });
                    return;
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // when ShowMainContent, Tap is detected by GestureRecognizer but not Button (?!?), so ShowMainContent when it's swpied view, ELSE do SELECT
            if (!IsSwipedView)
            {
                // Selection goes through the containing list, found as the parent's RealParent;
                // inside any other container the tap does nothing.
                if (this.Parent.RealParent is ODListView parent)
                    parent.SelectedItem = BindingContext;
            }
            else
                TaskEx.FireAndForget(async () =>
                {
                    await ShowMainContent(doAnimate: true);
                });
        }
    }
}
