/*
 * Provides a content view that slides a left, right or top menu panel over a body view, dimming
 * the rest behind a semi-transparent background layer. Each open method first closes whatever is
 * open through CloseMenus, shows its panel, animates it into place, and then adds its flag to
 * MenuState. CloseMenus animates every visible panel out together, hides all three panels and the
 * background, and resets MenuState to Closed. The side menus take their width from
 * MenuDisplayRatio and the top menu takes its height from VerticalMenuDisplayRatio. A size change
 * closes the menus before base layout runs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Rg.Plugins.Popup;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ODSlideMenuView : ContentViewBase
	{
        public static BindableProperty BodyProperty = BindableProperty.Create("Body", typeof(View), typeof(ODMovableButtonView), null, BindingMode.OneWay);

        public static BindableProperty LeftMenuBodyProperty = BindableProperty.Create("LeftMenuBody", typeof(View), typeof(ODSlideMenuView), null, BindingMode.OneWay);
        public static BindableProperty LeftMenuContextProperty = BindableProperty.Create("LeftMenuContext", typeof(Object), typeof(ODSlideMenuView), null, BindingMode.OneWay);

        public static BindableProperty RightMenuBodyProperty = BindableProperty.Create("RightMenuBody", typeof(View), typeof(ODSlideMenuView), null, BindingMode.OneWay);
        public static BindableProperty RightMenuContextProperty = BindableProperty.Create("RightMenuContext", typeof(Object), typeof(ODSlideMenuView), null, BindingMode.OneWay);

        public static BindableProperty TopMenuBodyProperty = BindableProperty.Create("TopMenuBody", typeof(View), typeof(ODSlideMenuView), null, BindingMode.OneWay);
        public static BindableProperty TopMenuContextProperty = BindableProperty.Create("TopMenuContext", typeof(Object), typeof(ODSlideMenuView), null, BindingMode.OneWay);

        public static BindableProperty MenuStateProperty = BindableProperty.Create("MenuState", typeof(SlideMenuState), typeof(ODSlideMenuView), null, BindingMode.OneWay);


        public static BindableProperty MenuShownProperty = BindableProperty.Create("MenuShown", typeof(bool), typeof(ODSlideMenuView), false, BindingMode.OneWay);

        public static BindableProperty MenuDisplayRatioProperty = BindableProperty.Create("MenuDisplayRatio", typeof(double), typeof(ODSlideMenuView), 0.5, BindingMode.OneWay);

        public static BindableProperty VerticalMenuDisplayRatioProperty = BindableProperty.Create("VerticalMenuDisplayRatio", typeof(double), typeof(ODSlideMenuView), 0.5, BindingMode.OneWay);


        public View Body
        {
            get { return (View)GetValue(BodyProperty); }
            set { SetValue(BodyProperty, value); }
        }

        public View LeftMenuBody
        {
            get { return (View)GetValue(LeftMenuBodyProperty); }
            set { SetValue(LeftMenuBodyProperty, value); }
        }

        public Object LeftMenuContext
        {
            get { return GetValue(LeftMenuContextProperty); }
            set { SetValue(LeftMenuContextProperty, value); }
        }

        public View RightMenuBody
        {
            get { return (View)GetValue(RightMenuBodyProperty); }
            set { SetValue(RightMenuBodyProperty, value); }
        }

        public Object RightMenuContext
        {
            get { return GetValue(RightMenuContextProperty); }
            set { SetValue(RightMenuContextProperty, value); }
        }

        public View TopMenuBody
        {
            get { return (View)GetValue(TopMenuBodyProperty); }
            set { SetValue(TopMenuBodyProperty, value); }
        }

        public Object TopMenuContext
        {
            get { return GetValue(TopMenuContextProperty); }
            set { SetValue(TopMenuContextProperty, value); }
        }

        public SlideMenuState MenuState
        {
            get { return (SlideMenuState)GetValue(MenuStateProperty); }
            set { SetValue(MenuStateProperty, value); }
        }

        public bool MenuShown
        {
            get { return (bool)GetValue(MenuShownProperty); }
            set { SetValue(MenuShownProperty, value); }
        }

        /// <summary>
        /// Clamped to the range 0 to 1 before storing, so 1.4 is stored as 1 and -0.2 as 0; this is
        /// the fraction of the view's width a side menu takes.
        /// </summary>
        public double MenuDisplayRatio
        {
            get { return (double)GetValue(MenuDisplayRatioProperty); }
            set
            {
                value = Math.Max(0, value);
                value = Math.Min(1, value);
                SetValue(MenuDisplayRatioProperty, value);
            }
        }

        /// <summary>
        /// Clamped to 0 to 1 in the same way; this is the fraction of the view's height the top
        /// menu takes.
        /// </summary>
        public double VerticalMenuDisplayRatio
        {
            get { return (double)GetValue(VerticalMenuDisplayRatioProperty); }
            set
            {
                value = Math.Max(0, value);
                value = Math.Min(1, value);
                SetValue(VerticalMenuDisplayRatioProperty, value);
            }
        }

        public ODSlideMenuView ()
		{
			InitializeComponent ();
		}

        /// <summary>
        /// Each read builds a new command that runs CloseMenus.
        /// </summary>
        public IAsyncCommand CloseCommand
        {
            get { return new AsyncCommand(() => CloseMenus()); }
        }

        /// <summary>
        /// Unlike the left and top menus, calling this while the right menu is already visible does
        /// nothing rather than closing it.
        /// </summary>
        public async Task OpenRightMenu()
        {
            if (_rightMenu.IsVisible)
                return;

            if (MenuState != SlideMenuState.Closed)
                await CloseMenus();

            // Opacity starts at 0 so the panel fades in instead of appearing at full strength when
            // made visible.
            _rightMenu.Opacity = 0;
            _rightMenu.IsVisible = true;
            // FromRgba with integers takes 0 to 255 channels, so alpha 100 is roughly 39 percent
            // black.
            _background.BackgroundColor = Color.FromRgba(0, 0, 0, 100);

            _background.IsVisible = true;
            // The dim layer takes touches while a menu is open, so the body underneath cannot be
            // used.
            _background.InputTransparent = false;

            // The 200 ms fade and the 300 ms slide run together, so the wait ends after about 300
            // ms. With Width 400 and ratio 0.3 the panel lands at x 280 with width 120.
            await Task.WhenAll(new List<Task> {
                _rightMenu.FadeTo(1, 200, Easing.Linear),
                _rightMenu.LayoutTo(new Rectangle(this.Width * (1 - this.MenuDisplayRatio), 0, this.Width * this.MenuDisplayRatio, this.Height), 300, Easing.CubicOut)
            });

            // The flag is added only after the animation finishes, so MenuState stays Closed while
            // the panel is still moving in.
            MenuState |= SlideMenuState.Right;
        }

        public async Task OpenLeftMenu()
        {
            // A second call while the left menu is open closes it instead, so this works as a
            // toggle.
            if (_leftMenu.IsVisible)
            {
                await CloseMenus();
                return;
            }

            if (MenuState != SlideMenuState.Closed)
                await CloseMenus();

            _leftMenu.Opacity = 0;
            _leftMenu.IsVisible = true;
            _background.BackgroundColor = Color.FromRgba(0, 0, 0, 100);

            _background.IsVisible = true;
            _background.InputTransparent = false;

            await Task.WhenAll(new List<Task> {
                _leftMenu.FadeTo(1, 200, Easing.Linear),
                _leftMenu.LayoutTo(new Rectangle(0, 0, this.Width * this.MenuDisplayRatio, this.Height), 300, Easing.CubicOut)
            });

            MenuState |= SlideMenuState.Left;
        }

        public async Task OpenTopMenu()
        {
            if (_topMenu.IsVisible)
            {
                await CloseMenus();
                return;
            }

            if (MenuState != SlideMenuState.Closed)
                await CloseMenus();


            // Only the layout is animated here; opacity is left as it is.
            _topMenu.IsVisible = true;
            _background.BackgroundColor = Color.FromRgba(0, 0, 0, 100);

            _background.IsVisible = true;
            _background.InputTransparent = false;

            await Task.WhenAll(new List<Task> {
                _topMenu.LayoutTo(new Rectangle(0, 0, this.Width, this.Height * this.VerticalMenuDisplayRatio), 300, Easing.CubicOut)
            });

            MenuState |= SlideMenuState.Top;
        }

        public async Task CloseMenus()
        {
            // Returns only when the state is Closed and no panel is visible. If the state is not
            // Closed but nothing is visible, the task list stays empty and WhenAll completes at
            // once.
            if (MenuState == SlideMenuState.Closed && !_rightMenu.IsVisible && !_leftMenu.IsVisible && !_topMenu.IsVisible)
                return;

            List<Task> listClosingTasks = new List<Task>();

            if (_rightMenu.IsVisible)
            {
                // The right panel slides to x equal to Width, which is just off the right edge.
                listClosingTasks.AddRange(new List<Task> {
                    _rightMenu.LayoutTo(new Rectangle(this.Width, 0, this.Width / 2, this.Height), 300, Easing.CubicIn)
                });
            }

            if (_leftMenu.IsVisible)
            {
                listClosingTasks.AddRange(new List<Task> {
                    _leftMenu.LayoutTo(new Rectangle(0, 0, this.Width / 2, this.Height), 300, Easing.CubicIn)
                });
            }

            if(_topMenu.IsVisible)
            {
                listClosingTasks.AddRange(new List<Task>
                {
                    _topMenu.LayoutTo(new Rectangle(0, 0, this.Width, 0), 200, Easing.CubicIn)
                });
            }

            await Task.WhenAll(listClosingTasks);

            // All panels are hidden and the state is reset only after every closing animation has
            // finished.
            _rightMenu.IsVisible = false;
            _leftMenu.IsVisible = false;
            _topMenu.IsVisible = false;

            _background.IsVisible = false;
            _background.InputTransparent = true;

            MenuState = SlideMenuState.Closed;
        }

        /// <summary>
        /// If nothing is open, CloseMenus finishes synchronously and base layout runs right away.
        /// Otherwise base layout runs only after the closing animations, because this async void
        /// override resumes after the await.
        /// </summary>
        protected override async void OnSizeAllocated(double width, double height)
        {
            await CloseMenus();

            base.OnSizeAllocated(width, height);
        }
	}
}
