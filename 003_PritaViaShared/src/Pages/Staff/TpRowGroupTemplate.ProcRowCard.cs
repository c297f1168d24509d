/*
 * Builds in code the visual tree for one card: a rounded frame holding a coloured header and,
 * below it, a row of five labelled amount cells. The header shows the bound Description and Code,
 * plus a colour swatch. LoadDataTemplate assembles the whole tree and returns its root, and
 * AddCell adds each amount cell. Styles, colours and the swatch's binding source are looked up
 * through the objects in parentValues, and resources fall back to the application's resources. The
 * OnPlatform helper picks the swatch's sizes per platform.
 */
using System;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff
{
	public partial class TpRowGroupTemplate : ContentViewBase
	{
		private sealed partial class ProcRowCardLoader
		{
			/// <summary>
			/// Each call creates a new, independent tree, so every item using the template gets its
			/// own controls. A missing resource key or named element makes this throw before
			/// anything is returned.
			/// </summary>
			internal object LoadDataTemplate()
			{
				Frame frameRoot = new Frame();
				frameRoot.Margin = new Thickness(0);
				frameRoot.Margin = new Thickness(5);
				frameRoot.Padding = new Thickness(0);
				// The unboxing cast needs the cornerRadius resource to be stored as a float; a
				// resource of any other numeric type throws InvalidCastException here.
				frameRoot.CornerRadius = (float)FindResource("cornerRadius");
				frameRoot.IsClippedToBounds = true;
				StackLayout stackRoot = new StackLayout();
				//Header with the description, the rows' color and the code
				Frame frameHeader = new Frame();
				frameHeader.BackgroundColor = (Color)FindResource("colorSecondary");
				frameHeader.Padding = new Thickness(3);
				frameHeader.Margin = new Thickness(0);
				frameHeader.CornerRadius = 0f;
				frameHeader.HasShadow = false;
				Grid gridHeader = new Grid();
				Label labelDescription = new Label();
				// The description spans columns 0 and 1 while the code stack sits in column 2, so
				// long text is cut off at its tail rather than running under the swatch and code.
				Grid.SetColumn(labelDescription, 0);
				Grid.SetColumnSpan(labelDescription, 2);
				labelDescription.SetBinding(Label.TextProperty, "Description");
				labelDescription.LineBreakMode = LineBreakMode.TailTruncation;
				labelDescription.FontAttributes = FontAttributes.Bold;
				labelDescription.VerticalTextAlignment = TextAlignment.Center;
				labelDescription.HorizontalTextAlignment = TextAlignment.Start;
				labelDescription.TextColor = (Color)FindResource("colorLight");
				gridHeader.Children.Add(labelDescription);
				StackLayout stackCode = new StackLayout();
				stackCode.Margin = new Thickness(0);
				stackCode.Padding = new Thickness(0);
				stackCode.Spacing = 7;
				Grid.SetRow(stackCode, 0);
				Grid.SetColumn(stackCode, 2);
				stackCode.HorizontalOptions = LayoutOptions.End;
				Frame frameColor = new Frame();
				frameColor.Margin = new Thickness(0);
				frameColor.Padding = new Thickness(0);
				frameColor.HorizontalOptions = LayoutOptions.End;
				frameColor.VerticalOptions = LayoutOptions.Start;
				// On iOS the swatch is 20 by 20 with corner radius 12, and on Android it is 15 by
				// 15 with radius 15; on other platforms each value falls back to the property's
				// own default.
				frameColor.WidthRequest = OnPlatform(20, 15, VisualElement.WidthRequestProperty);
				frameColor.HeightRequest = OnPlatform(20, 15, VisualElement.HeightRequestProperty);
				frameColor.CornerRadius = (float)OnPlatform(12, 15, Frame.CornerRadiusProperty);
				// The other bindings here resolve against the item's BindingContext, but this one
				// takes its source from the element named _tpRows, so every card shows that
				// element's TpRowsColor. FindByName throws if no parent scope knows that name.
				frameColor.SetBinding(VisualElement.BackgroundColorProperty, new Binding("TpRowsColor", source: FindByName("_tpRows")));
				frameColor.HasShadow = false;
				stackCode.Children.Add(frameColor);
				Frame frameCode = new Frame();
				frameCode.BackgroundColor = (Color)FindResource("colorSecondary");
				frameCode.CornerRadius = 0f;
				frameCode.Padding = new Thickness(0);
				frameCode.Margin = new Thickness(0);
				frameCode.HorizontalOptions = LayoutOptions.End;
				frameCode.VerticalOptions = LayoutOptions.End;
				frameCode.HasShadow = false;
				Label labelCode = new Label();
				labelCode.SetBinding(Label.TextProperty, "Code");
				labelCode.TextColor = (Color)FindResource("colorLight");
				labelCode.FontAttributes = FontAttributes.Bold;
				labelCode.HorizontalOptions = LayoutOptions.EndAndExpand;
				frameCode.Content = labelCode;
				stackCode.Children.Add(frameCode);
				gridHeader.Children.Add(stackCode);
				frameHeader.Content = gridHeader;
				stackRoot.Children.Add(frameHeader);
				//Grid of amounts
				Grid gridAmounts = new Grid();
				gridAmounts.Margin = new Thickness(0);
				gridAmounts.Padding = new Thickness(10);
				gridAmounts.RowSpacing = 10;
				gridAmounts.ColumnSpacing = 10;
				gridAmounts.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				// Five columns of weight 4 each share the width equally: 4 of 20 star units, which
				// is one fifth apiece.
				for(int i = 0;i < 5;i++) {
					gridAmounts.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
				}
				// Thickness takes left, top, right, bottom here, so only the first cell drops its
				// left margin; the other four cells have 1 on every side.
				AddCell(gridAmounts, 0, "Fee", "FeeDisplayStr", new Thickness(0, 1, 1, 1));
				AddCell(gridAmounts, 1, "PriIns", "PriInsDisplayStr", new Thickness(1));
				AddCell(gridAmounts, 2, "SecIns", "SecInsDisplayStr", new Thickness(1));
				AddCell(gridAmounts, 3, "Discount", "DiscountDisplayStr", new Thickness(1));
				AddCell(gridAmounts, 4, "Pat", "PatDisplayStr", new Thickness(1));
				stackRoot.Children.Add(gridAmounts);
				frameRoot.Content = stackRoot;
				return frameRoot;
			}

			///<summary>Adds a framed cell with a header label and a bound value label to the given column of the grid.</summary>
			private void AddCell(Grid grid, int column, string header, string bindingPath, Thickness margin)
			{
				// The column picks the grid slot, the header is fixed text, and bindingPath is
				// resolved against the card's BindingContext, so the value label updates with the
				// item.
				Frame frameCell = new Frame();
				Grid.SetRow(frameCell, 0);
				Grid.SetColumn(frameCell, column);
				frameCell.Style = (Style)FindResource("GridFrame");
				StackLayout stackCell = new StackLayout();
				stackCell.BackgroundColor = Color.White;
				stackCell.Margin = margin;
				stackCell.Padding = new Thickness(0);
				Label labelHeader = new Label();
				labelHeader.Text = header;
				labelHeader.Style = (Style)FindResource("GridHeaderLabel");
				stackCell.Children.Add(labelHeader);
				Label labelValue = new Label();
				labelValue.SetBinding(Label.TextProperty, bindingPath);
				labelValue.TextColor = (Color)FindResource("colorLabel");
				labelValue.Padding = new Thickness(3);
				stackCell.Children.Add(labelValue);
				frameCell.Content = stackCell;
				grid.Children.Add(frameCell);
			}

			///<summary>Looks up a resource in the parents of the template, then in the application's resources.</summary>
			private object FindResource(string key)
			{
				// Parents are tried in the order parentValues yields them, and the first match
				// wins. A key on an earlier parent therefore shadows the same key on later parents
				// and in the application.
				foreach(object parent in parentValues) {
					if(parent is VisualElement element && element.Resources.TryGetValue(key, out object value)) {
						return value;
					}
					if(parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out value)) {
						return value;
					}
				}
				// A null Application.Current skips this step and goes straight to the exception.
				if(Application.Current != null && Application.Current.Resources.TryGetValue(key, out object valueApp)) {
					return valueApp;
				}
				throw new XamlParseException($"StaticResource not found for key {key}", new XmlLineInfo());
			}

			///<summary>Finds a named element in the name scopes of the parents of the template.</summary>
			private object FindByName(string name)
			{
				foreach(object parent in parentValues) {
					// Parents without a name scope are skipped, and a scope that doesn't know the
					// name returns null, so the search moves on to the next parent.
					if(parent is BindableObject bindable && NameScope.GetNameScope(bindable) is INameScope scope) {
						object value = scope.FindByName(name);
						if(value != null) {
							return value;
						}
					}
				}
				throw new XamlParseException($"Can not find the object referenced by `{name}`", new XmlLineInfo());
			}

			///<summary>Returns the value for the current platform, or the property's default on other platforms.</summary>
			private static double OnPlatform(double valueIos, double valueAndroid, BindableProperty property)
			{
				// Platforms other than iOS and Android get the property's default converted to
				// double, not either of the given values.
				switch(Device.RuntimePlatform) {
					case Device.iOS:
						return valueIos;
					case Device.Android:
						return valueAndroid;
					default:
						return Convert.ToDouble(property.DefaultValue);
				}
			}
		}
	}
}
