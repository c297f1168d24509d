/*
 * Builds, in code, a card for one group row: a shadowed frame around a two-row grid. The top row
 * is a header showing the bound Description and Code plus a small colour dot, and the bottom row
 * shows three captioned amounts. LoadDataTemplate assembles the card and resolves colours and the
 * corner radius through a local lookup, which it passes to CreateAmountFrame for each amount. Text
 * bindings use paths against the inherited binding context, so values appear only once a context
 * is set; the colour dot binds to the _tpRows field instead.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Shared;
using PritaVia.Base;

namespace PritaVia.Shared.Pages.Staff {
  [XamlCompilation (XamlCompilationOptions.Compile)] 
	public partial class TpRowGroupTemplate : ContentViewBase {
    
		public TpRowGroupTemplate () {
      
			// Loads the XAML part of this partial class, including any resources it declares,
			// which GetResource later checks before the application dictionary.
			InitializeComponent ();
		}

		private View LoadDataTemplate () {
			// Prefers a key found in this view's own Resources and falls back to the
			// application-wide dictionary, so a local entry overrides a global one of the same
			// name.
			object GetResource (string key) {
				if (Resources!=null && Resources.TryGetValue (key, out object value)) {
					return value;
				}
				return Application.Current.Resources[key];
			}
			double fontSizeMedium=Device.GetNamedSize (NamedSize.Medium, typeof (Label));
			// The casts unbox, so the resource must be stored exactly as a float or Color,
			// otherwise an InvalidCastException is thrown.
			Frame frameCard=new Frame {
				Padding=new Thickness (0),
				CornerRadius=(float)GetResource ("cornerRadius"),
				BackgroundColor=(Color)GetResource ("colorLight"),
				IsClippedToBounds=true,
				HasShadow=true
			};
			Grid gridCard=new Grid {
				RowSpacing=0,
				ColumnSpacing=0,
				BackgroundColor=Color.White
			};
			gridCard.RowDefinitions.Add (new RowDefinition { Height=new GridLength (2, GridUnitType.Star) });
			gridCard.RowDefinitions.Add (new RowDefinition { Height=new GridLength (2, GridUnitType.Star) });
			// Six columns of 2* plus one of 1* make 13 width units, so each two-column amount
			// block gets 4/13 of the card and the last column 1/13.
			for (int i=0;i<6;i++) {
				gridCard.ColumnDefinitions.Add (new ColumnDefinition { Width=new GridLength (2, GridUnitType.Star) });
			}
			gridCard.ColumnDefinitions.Add (new ColumnDefinition { Width=new GridLength (1, GridUnitType.Star) });
			//Header
			Frame frameHeader=new Frame {
				BackgroundColor=(Color)GetResource ("colorSecondary"),
				Padding=new Thickness (3),
				Margin=new Thickness (0),
				CornerRadius=0,
				HasShadow=false
			};
			Grid.SetRow (frameHeader, 0);
			Grid.SetColumn (frameHeader, 0);
			// Spanning all seven columns lets the header fill the whole top row.
			Grid.SetColumnSpan (frameHeader, 7);
			Grid gridHeader=new Grid ();
			Frame frameDescription=new Frame {
				BackgroundColor=(Color)GetResource ("colorSecondary"),
				CornerRadius=0,
				Padding=new Thickness (3),
				VerticalOptions=LayoutOptions.Center,
				HasShadow=false
			};
			Grid.SetRow (frameDescription, 0);
			Grid.SetColumn (frameDescription, 0);
			Grid.SetColumnSpan (frameDescription, 3);
			Label labelDescription=new Label {
				FontSize=fontSizeMedium,
				TextColor=(Color)GetResource ("colorLight"),
				FontAttributes=FontAttributes.Bold
			};
			labelDescription.SetBinding (Label.TextProperty, "Description");
			frameDescription.Content=labelDescription;
			gridHeader.Children.Add (frameDescription);
			StackLayout stackCode=new StackLayout {
				Margin=new Thickness (0),
				Padding=new Thickness (0),
				Spacing=7,
				HorizontalOptions=LayoutOptions.End
			};
			Grid.SetRow (stackCode, 0);
			Grid.SetColumn (stackCode, 4);
			Frame frameColor=new Frame {
				Margin=new Thickness (0),
				Padding=new Thickness (0),
				HorizontalOptions=LayoutOptions.End,
				VerticalOptions=LayoutOptions.Start,
				WidthRequest=15,
				HeightRequest=15,
				CornerRadius=20,
				HasShadow=false
			};
			// Uses an explicit source, so this binding ignores the card's binding context, unlike
			// the Description and Code labels.
			frameColor.SetBinding (VisualElement.BackgroundColorProperty, new Binding ("TpRowsColor", source: _tpRows));
			stackCode.Children.Add (frameColor);
			Frame frameCode=new Frame {
				BackgroundColor=(Color)GetResource ("colorSecondary"),
				CornerRadius=0,
				Padding=new Thickness (0),
				Margin=new Thickness (0),
				HorizontalOptions=LayoutOptions.End,
				VerticalOptions=LayoutOptions.End,
				HasShadow=false
			};
			Label labelCode=new Label {
				FontSize=fontSizeMedium,
				TextColor=(Color)GetResource ("colorLight"),
				FontAttributes=FontAttributes.Bold,
				HorizontalOptions=LayoutOptions.EndAndExpand
			};
			labelCode.SetBinding (Label.TextProperty, "Code");
			frameCode.Content=labelCode;
			stackCode.Children.Add (frameCode);
			gridHeader.Children.Add (stackCode);
			frameHeader.Content=gridHeader;
			gridCard.Children.Add (frameHeader);
			//Amounts
			gridCard.Children.Add (CreateAmountFrame ("Fee", "FeeDisplayStr", 0, GetResource));
			gridCard.Children.Add (CreateAmountFrame ("Ins", "PatReductionsDisplayStr", 2, GetResource));
			gridCard.Children.Add (CreateAmountFrame ("Pat", "PatDisplayStr", 4, GetResource));
			frameCard.Content=gridCard;
			return frameCard;
		}

		/// <summary>
		/// Builds one bottom-row block with a fixed underlined caption over a label bound to
		/// bindingPath, placed at the given column and spanning two. It takes the caller's resource
		/// lookup so it resolves colours the same way as the header.
		/// </summary>
		private Frame CreateAmountFrame (string caption, string bindingPath, int column, System.Func<string, object> getResource) {
			Frame frameAmount=new Frame {
				CornerRadius=0,
				Padding=new Thickness (0),
				HasShadow=false
			};
			Grid.SetRow (frameAmount, 1);
			Grid.SetColumn (frameAmount, column);
			Grid.SetColumnSpan (frameAmount, 2);
			StackLayout stackAmount=new StackLayout {
				Margin=new Thickness (0),
				Padding=new Thickness (0)
			};
			Label labelCaption=new Label {
				Text=caption,
				TextColor=(Color)getResource ("colorLabel"),
				TextDecorations=TextDecorations.Underline,
				FontAttributes=FontAttributes.Bold,
				Padding=new Thickness (3)
			};
			stackAmount.Children.Add (labelCaption);
			Label labelAmount=new Label {
				TextColor=(Color)getResource ("colorLabel"),
				Padding=new Thickness (0)
			};
			// The path is resolved against the binding context that the card passes down to this
			// label.
			labelAmount.SetBinding (Label.TextProperty, bindingPath);
			stackAmount.Children.Add (labelAmount);
			frameAmount.Content=stackAmount;
			return frameAmount;
		}
 	}
}
