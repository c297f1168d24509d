/*
 * A XAML-compiled toolbar view that exposes a title, a list of toolbar items and an avatar view as
 * two-way bindable properties, with its layout built from the paired XAML.
 */
namespace PritaVia.Base
{
    using System.Collections.Generic;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ODToolBar : ContentViewBase
    {
        /// <summary>
        /// Defaults to an empty string, so an unbound toolbar shows a blank title rather than null.
        /// </summary>
        public static BindableProperty ToolBarTitleProperty
            = BindableProperty.Create(nameof(ODToolBar.ToolBarTitle), typeof(string), typeof(PageBase), string.Empty, BindingMode.TwoWay);

        public string ToolBarTitle
        {
            get => (string)this.GetValue(ODToolBar.ToolBarTitleProperty);
            set => this.SetValue(ODToolBar.ToolBarTitleProperty, value);
        }

        /// <summary>
        /// Items are held as a plain List, so only assigning a new list raises a property change;
        /// adding to or removing from the current list does not.
        /// </summary>
        public static BindableProperty ListODToolBarItemProperty
            = BindableProperty.Create(nameof(ODToolBar.ListODToolBarItem), typeof(List<ODToolbarItem>), typeof(PageBase), new List<ODToolbarItem>(), BindingMode.TwoWay);

        public List<ODToolbarItem> ListODToolBarItem
        {
            get => (List<ODToolbarItem>)this.GetValue(ODToolBar.ListODToolBarItemProperty);
            set => this.SetValue(ODToolBar.ListODToolBarItemProperty, value);
        }

        /// <summary>
        /// Defaults to null, so no avatar content exists until one is set or bound.
        /// </summary>
        public static BindableProperty AvatarViewProperty
            = BindableProperty.Create(nameof(ODToolBar.AvatarView), typeof(View), typeof(PageBase), default(View), BindingMode.TwoWay);

        public View AvatarView
        {
            get => (View)this.GetValue(ODToolBar.AvatarViewProperty);
            set => this.SetValue(ODToolBar.AvatarViewProperty, value);
        }

        public ODToolBar()
        {
            // Builds the child elements declared in the paired XAML, so they must not be used
            // before this call.
            this.InitializeComponent();
        }
    }
}
