/*
 * Base content page that connects each page to its ViewModelBase view model and to the shared
 * NavigationManager. When the binding context changes, the page gives the view model its
 * validation group and dialog callbacks, and binds toolbar items that have no context yet. Layout
 * changes push portrait and landscape flags into the same view model. On appearing, the page
 * awaits the clinical display hook before it calls the overridable extension. The static ToNavPage
 * wraps pages in styled navigation pages, and SetButtonTitle moves the native toolbar items into
 * the title object's bindable list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using RenneRen.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base
{
    /// <summary>
    /// Normal page
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageBase : ContentPage
    {
        #region Data
        public bool IsClinical { get; set; }
        /// <summary>
        /// Static, so every page shares one value, and the latest layout change on any page
        /// overwrites it.
        /// </summary>
        public static bool IsPortrait { get; set; }

        //business
        public List<ODToolbarItem> ListToolBarItem
        {
            get { return (List<ODToolbarItem>)GetValue(ListToolBarItemProperty); }
            set { SetValue(ListToolBarItemProperty, value); }
        }
        public static BindableProperty UseiOSSafeInsetProperty = BindableProperty.Create(
    propertyName: nameof(UseiOSSafeInset),
    returnType: typeof(bool),
    declaringType: typeof(PageBase),
    defaultValue: true,
    defaultBindingMode: BindingMode.TwoWay);

        public bool UseiOSSafeInset
        {
            get { return (bool)GetValue(UseiOSSafeInsetProperty); }
            set { SetValue(UseiOSSafeInsetProperty, value); }
        }

        public static BindableProperty BodyProperty = BindableProperty.Create(
            propertyName: nameof(Body),
            returnType: typeof(ContentView),
            declaringType: typeof(PageBase),
            defaultBindingMode: BindingMode.TwoWay);

        public ContentView Body
        {
            get => (ContentView)this.GetValue(BodyProperty);
            set => this.SetValue(BodyProperty, value);
        }

        public static BindableProperty OverlayContentProperty = BindableProperty.Create(
    propertyName: nameof(OverlayContent),
    returnType: typeof(View),
    declaringType: typeof(PageBase),
    defaultBindingMode: BindingMode.TwoWay);

        public View OverlayContent
        {
            get => (View)this.GetValue(OverlayContentProperty);
            set => this.SetValue(OverlayContentProperty, value);
        }

        public ODSlideMenuView SlideMenu => _slideMenu;

        public ValidationGroupBehavior PageGroupValidator { get; set; }

        /// <summary>
        /// The default list is created once when the property is registered, so every page that
        /// never sets ListToolBarItem reads that same list instance.
        /// </summary>
        public static BindableProperty ListToolBarItemProperty = BindableProperty.Create(
    propertyName: nameof(ListToolBarItem),
    returnType: typeof(List<ODToolbarItem>),
    declaringType: typeof(PageBase),
    defaultBindingMode: BindingMode.TwoWay,
    defaultValue: new List<ODToolbarItem>());

        public static BindableProperty IsHDDeviceProperty = BindableProperty.Create(
    propertyName: nameof(IsHDDevice),
    returnType: typeof(bool),
    declaringType: typeof(PageBase),
    defaultBindingMode: BindingMode.TwoWay);
        public bool IsHDDevice
        {
            get
            {
                return (bool)GetValue(IsHDDeviceProperty);
            }
            set { SetValue(IsHDDeviceProperty, value); }
        }
        #endregion

        #region Constructor
        public PageBase()
        {
            InitializeComponent();
            // Compares the display's pixel size in density-independent units. For example,
            // 1080x1920 at density 3 gives 360 and 640, which is not HD, while 1440x2560 at
            // density 2 gives 720, which is HD because either threshold is enough.
            var smallDimension = Math.Min(DeviceDisplay.MainDisplayInfo.Width, DeviceDisplay.MainDisplayInfo.Height);
            var largeDimension = Math.Max(DeviceDisplay.MainDisplayInfo.Width, DeviceDisplay.MainDisplayInfo.Height);
            IsHDDevice = (smallDimension / DeviceDisplay.MainDisplayInfo.Density >= 720) || (largeDimension / DeviceDisplay.MainDisplayInfo.Density >= 1280);
            // Exposes the validation group declared in XAML, which InitializeComponent must
            // already have created.
            PageGroupValidator = groupValidation;
            this.BindingContextChanged += PageBase_BindingContextChanged;
            this.LayoutChanged += PageBase_LayoutChanged;
        }
        #endregion

        #region Method

        protected override async void OnAppearing()
        {
            // The clinical display hook is awaited first, so OnAppearingExt overrides run after it
            // finishes. Because the method is async void, an exception from the hook is not
            // returned to the caller.
            await SetupClinicalDisplay();
            OnAppearingExt();
        }
        /// <summary>
        /// Subclasses override this instead of OnAppearing so that the clinical display setup
        /// always runs first.
        /// </summary>
        public virtual void OnAppearingExt() { }

        public async System.Threading.Tasks.Task SetupClinicalDisplay()
        {
            // The hook is optional, and when the delegate is unset, appearing skips straight to
            // the extension.
            if (NavigationManager.Inst.TrySetupClinicalDisplay != null)
            {
                await NavigationManager.Inst.TrySetupClinicalDisplay?.Invoke(this);
            }
        }

        private void PageBase_LayoutChanged(object sender, EventArgs e)
        {
            // A square layout counts as portrait because the comparison is >=.
            IsPortrait = Height >= Width;
            if (BindingContext is ViewModelBase vm)
            {
                vm.IsPortrait = IsPortrait;
                vm.IsLandscape = !IsPortrait;
            }
        }
        private void PageBase_BindingContextChanged(object sender, EventArgs e)
        {
            var window = BindingContext;
            if (window is ViewModelBase vm)
            {
                // Every new view model receives this page's validation group and dialog delegates,
                // so it can show alerts and action sheets through the page without holding a
                // reference to it.
                vm.SetGroupValidator(groupValidation);
                vm.SetDisplayActionSheetAction((title, cancel, destruction, extraButtons) => this.DisplayActionSheet(title, cancel, destruction, extraButtons));
                vm.SetDisplayAlertFunc((title, message, cancel) => this.DisplayAlert(title, message, cancel));
                vm.SetDisplayAlertAcceptFunc(((title, message, accept, cancel) => this.DisplayAlert(title, message, accept, cancel)));
                // Rebinding happens only when at least one toolbar item has no binding context,
                // and then every item is rebound, including items that already had one.
                if (ToolbarItems.Count > 0 && ToolbarItems.Any(x => x.BindingContext == null))
                {
                    var windowVMType = vm.GetType();
                    if (IsGenericTypeOf(windowVMType, typeof(SplitPageVM<,>)))
                    {
                        // For split pages, the toolbar binds to the secondary view model, which is
                        // read by reflection through the property name "ViewModelSecondary".
                        object splitVM = windowVMType.GetProperty("ViewModelSecondary").GetValue(vm);
                        ToolbarItems.ToList().ForEach(x => x.BindingContext = splitVM);
                    }
                    else
                    {
                        ToolbarItems.ToList().ForEach(x => x.BindingContext = vm);
                    }
                }
            }
        }

        /// <summary>
        /// Matches only when the runtime type is itself a constructed generic whose definition is
        /// the given open generic. A non-generic subclass of SplitPageVM&lt;,&gt; returns false.
        /// </summary>
        static bool IsGenericTypeOf(Type objType, Type genericType)
        {
            return objType.IsGenericType &&
                objType.GetGenericTypeDefinition().IsAssignableFrom(genericType);
        }

        public void SetToolBarMenuItems(IList<ToolbarItem> listToolBarItems)
        {
            // Clears first, so the given items replace the current ones instead of being appended.
            ToolbarItems.Clear();

            foreach (var item in listToolBarItems)
            {
                ToolbarItems.Add(item);
            }
        }
        public static Xamarin.Forms.NavigationPage ToNavPage(Xamarin.Forms.Page page, Enum pageTitleEnum = null, string iconFileName = "")
        {
            // An existing navigation page is reused as it is, and only its title and icon are
            // updated.
            if (page is Xamarin.Forms.NavigationPage navPage)
            {
                if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
                {
                    // The title is set only on Android. A null enum gives a null title.
                    navPage.Title = pageTitleEnum?.GetDescription();
                }
                if (!string.IsNullOrEmpty(iconFileName))
                {
                    navPage.IconImageSource = ImageSource.FromFile(iconFileName);
                }
                return navPage;
            }
            else
            {
                var baseNavPage = new Xamarin.Forms.NavigationPage(page);
                if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
                {
                    baseNavPage.Title = pageTitleEnum?.GetDescription();
                }
                if (!string.IsNullOrEmpty(iconFileName))
                {
                    baseNavPage.IconImageSource = ImageSource.FromFile(iconFileName);
                }
                // Only a newly created wrapper reports pops to the NavigationManager, together
                // with the title enum captured here.
                baseNavPage.Popped += (o, e) =>
                {
                    NavigationManager.Inst.PopNavChildPage(e.Page, pageTitleEnum);
                };
                // Copies the inner page's binding context, so bindings on the wrapper resolve
                // against the same view model.
                baseNavPage.BindingContext = page.BindingContext;

                var odRD = new PritaViaResourceDictionary();
                // Bar colors come from the "colorPrimary" and "colorLight" entries in a new
                // resource dictionary instance.
                baseNavPage.BarBackgroundColor = odRD.GetObjectFromDictionary<Color>("colorPrimary");
                baseNavPage.BarTextColor = odRD.GetObjectFromDictionary<Color>("colorLight");
                return baseNavPage;
            }
        }

        public void SetButtonTitle(bool isEnabled, View content)
        {
            // The title object must be visible before SetODToolBarItems runs, because that method
            // ignores items while it is hidden.
            _titleObject.IsVisible = true;
            _titleObject.AvatarView = content;
            OverlayContent = content;
            // ToList takes a snapshot, so clearing ToolbarItems afterwards does not empty the list
            // that was just copied.
            SetODToolBarItems(ToolbarItems.ToList());
            ToolbarItems.Clear();
        }

        public void SetODToolBarItems(List<ToolbarItem> listToolBarItems)
        {
            // A null or empty list leaves ListToolBarItem unchanged.
            if (_titleObject.IsVisible && !listToolBarItems.IsNullOrEmpty())
            {
                // Wraps each native ToolbarItem in an ODToolbarItem and assigns a new list, so the
                // bindable property raises a change.
                ListToolBarItem = listToolBarItems.Select(x => new ODToolbarItem(x)).ToList();
            }
        }
        #endregion
    }
}
