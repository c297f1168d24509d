/*
 * Builds the card layout for one row in code, as a two-row, six-column grid inside a framed
 * border. The top row holds a bold description and code, and the bottom row holds five captioned
 * amounts. The text labels bind by property name with no source, so they read from whatever
 * BindingContext the returned view is given. The coloured side bar binds to the _tpRows field, so
 * every card built by the same instance shows the same colour.
 */
using PritaVia.Base;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TpRowGroupTemplate : ContentViewBase
	{
		/// <summary>
		/// Each call creates a new view tree with its own labels and bindings, so separate calls
		/// never share controls.
		/// </summary>
		private View LoadDataTemplate()
		{
			View rResult = null;

			Label descriptionLabel = new Label
			{
				TextColor = Color.Black,
				FontSize = Device.GetNamedSize (NamedSize.Medium, typeof(Label)),
				FontAttributes = FontAttributes.Bold
			};
			// This binding has no Source, so the text comes from the Description property of the
			// view's BindingContext once one is set.
			descriptionLabel.SetBinding(Label.TextProperty, "Description");

			Label codeLabel = new Label
			{
				TextColor = Color.Black,
				FontSize = Device.GetNamedSize (NamedSize.Medium, typeof(Label)),
				FontAttributes = FontAttributes.Bold,
				HorizontalOptions = LayoutOptions.EndAndExpand
			};
			// EndAndExpand pushes the code to the right edge of its cell, away from the
			// description to its left.
			codeLabel.SetBinding(Label.TextProperty, "Code");

			Label feeLabel = new Label
			{
				TextColor = Color.Black,
				Padding = new Thickness(0.0)
			};
			// Only the value is bound here; the fixed caption "Fee" is added above it in the grid
			// below.
			feeLabel.SetBinding(Label.TextProperty, "FeeDisplayStr");

			Label priInsLabel = new Label
			{
				TextColor = Color.Black,
				Padding = new Thickness(0.0)
			};
			priInsLabel.SetBinding(Label.TextProperty, "PriInsDisplayStr");

			Label secInsLabel = new Label
			{
				TextColor = Color.Black,
				Padding = new Thickness(0.0)
			};
			secInsLabel.SetBinding(Label.TextProperty, "SecInsDisplayStr");

			Label discountLabel = new Label
			{
				TextColor = Color.Black,
				Padding = new Thickness(0.0)
			};
			discountLabel.SetBinding(Label.TextProperty, "DiscountDisplayStr");

			Label patLabel = new Label
			{
				TextColor = Color.Black,
				Padding = new Thickness(0.0)
			};
			patLabel.SetBinding(Label.TextProperty, "PatDisplayStr");

			// On a 210-wide grid the bar's column is 10 wide, so this 5-wide centred bar leaves
			// 2.5 on each side.
			BoxView colorBox = new BoxView
			{
				CornerRadius = new CornerRadius(3),
				HorizontalOptions = LayoutOptions.Center,
				WidthRequest = 5.0
			};
			// Unlike the labels, this binding has an explicit Source, so the colour ignores the
			// BindingContext and follows _tpRows.TpRowsColor, updating only if that object raises
			// change notifications.
			colorBox.SetBinding(VisualElement.BackgroundColorProperty, new Binding
			{
				Source = _tpRows,
				Path = "TpRowsColor"
			});

			// The two rows split the height 3:2, so on a 100-unit card the title row gets 60 and
			// the amount row gets 40. The columns split 4:4:4:4:4:1, so on a 210-wide grid the first
			// five columns are 40 wide each and the side bar's is 10.
			rResult = new Frame()
			{
				Margin = 1,
				Padding = 1,
				CornerRadius = 3f,
				Content = new Grid()
				{
					Margin = new Thickness(2.0),
					RowSpacing = 0.0,
					ColumnSpacing = 0.0,

					RowDefinitions = 
					{
						new RowDefinition{ Height = new GridLength(3, GridUnitType.Star) },
						new RowDefinition{ Height = new GridLength(2, GridUnitType.Star) }
					},

					ColumnDefinitions = 
					{
						new ColumnDefinition{ Width = new GridLength(4, GridUnitType.Star) },
						new ColumnDefinition{ Width = new GridLength(4, GridUnitType.Star) },
						new ColumnDefinition{ Width = new GridLength(4, GridUnitType.Star) },
						new ColumnDefinition{ Width = new GridLength(4, GridUnitType.Star) },
						new ColumnDefinition{ Width = new GridLength(4, GridUnitType.Star) },
						new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star) },
					},

					Children = 
					{
						{
							new Frame
							{
								// The four numbers are left, right, top, bottom, so the
								// description spans columns 0 to 2 of the top row and leaves
								// column 3 empty.
								CornerRadius = 0f,
								Padding = new Thickness(1.0),
								HasShadow = false,
								Content = descriptionLabel
							},
							0, 3, 0, 1
						},
						{
							new Frame
							{
								// With two numbers this is column 4, row 0, which puts the code
								// above the Pat amount.
								CornerRadius = 0f,
								Padding = new Thickness(1.0),
								HasShadow = false,
								Content = codeLabel
							},
							4, 0
						},
						{
							new Frame
							{
								// The Fee block sits in column 0 of the bottom row, and the next
								// four blocks fill columns 1 to 4.
								CornerRadius = 0f,
								Padding = new Thickness(1.0),
								HasShadow = false,
								Content = new StackLayout
								{
									Margin = new Thickness(0.0),
									Padding = new Thickness(0.0),
									Children =
									{
										new Label
										{
											// The top padding of 5 moves each caption down from
											// the cell edge, and the bound value stacks directly
											// beneath it.
											Text = "Fee",
											TextColor = Color.Black,
											Padding = new Thickness(0.0,5.0,0.0,0.0)
										},
										feeLabel
									}
								}
							},
							0, 1
						},
						{
							new Frame
							{
								CornerRadius = 0f,
								Padding = new Thickness(1.0),
								HasShadow = false,
								Content = new StackLayout
								{
									Margin = new Thickness(0.0),
									Padding = new Thickness(0.0),
									Children =
									{
										new Label
										{
											// PriIns is column 1 of the amount row.
											Text = "PriIns",
											TextColor = Color.Black,
											Padding = new Thickness(0.0,5.0,0.0,0.0)
										},
										priInsLabel
									}
								}
							},
							1, 1
						},
						{
							new Frame
							{
								CornerRadius = 0f,
								Padding = new Thickness(1.0),
								HasShadow = false,
								Content = new StackLayout
								{
									Margin = new Thickness(0.0),
									Padding = new Thickness(0.0),
									Children =
									{
										new Label
										{
											// SecIns is column 2 of the amount row.
											Text = "SecIns",
											TextColor = Color.Black,
											Padding = new Thickness(0.0,5.0,0.0,0.0)
										},
										secInsLabel
									}
								}
							},
							2, 1
						},
						{
							new Frame
							{
								CornerRadius = 0f,
								Padding = new Thickness(1.0),
								HasShadow = false,
								Content = new StackLayout
								{
									Margin = new Thickness(0.0),
									Padding = new Thickness(0.0),
									Children =
									{
										new Label
										{
											// Discount is column 3 of the amount row.
											Text = "Discount",
											TextColor = Color.Black,
											Padding = new Thickness(0.0,5.0,0.0,0.0)
										},
										discountLabel
									}
								}
							},
							3, 1
						},
						{
							new Frame
							{
								CornerRadius = 0f,
								Padding = new Thickness(1.0),
								HasShadow = false,
								Content = new StackLayout
								{
									Margin = new Thickness(0.0),
									Padding = new Thickness(0.0),
									Children =
									{
										new Label
										{
											// Pat is column 4, the last amount column, before the
											// side bar column.
											Text = "Pat",
											TextColor = Color.Black,
											Padding = new Thickness(0.0,5.0,0.0,0.0)
										},
										patLabel
									}
								}
							},
							4, 1
						},
						{
							colorBox,
							5, 6, 0, 2
						}
					}
				}
			};
			// The returned Frame is not attached to anything yet, so the caller must place it and
			// give it a BindingContext before the labels show data.
			return rResult;
		}
	}
}
