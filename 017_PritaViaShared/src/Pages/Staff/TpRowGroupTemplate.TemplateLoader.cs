/*
 * Builds, in code, the visual tree for one item of a data template: a white, rounded outer Frame
 * holding a two-row, seven-column Grid whose labels bind to the item's Description, Code,
 * FeeDisplayStr, PatReductionsDisplayStr and PatDisplayStr. Each call creates a fresh set of
 * controls and returns the outer Frame, so templated items never share views. Only the colour
 * bar's binding takes its source from somewhere other than the item's BindingContext. Its source
 * is an element named "_tpRows", resolved through a NameScope attached to the outer Frame and
 * through the parentValues chain, which the method reads but never sets.
 */
using System;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace PritaVia.Shared.Pages.Staff{
	public partial class TpRowGroupTemplate : PritaVia.Base.ContentViewBase {
		private sealed partial class TemplateLoader {
			/// <summary>
			/// Returns the outer Frame typed as object, so a caller gets a new root element on each
			/// call.
			/// </summary>
			internal object LoadDataTemplate() {
				Grid grid = new Grid ();
				Frame rowFrame = new Frame ();
				// The same NameScope is attached to rowFrame and later handed to
				// SimpleValueTargetProvider, so the "_tpRows" lookup starts from this item's
				// scope.
				NameScope nameScope = new NameScope ();
				NameScope.SetNameScope (rowFrame, nameScope);
				rowFrame.SetValue (Xamarin.Forms.Layout.PaddingProperty, new Thickness (2,2,2,2));
				rowFrame.SetValue (Frame.CornerRadiusProperty, 3f);
				rowFrame.SetValue (VisualElement.BackgroundColorProperty, Color.FromHex ("#ffffff"));
				grid.SetValue (Grid.RowSpacingProperty, 0D);
				grid.SetValue (Grid.ColumnSpacingProperty, 0D);
				grid.SetValue (VisualElement.BackgroundColorProperty, Color.FromHex ("#ffffff"));
				RowDefinition topRow = new RowDefinition ();
				// Star heights split the grid 3:2 between the rows. For example, a 100 px tall
				// grid gives 60 px to the top row and 40 px to the bottom row.
				topRow.SetValue (RowDefinition.HeightProperty, (GridLength)new GridLengthTypeConverter ().ConvertFromInvariantString ("3*"));
				grid.RowDefinitions.Add (topRow);
				RowDefinition bottomRow = new RowDefinition ();
				bottomRow.SetValue (RowDefinition.HeightProperty, (GridLength)new GridLengthTypeConverter ().ConvertFromInvariantString ("2*"));
				grid.RowDefinitions.Add (bottomRow);
				// Six 2* columns plus one 1* column make 13 stars. On a 260 px wide grid, each 2*
				// column gets 40 px and the last column gets 20 px; only the colour bar uses that
				// last column.
				ColumnDefinition column0 = new ColumnDefinition ();
				column0.SetValue (ColumnDefinition.WidthProperty, (GridLength)new GridLengthTypeConverter ().ConvertFromInvariantString ("2*"));
				grid.ColumnDefinitions.Add (column0);
				ColumnDefinition column1 = new ColumnDefinition ();
				column1.SetValue (ColumnDefinition.WidthProperty, (GridLength)new GridLengthTypeConverter ().ConvertFromInvariantString ("2*"));
				grid.ColumnDefinitions.Add (column1);
				ColumnDefinition column2 = new ColumnDefinition ();
				column2.SetValue (ColumnDefinition.WidthProperty, (GridLength)new GridLengthTypeConverter ().ConvertFromInvariantString ("2*"));
				grid.ColumnDefinitions.Add (column2);
				ColumnDefinition column3 = new ColumnDefinition ();
				column3.SetValue (ColumnDefinition.WidthProperty, (GridLength)new GridLengthTypeConverter ().ConvertFromInvariantString ("2*"));
				grid.ColumnDefinitions.Add (column3);
				ColumnDefinition column4 = new ColumnDefinition ();
				column4.SetValue (ColumnDefinition.WidthProperty, (GridLength)new GridLengthTypeConverter ().ConvertFromInvariantString ("2*"));
				grid.ColumnDefinitions.Add (column4);
				ColumnDefinition column5 = new ColumnDefinition ();
				column5.SetValue (ColumnDefinition.WidthProperty, (GridLength)new GridLengthTypeConverter ().ConvertFromInvariantString ("2*"));
				grid.ColumnDefinitions.Add (column5);
				ColumnDefinition column6 = new ColumnDefinition ();
				column6.SetValue (ColumnDefinition.WidthProperty, (GridLength)new GridLengthTypeConverter ().ConvertFromInvariantString ("1*"));
				grid.ColumnDefinitions.Add (column6);
				// The top row holds the description across columns 0 to 4, with the code in column
				// 5, so that row never reaches column 6.
				Frame descriptionFrame = new Frame ();
				descriptionFrame.SetValue (Grid.RowProperty, 0);
				descriptionFrame.SetValue (Grid.ColumnProperty, 0);
				descriptionFrame.SetValue (Grid.ColumnSpanProperty, 5);
				descriptionFrame.SetValue (Frame.CornerRadiusProperty, 0f);
				descriptionFrame.SetValue (Xamarin.Forms.Layout.PaddingProperty, new Thickness (0,0,0,0));
				descriptionFrame.SetValue (Frame.HasShadowProperty, false);
				Label descriptionLabel = new Label ();
				descriptionLabel.SetBinding (Label.TextProperty, new Binding ("Description"));
				descriptionLabel.SetValue (Label.TextColorProperty, Color.FromHex ("#000000"));
				descriptionLabel.SetValue (Label.FontAttributesProperty, (FontAttributes)new FontAttributesConverter ().ConvertFromInvariantString ("Bold"));
				// StartAndExpand on both axes pins the description to the top-left of its frame
				// rather than centring it.
				descriptionLabel.SetValue (View.HorizontalOptionsProperty, LayoutOptions.StartAndExpand);
				descriptionLabel.SetValue (View.VerticalOptionsProperty, LayoutOptions.StartAndExpand);
				descriptionFrame.SetValue (ContentView.ContentProperty, descriptionLabel);
				grid.Children.Add (descriptionFrame);
				Frame codeFrame = new Frame ();
				codeFrame.SetValue (Grid.RowProperty, 0);
				codeFrame.SetValue (Grid.ColumnProperty, 5);
				codeFrame.SetValue (Frame.CornerRadiusProperty, 0f);
				codeFrame.SetValue (Xamarin.Forms.Layout.PaddingProperty, new Thickness (0,0,0,0));
				codeFrame.SetValue (Frame.HasShadowProperty, false);
				Label codeLabel = new Label ();
				codeLabel.SetBinding (Label.TextProperty, new Binding ("Code"));
				codeLabel.SetValue (Label.TextColorProperty, Color.FromHex ("#000000"));
				codeLabel.SetValue (Label.FontAttributesProperty, (FontAttributes)new FontAttributesConverter ().ConvertFromInvariantString ("Bold"));
				// EndAndExpand right-aligns the code within its single column, against the
				// description on its left.
				codeLabel.SetValue (View.HorizontalOptionsProperty, LayoutOptions.EndAndExpand);
				codeFrame.SetValue (ContentView.ContentProperty, codeLabel);
				grid.Children.Add (codeFrame);
				// The bottom row is cut into three two-column cells: Fee in columns 0–1, Ins in
				// 2–3 and Pat in 4–5. Each cell has a fixed caption over a bound value.
				Frame feeFrame = new Frame ();
				feeFrame.SetValue (Grid.RowProperty, 1);
				feeFrame.SetValue (Grid.ColumnProperty, 0);
				feeFrame.SetValue (Grid.ColumnSpanProperty, 2);
				feeFrame.SetValue (Frame.CornerRadiusProperty, 0f);
				feeFrame.SetValue (Xamarin.Forms.Layout.PaddingProperty, new Thickness (0,0,0,0));
				feeFrame.SetValue (Frame.HasShadowProperty, false);
				StackLayout feeStack = new StackLayout ();
				feeStack.SetValue (View.MarginProperty, new Thickness (0,0,0,0));
				feeStack.SetValue (Xamarin.Forms.Layout.PaddingProperty, new Thickness (0,0,0,0));
				Label feeCaption = new Label ();
				feeCaption.SetValue (Label.TextProperty, "Fee");
				feeCaption.SetValue (Label.TextColorProperty, Color.FromHex ("#000000"));
				// The 5 px top padding lowers each caption slightly. The value label below it has
				// zero padding, so the two sit close together.
				feeCaption.SetValue (Label.PaddingProperty, new Thickness (0,5,0,0));
				feeStack.Children.Add (feeCaption);
				Label feeLabel = new Label ();
				feeLabel.SetBinding (Label.TextProperty, new Binding ("FeeDisplayStr"));
				feeLabel.SetValue (Label.TextColorProperty, Color.FromHex ("#000000"));
				feeLabel.SetValue (Label.PaddingProperty, new Thickness (0));
				feeStack.Children.Add (feeLabel);
				feeFrame.SetValue (ContentView.ContentProperty, feeStack);
				grid.Children.Add (feeFrame);
				Frame insFrame = new Frame ();
				insFrame.SetValue (Grid.RowProperty, 1);
				insFrame.SetValue (Grid.ColumnProperty, 2);
				insFrame.SetValue (Grid.ColumnSpanProperty, 2);
				insFrame.SetValue (Frame.CornerRadiusProperty, 0f);
				insFrame.SetValue (Xamarin.Forms.Layout.PaddingProperty, new Thickness (0,0,0,0));
				insFrame.SetValue (Frame.HasShadowProperty, false);
				StackLayout insStack = new StackLayout ();
				insStack.SetValue (View.MarginProperty, new Thickness (0,0,0,0));
				insStack.SetValue (Xamarin.Forms.Layout.PaddingProperty, new Thickness (0,0,0,0));
				Label insCaption = new Label ();
				insCaption.SetValue (Label.TextProperty, "Ins");
				insCaption.SetValue (Label.TextColorProperty, Color.FromHex ("#000000"));
				insCaption.SetValue (Label.PaddingProperty, new Thickness (0,5,0,0));
				insStack.Children.Add (insCaption);
				Label insLabel = new Label ();
				insLabel.SetBinding (Label.TextProperty, new Binding ("PatReductionsDisplayStr"));
				insLabel.SetValue (Label.TextColorProperty, Color.FromHex ("#000000"));
				insLabel.SetValue (Label.PaddingProperty, new Thickness (0));
				insStack.Children.Add (insLabel);
				insFrame.SetValue (ContentView.ContentProperty, insStack);
				grid.Children.Add (insFrame);
				Frame patFrame = new Frame ();
				patFrame.SetValue (Grid.RowProperty, 1);
				patFrame.SetValue (Grid.ColumnProperty, 4);
				patFrame.SetValue (Grid.ColumnSpanProperty, 2);
				patFrame.SetValue (Frame.CornerRadiusProperty, 0f);
				patFrame.SetValue (Xamarin.Forms.Layout.PaddingProperty, new Thickness (0,0,0,0));
				patFrame.SetValue (Frame.HasShadowProperty, false);
				StackLayout patStack = new StackLayout ();
				patStack.SetValue (View.MarginProperty, new Thickness (0,0,0,0));
				patStack.SetValue (Xamarin.Forms.Layout.PaddingProperty, new Thickness (0,0,0,0));
				Label patCaption = new Label ();
				patCaption.SetValue (Label.TextProperty, "Pat");
				patCaption.SetValue (Label.TextColorProperty, Color.FromHex ("#000000"));
				patCaption.SetValue (Label.PaddingProperty, new Thickness (0,5,0,0));
				patStack.Children.Add (patCaption);
				Label patLabel = new Label ();
				patLabel.SetBinding (Label.TextProperty, new Binding ("PatDisplayStr"));
				patLabel.SetValue (Label.TextColorProperty, Color.FromHex ("#000000"));
				patLabel.SetValue (Label.PaddingProperty, new Thickness (0));
				patStack.Children.Add (patLabel);
				patFrame.SetValue (ContentView.ContentProperty, patStack);
				grid.Children.Add (patFrame);
				// No Grid.RowProperty is set, so the bar starts in the default row 0, and its
				// RowSpan of 2 stretches it over both rows of column 6. WidthRequest 5 with Center
				// keeps it a thin strip in the middle of that narrow column.
				BoxView colorBar = new BoxView ();
				colorBar.SetValue (BoxView.CornerRadiusProperty, (CornerRadius)new CornerRadiusTypeConverter ().ConvertFromInvariantString ("3"));
				colorBar.SetValue (Grid.RowSpanProperty, 2);
				colorBar.SetValue (Grid.ColumnProperty, 6);
				colorBar.SetValue (View.HorizontalOptionsProperty, LayoutOptions.Center);
				colorBar.SetValue (VisualElement.WidthRequestProperty, 5D);
				Binding colorBinding = new Binding ("TpRowsColor");
				// The array lists targets from the innermost outward: the Binding being given a
				// value, then the bar, the grid and the outer Frame, and after them parentValues
				// from index 4. For example, a parentValues of length 3 gives a 7-element array,
				// with its entries copied to indexes 4–6.
				object[] valuesAndParents = new object[parentValues.Length + 4];
				Array.Copy (parentValues, 0, valuesAndParents, 4, parentValues.Length);
				valuesAndParents[0] = colorBinding;
				valuesAndParents[1] = colorBar;
				valuesAndParents[2] = grid;
				valuesAndParents[3] = rowFrame;
				// Binding.Source is named as the target property, so the value the extension
				// produces is meant to become this binding's source.
				SimpleValueTargetProvider targetProvider = new SimpleValueTargetProvider (valuesAndParents, typeof(Binding).GetRuntimeProperty ("Source"), nameScope);
				XamlServiceProvider serviceProvider = new XamlServiceProvider ();
				// The provider is registered under both IProvideValueTarget and
				// IReferenceProvider, because ReferenceExtension needs the reference service to
				// find a named element.
				serviceProvider.Add (typeof(IProvideValueTarget), targetProvider);
				serviceProvider.Add (typeof(IReferenceProvider), targetProvider);
				// Once Source is set, the "TpRowsColor" path is read from the "_tpRows" element
				// rather than from the row's BindingContext.
				colorBinding.Source = new ReferenceExtension { Name = "_tpRows" }.ProvideValue (serviceProvider);
				// The binding is applied only after Source is assigned, so it attaches with its
				// final source in place.
				colorBar.SetBinding (VisualElement.BackgroundColorProperty, colorBinding);
				grid.Children.Add (colorBar);
				// The grid becomes the outer Frame's content only after all its children are
				// added, and that Frame is the root returned.
				rowFrame.SetValue (ContentView.ContentProperty, grid);
				return rowFrame;
			}
		}
	}
}
