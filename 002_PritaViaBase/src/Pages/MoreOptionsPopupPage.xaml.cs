/*
 * Defines a compiled XAML popup page with two one-way bindable properties: a heading string and a
 * list of action items. The constructor loads the markup and then sets a new MoreOptionsPopupVM as
 * its binding context.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base.Pages;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MoreOptionsPopupPage
{
    public static BindableProperty HeadingProperty = BindableProperty.Create(nameof(Heading), typeof(string), typeof(MoreOptionsPopupPage), "", BindingMode.OneWay);
    public string Heading
    {
        get { return (string)GetValue(HeadingProperty); }
        set
        {
            SetValue(HeadingProperty, value);
        }
    }

    /// <summary>
    /// The default list is one instance held by the property, so every page that never sets
    /// ActionItems reads that same list.
    /// </summary>
    public static BindableProperty ActionItemsProperty = BindableProperty.Create(nameof(ActionItems), typeof(List<MoreOptionsActionItems>), typeof(MoreOptionsPopupPage), new List<MoreOptionsActionItems>() , BindingMode.OneWay);
    public List<MoreOptionsActionItems> ActionItems
    {
        get { return (List<MoreOptionsActionItems>)GetValue(ActionItemsProperty); }
        set
        {
            SetValue(ActionItemsProperty, value);
        }
    }
    public  MoreOptionsPopupPage()
    {
        InitializeComponent();

        // This runs after InitializeComponent, so it replaces any binding context the markup
        // assigned.
        BindingContext = new MoreOptionsPopupVM();
    }
}
