/*
 * A collapsible section. The header and the body each sit in a fixed holder, one above the other
 * in a stack with no spacing. A change to HeaderView, CollapsedView or IsExpanded runs Layout,
 * which puts both views back into their holders and shows or hides the body's holder. IsExpanded
 * is TwoWay, so a bound view model sees the taps and can also open or close the section itself.
 */
using Xamarin.Forms;

namespace PritaVia.Base {
	///<summary>A header that opens and closes the view below it: a tap on HeaderView shows or hides CollapsedView. Starts closed.</summary>
	public class ODCollapsableView : ContentViewBase {
		public static readonly BindableProperty HeaderViewProperty=BindableProperty.Create(nameof(HeaderView),typeof(View),typeof(ODCollapsableView),null,
			propertyChanged:(bindable,oldValue,newValue) => ((ODCollapsableView)bindable).Layout());
		public static readonly BindableProperty CollapsedViewProperty=BindableProperty.Create(nameof(CollapsedView),typeof(View),typeof(ODCollapsableView),null,
			propertyChanged:(bindable,oldValue,newValue) => ((ODCollapsableView)bindable).Layout());
		public static readonly BindableProperty IsExpandedProperty=BindableProperty.Create(nameof(IsExpanded),typeof(bool),typeof(ODCollapsableView),false,BindingMode.TwoWay,
			propertyChanged:(bindable,oldValue,newValue) => ((ODCollapsableView)bindable).Layout());

		private readonly StackLayout _stackLayout=new StackLayout { Spacing=0 };
		/// <summary>
		/// The tap is attached to this holder rather than to HeaderView, so it keeps working when
		/// the header view is replaced.
		/// </summary>
		private readonly ContentView _headerHolder=new ContentView();
		private readonly ContentView _collapsedHolder=new ContentView();

		public View HeaderView { get => (View)GetValue(HeaderViewProperty); set => SetValue(HeaderViewProperty,value); }
		public View CollapsedView { get => (View)GetValue(CollapsedViewProperty); set => SetValue(CollapsedViewProperty,value); }
		public bool IsExpanded { get => (bool)GetValue(IsExpandedProperty); set => SetValue(IsExpandedProperty,value); }

		public ODCollapsableView() {
			TapGestureRecognizer tap=new TapGestureRecognizer();
			// Changing the bindable property, rather than the holder, lets Layout run through
			// propertyChanged and keeps a TwoWay binding in step.
			tap.Tapped+=(sender,e) => IsExpanded=!IsExpanded;
			_headerHolder.GestureRecognizers.Add(tap);
			_stackLayout.Children.Add(_headerHolder);
			_stackLayout.Children.Add(_collapsedHolder);
			Content=_stackLayout;
			// propertyChanged does not fire for defaults, so this call is what hides the body at
			// first.
			Layout();
		}

		///<summary>Measures the view again when it is open, after what it shows has changed (a list that was filled).</summary>
		public void InvalidateHeightIfOpen() {
			if(IsExpanded) {
				// While the section is closed the body takes no room, so measuring again only
				// matters when it is open.
				InvalidateMeasure();
			}
		}

		private void Layout() {
			_headerHolder.Content=HeaderView;
			_collapsedHolder.Content=CollapsedView;
			_collapsedHolder.IsVisible=IsExpanded;
		}
	}
}
