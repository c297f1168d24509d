/*
 * Builds the payment page in code: toolbar commands and a floating payment button over a bound
 * balance summary and statement list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using System.Runtime.CompilerServices;
using CodeBase;
using WeldaNex;

namespace PritaVia.Shared.Pages.Common {
	public partial class PatientPaymentPage:PritaVia.Base.PageBase {

		/// <summary>
		/// The list's selection is written back to SelectedItem only (OneWayToSource), never read
		/// from it.
		/// </summary>
		private void InitializeComponent() {
			var bindingBase1 = new global::Xamarin.Forms.Binding { StringFormat = "Account: {0}", Path = "ListPaySplits[0].PatGuranator.DisplayFullName" };
			var patientPaymentPage = this;
			var nameScope = global::Xamarin.Forms.Internals.NameScope.GetNameScope (patientPaymentPage) ?? new global::Xamarin.Forms.Internals.NameScope ();
			global::Xamarin.Forms.Internals.NameScope.SetNameScope (patientPaymentPage, nameScope);
			nameScope.RegisterName ("_patientPaymentPage", patientPaymentPage);
			if (patientPaymentPage.StyleId == null) {
				patientPaymentPage.StyleId = "_patientPaymentPage";
			}

			this._patientPaymentPage = patientPaymentPage;
			patientPaymentPage.Resources = new global::Xamarin.Forms.ResourceDictionary {
				{
					"ToShortDateConverter",
					new ToShortDateConverter ()
				},
				{
					"StatementRow",
					new global::Xamarin.Forms.ControlTemplate (() => {
       var statementRows = new global::Xamarin.Forms.Grid { Padding = new global::Xamarin.Forms.Thickness (15d, 15d), BackgroundColor = Color.White }; var columnDefinition1 = new global::Xamarin.Forms.ColumnDefinition { Width = (GridLength)new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("50*") };
statementRows.ColumnDefinitions.Add (columnDefinition1); var columnDefinition2 = new global::Xamarin.Forms.ColumnDefinition { Width = (GridLength)new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("50*") };
statementRows.ColumnDefinitions.Add (columnDefinition2); var label1 = new global::Xamarin.Forms.Label { Text = "PatNum - PatientName",TextColor = (Color) Application.Current.Resources ["colorLabelDark"],FontSize = (double)new global::Xamarin.Forms.FontSizeConverter ().ConvertFromInvariantString ("Medium") }; statementRows.Children.Add (label1); label1.SetValue (global::Xamarin.Forms.Grid.RowProperty, 0);
label1.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 0);
var label2 = new global::Xamarin.Forms.Label { Text = "Aging Balance: ",HorizontalTextAlignment =(TextAlignment)new global::Xamarin.Forms.TextAlignmentConverter ().ConvertFromInvariantString ("End"),TextColor = (Color) Application.Current.Resources ["colorLabelDark"],FontSize = (double)new global::Xamarin.Forms.FontSizeConverter ().ConvertFromInvariantString ("Medium") }; statementRows.Children.Add (label2); label2.SetValue (global::Xamarin.Forms.Grid.RowProperty, 1);
label2.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 0);
var label3 = new global::Xamarin.Forms.Label { Text = "Statement On Date: ",HorizontalTextAlignment =(TextAlignment)new global::Xamarin.Forms.TextAlignmentConverter ().ConvertFromInvariantString ("End"),TextColor = (Color) Application.Current.Resources ["colorLabelDark"],FontSize = (double)new global::Xamarin.Forms.FontSizeConverter ().ConvertFromInvariantString ("Medium") }; statementRows.Children.Add (label3); label3.SetValue (global::Xamarin.Forms.Grid.RowProperty, 2);
label3.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 0);
var label4 = new global::Xamarin.Forms.Label { HorizontalTextAlignment =(TextAlignment)new global::Xamarin.Forms.TextAlignmentConverter ().ConvertFromInvariantString ("End"),TextColor = (Color) Application.Current.Resources ["colorLabelDark"],FontSize = (double)new global::Xamarin.Forms.FontSizeConverter ().ConvertFromInvariantString ("Medium") }; statementRows.Children.Add (label4); label4.SetValue (global::Xamarin.Forms.Grid.RowProperty, 0);
label4.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 1);
label4.SetBinding (global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding () { StringFormat = "{0:C}",Path = "SuperFamInsurEstTotalAmt" }); var label5 = new global::Xamarin.Forms.Label { HorizontalTextAlignment =(TextAlignment)new global::Xamarin.Forms.TextAlignmentConverter ().ConvertFromInvariantString ("End"),TextColor = (Color) Application.Current.Resources ["colorLabelDark"],FontSize = (double)new global::Xamarin.Forms.FontSizeConverter ().ConvertFromInvariantString ("Medium") }; statementRows.Children.Add (label5); label5.SetValue (global::Xamarin.Forms.Grid.RowProperty, 1);
label5.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 1);
label5.SetBinding (global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding () { StringFormat = "{0:C}",Path = "BalTotal" }); var label6 = new global::Xamarin.Forms.Label { HorizontalTextAlignment =(TextAlignment)new global::Xamarin.Forms.TextAlignmentConverter ().ConvertFromInvariantString ("End"),TextColor = (Color) Application.Current.Resources ["colorLabelDark"],FontSize = (double)new global::Xamarin.Forms.FontSizeConverter ().ConvertFromInvariantString ("Medium") }; statementRows.Children.Add (label6); label6.SetValue (global::Xamarin.Forms.Grid.RowProperty, 2);
label6.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 1);
label6.SetBinding (global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding () { StringFormat = "{0:d}",Converter = (global::Xamarin.Forms.IValueConverter)Resources ["ToShortDateConverter"],Path = "DateStatement" });
var boxView = new global::Xamarin.Forms.BoxView { BackgroundColor = (Color) Application.Current.Resources ["colorSeparator"] }; statementRows.Children.Add (boxView); boxView.SetValue (global::Xamarin.Forms.Grid.RowProperty, 3);
boxView.SetValue (global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
boxView.MinimumHeightRequest = 1;
boxView.Margin = new global::Xamarin.Forms.Thickness (-15d, 0d);
return statementRows;
				}) },
				{
					"PaymentRow",
					new global::Xamarin.Forms.ControlTemplate (() => {
        var paymentRows = new global::Xamarin.Forms.Grid {  Padding = new global::Xamarin.Forms.Thickness (15d, 15d),
  HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Fill }; var rowDefinition1 = new global::Xamarin.Forms.RowDefinition { Height = (GridLength)new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("Auto") };
paymentRows.RowDefinitions.Add (rowDefinition1); var rowDefinition2 = new global::Xamarin.Forms.RowDefinition { Height = (GridLength)new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("4*") };
paymentRows.RowDefinitions.Add (rowDefinition2); var rowDefinition3 = new global::Xamarin.Forms.RowDefinition { Height = (GridLength)new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("2.5*") };
paymentRows.RowDefinitions.Add (rowDefinition3); var rowDefinition4 = new global::Xamarin.Forms.RowDefinition { Height = (GridLength)new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("2.5*") };
paymentRows.RowDefinitions.Add (rowDefinition4); var rowDefinition5 = new global::Xamarin.Forms.RowDefinition { Height = (GridLength)new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("3") };
paymentRows.RowDefinitions.Add (rowDefinition5); var columnDefinition1 = new global::Xamarin.Forms.ColumnDefinition { Width = (GridLength)new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("5*") };
paymentRows.ColumnDefinitions.Add (columnDefinition1); var columnDefinition2 = new global::Xamarin.Forms.ColumnDefinition { Width = (GridLength)new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("5*") };
paymentRows.ColumnDefinitions.Add (columnDefinition2); var amountTendered = new global::Xamarin.Forms.Label { Text = "Amount Tendered (Cash)", BackgroundColor = (Color) Application.Current.Resources["colorPrimary"], FontSize =Device.GetNamedSize (NamedSize.Medium, typeof (Label)), TextColor = (Color) Application.Current.Resources["colorSecondaryLight"] }; paymentRows.Children.Add (amountTendered); amountTendered.SetValue (global::Xamarin.Forms.Grid.RowProperty, 0);
amountTendered.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 0);
amountTendered.SetValue (global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
var amountTenderedEntry = new global::Xamarin.Forms.Entry () { Keyboard = Keyboard.Numeric, Placeholder = "0.00",  FontSize =Device.GetNamedSize (NamedSize.Medium, typeof (Label)), HorizontalTextAlignment = TextAlignment.End, Text = "$0.00", VerticalOptions = LayoutOptions.Center }; paymentRows.Children.Add (amountTenderedEntry); amountTenderedEntry.SetValue (global::Xamarin.Forms.Grid.RowProperty, 0);
amountTenderedEntry.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 0);
amountTenderedEntry.SetValue (global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
amountTenderedEntry.SetBinding (global::Xamarin.Forms.Entry.TextProperty, new global::Xamarin.Forms.Binding () { Path = "AmountTendered" });
var paymentNote = new global::Xamarin.Forms.Label { Text = "Payment Note:", FontSize =Device.GetNamedSize (NamedSize.Medium, typeof (Label)), TextColor = (Color) Application.Current.Resources["colorLabelDark"], VerticalOptions = LayoutOptions.CenterAndExpand }; paymentRows.Children.Add (paymentNote); paymentNote.SetValue (global::Xamarin.Forms.Grid.RowProperty, 1);
paymentNote.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 0);
paymentNote.SetValue (global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
var paymentNoteEntry = new global::Xamarin.Forms.Entry () { Keyboard = Keyboard.Text, Placeholder = "Add a note",  FontSize =Device.GetNamedSize (NamedSize.Medium, typeof (Label)), HorizontalTextAlignment = TextAlignment.End, Margin = new Thickness (5d) }; paymentRows.Children.Add (paymentNoteEntry); paymentNoteEntry.SetValue (global::Xamarin.Forms.Grid.RowProperty, 1);
paymentNoteEntry.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 0);
paymentNoteEntry.SetValue (global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
paymentNoteEntry.SetBinding (global::Xamarin.Forms.Entry.TextProperty, new global::Xamarin.Forms.Binding () { Path = "PaymentNote" });
var chargesSinceLast = new global::Xamarin.Forms.Label { Text = "Charges Since Last Statement", BackgroundColor = (Color) Application.Current.Resources ["colorPrimary"], FontSize = (double)new global::Xamarin.Forms.FontSizeConverter ().ConvertFromInvariantString ("Medium"), TextColor = (Color) Application.Current.Resources ["colorSecondaryLight"] }; paymentRows.Children.Add (chargesSinceLast); chargesSinceLast.SetValue (global::Xamarin.Forms.Grid.RowProperty, 2);
chargesSinceLast.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 0);
chargesSinceLast.SetValue (global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
var chargesSinceLastValue = new global::Xamarin.Forms.Label { HorizontalTextAlignment =(TextAlignment)new global::Xamarin.Forms.TextAlignmentConverter ().ConvertFromInvariantString ("End"),FontSize = (double)new global::Xamarin.Forms.FontSizeConverter ().ConvertFromInvariantString ("Medium"),TextColor = (Color) Application.Current.Resources ["colorLabelDark"] }; paymentRows.Children.Add (chargesSinceLastValue); chargesSinceLastValue.SetValue (global::Xamarin.Forms.Grid.RowProperty, 2);
chargesSinceLastValue.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 0);
chargesSinceLastValue.SetValue (global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
chargesSinceLastValue.SetBinding (global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding () { StringFormat = "{0:C}",Path = "ChargeAmtSinceLastStatement" }); var paymentsSinceLast = new global::Xamarin.Forms.Label { Text = "Payments Since Last Statements", BackgroundColor = (Color) Application.Current.Resources ["colorPrimary"], FontSize = (double)new global::Xamarin.Forms.FontSizeConverter ().ConvertFromInvariantString ("Medium"), TextColor = (Color) Application.Current.Resources ["colorSecondaryLight"] }; paymentRows.Children.Add (paymentsSinceLast); paymentsSinceLast.SetValue (global::Xamarin.Forms.Grid.RowProperty, 3);
paymentsSinceLast.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 0);
paymentsSinceLast.SetValue (global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
var paymentsSinceLastValue = new global::Xamarin.Forms.Label { HorizontalTextAlignment =(TextAlignment)new global::Xamarin.Forms.TextAlignmentConverter ().ConvertFromInvariantString ("End"),FontSize = (double)new global::Xamarin.Forms.FontSizeConverter ().ConvertFromInvariantString ("Medium"),TextColor = (Color) Application.Current.Resources ["colorLabelDark"] }; paymentRows.Children.Add (paymentsSinceLastValue); paymentsSinceLastValue.SetValue (global::Xamarin.Forms.Grid.RowProperty, 3);
paymentsSinceLastValue.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 0);
paymentsSinceLastValue.SetValue (global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
paymentsSinceLastValue.SetBinding (global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding () { StringFormat = "{0:C}",Path = "PaymentAmtSinceLastStatement" });
var boxView5 = new global::Xamarin.Forms.BoxView { BackgroundColor = (Color) Application.Current.Resources ["colorSeparator"] }; paymentRows.Children.Add (boxView5); boxView5.SetValue (global::Xamarin.Forms.Grid.RowProperty, 4);
boxView5.SetValue (global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
boxView5.MinimumHeightRequest = 1;
boxView5.Margin = new global::Xamarin.Forms.Thickness (-15d, 0d);
return paymentRows;
				}) }
			};
			patientPaymentPage.SetBinding (Xamarin.Forms.Page.TitleProperty, bindingBase1);

			var menuItem1 = new global::Xamarin.Forms.ToolbarItem { Text = "Refresh" };
			var bindingBase2 = new global::Xamarin.Forms.Binding { Path = "RefreshDataCommand" };
			menuItem1.SetBinding (global::Xamarin.Forms.MenuItem.CommandProperty, bindingBase2);
			patientPaymentPage.ToolbarItems.Add (menuItem1);
			var menuItem2 = new global::Xamarin.Forms.ToolbarItem { Text = "Manage" };
			var bindingBase3 = new global::Xamarin.Forms.Binding { Path = "ManageCommand" };
			menuItem2.SetBinding (global::Xamarin.Forms.MenuItem.CommandProperty, bindingBase3);
			patientPaymentPage.ToolbarItems.Add (menuItem2);
			var contentView = new global::Xamarin.Forms.ContentView {
				HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Fill
			};
			var floatingButtonView = new global::PritaVia.Base.ODFloatingButtonView ();
			var bindingBase4 = new global::Xamarin.Forms.Binding { Path = "PaymentCommand" };
			floatingButtonView.SetBinding (global::PritaVia.Base.ODFloatingButtonView.ButtonClickCommandProperty, bindingBase4);
			floatingButtonView.SetValue (global::PritaVia.Base.ODFloatingButtonView.LocationProperty, global::PritaVia.Base.ButtonLocation.BottomRight);
			var bindingBase5 = new global::Xamarin.Forms.Binding { Path = "IsPaymentsAllowed" };
			floatingButtonView.SetBinding (global::PritaVia.Base.ODFloatingButtonView.IsButtonVisibleProperty, bindingBase5);
			floatingButtonView.SetValue (global::PritaVia.Base.ODFloatingButtonView.ButtonSizeProperty, 50);
			var imageResourceExtension1 = new global::PritaVia.Base.ImageResourceExtension { Source = "PritaVia.Base.Resources.ic_payment_black.png" };
			floatingButtonView.ButtonImageSource = (global::Xamarin.Forms.ImageSource)((global::Xamarin.Forms.Xaml.IMarkupExtension)imageResourceExtension1).ProvideValue (null);
			var bindingBase6 = new global::Xamarin.Forms.Binding { Path = "IsPaymentsAllowed" };
			var dataTrigger1 = new global::Xamarin.Forms.DataTrigger (typeof(global::PritaVia.Base.ODFloatingButtonView)) {
				Binding = bindingBase6, Value = "false"
			};
			var setter1 = new global::Xamarin.Forms.Setter {
				Property = global::PritaVia.Base.ODFloatingButtonView.IsButtonVisibleProperty, Value = false
			};
			dataTrigger1.Setters.Add (setter1);
			((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.TriggerBase>) floatingButtonView.GetValue (global::Xamarin.Forms.VisualElement.TriggersProperty)).Add (dataTrigger1);
			var bindingBase7 = new global::Xamarin.Forms.Binding { Path = "IsPaymentsAllowed" };
			var dataTrigger2 = new global::Xamarin.Forms.DataTrigger (typeof(global::PritaVia.Base.ODFloatingButtonView)) {
				Binding = bindingBase7, Value = "true"
			};
			var setter2 = new global::Xamarin.Forms.Setter {
				Property = global::PritaVia.Base.ODFloatingButtonView.IsButtonVisibleProperty, Value = true
			};
			dataTrigger2.Setters.Add (setter2);
			((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.TriggerBase>) floatingButtonView.GetValue (global::Xamarin.Forms.VisualElement.TriggersProperty)).Add (dataTrigger2);
			var grid1 = new global::Xamarin.Forms.Grid {
				Padding = new global::Xamarin.Forms.Thickness (15d), HorizontalOptions =global::Xamarin.Forms.LayoutOptions.FillAndExpand
			};
			var gridRow1 = new global::Xamarin.Forms.RowDefinition { Height = (GridLength)new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("5*") };
			grid1.RowDefinitions.Add (gridRow1);
			var gridRow2 = new global::Xamarin.Forms.RowDefinition { Height = (GridLength)new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("5*") };
			grid1.RowDefinitions.Add (gridRow2);
			var gridRow3 = new global::Xamarin.Forms.RowDefinition { Height = (GridLength)new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("3") };
			grid1.RowDefinitions.Add (gridRow3);
			var gridRow4 = new global::Xamarin.Forms.RowDefinition { Height = (GridLength)new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("90*") };
			grid1.RowDefinitions.Add (gridRow4);
			var gridColumn1 = new global::Xamarin.Forms.ColumnDefinition { Width = (GridLength)new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("50*") };
			grid1.ColumnDefinitions.Add (gridColumn1);
			var gridColumn2 = new global::Xamarin.Forms.ColumnDefinition { Width = (GridLength)new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("50*") };
			grid1.ColumnDefinitions.Add (gridColumn2);
			var pendingLabel = new global::Xamarin.Forms.Label {
				Text = "* Payment Pending - May Not Be Reflected in Balance", FontSize = (double)new global::Xamarin.Forms.FontSizeConverter ().ConvertFromInvariantString ("Medium"), TextColor =(Color) Application.Current.Resources ["colorLabelDark"],
				HorizontalTextAlignment = TextAlignment.Start, VerticalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.CenterAndExpand
			};
			pendingLabel.SetValue (global::Xamarin.Forms.Grid.RowProperty, 0);
			pendingLabel.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 0);
			pendingLabel.SetValue (global::Xamarin.Forms.Grid.RowSpanProperty, 2);
			grid1.Children.Add (pendingLabel);
			var bindingBase8 = new global::Xamarin.Forms.Binding { StringFormat = "Last Statement Balance: {0:C}", Path = "StatementBalance" };
			var statementBalanceLabel = new global::Xamarin.Forms.Label {
				FontSize = (double)new global::Xamarin.Forms.FontSizeConverter ().ConvertFromInvariantString ("Medium"), TextColor =(Color) Application.Current.Resources ["colorLabelDark"], HorizontalTextAlignment =(TextAlignment)new global::Xamarin.Forms.TextAlignmentConverter ().ConvertFromInvariantString ("End")
			};
			statementBalanceLabel.SetValue (global::Xamarin.Forms.Grid.RowProperty, 0);
			statementBalanceLabel.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 1);
			statementBalanceLabel.SetBinding (global::Xamarin.Forms.Label.TextProperty, bindingBase8);
			grid1.Children.Add (statementBalanceLabel);
			var bindingBase9 = new global::Xamarin.Forms.Binding { StringFormat = "Payments Since Last Statement: {0:C}", Path = "PaymentAmtSinceLastStatement" };
			var paymentsSinceLastLabel = new global::Xamarin.Forms.Label {
				FontSize = (double)new global::Xamarin.Forms.FontSizeConverter ().ConvertFromInvariantString ("Medium"), TextColor =(Color) Application.Current.Resources ["colorLabelDark"], HorizontalTextAlignment =(TextAlignment)new global::Xamarin.Forms.TextAlignmentConverter ().ConvertFromInvariantString ("End")
			};
			paymentsSinceLastLabel.SetValue (global::Xamarin.Forms.Grid.RowProperty, 1);
			paymentsSinceLastLabel.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 1);
			paymentsSinceLastLabel.SetBinding (global::Xamarin.Forms.Label.TextProperty, bindingBase9);
			grid1.Children.Add (paymentsSinceLastLabel);
			var separator = new global::Xamarin.Forms.BoxView { BackgroundColor = (Color) Application.Current.Resources ["colorSeparator"] };
			separator.SetValue (global::Xamarin.Forms.Grid.RowProperty, 2);
			separator.SetValue (global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
			grid1.Children.Add (separator);
			var scrollView = new global::Xamarin.Forms.ScrollView ();
			scrollView.SetValue (global::Xamarin.Forms.Grid.RowProperty, 3);
			scrollView.SetValue (global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
			var collectionView = new global::PritaVia.Base.ODSelectableStackLayout ();
			var bindingBase10 = new global::Xamarin.Forms.Binding { Path = "ListAccountGridRows" };
			collectionView.SetBinding (global::PritaVia.Base.ODSelectableStackLayout.SelectableItemsSourceProperty, bindingBase10);
			collectionView.SetValue (global::Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.White);
			collectionView.SetValue (global::PritaVia.Base.ODSelectableStackLayout.ShowSelectionArrowProperty, false);
			var bindingBase11 = new global::Xamarin.Forms.Binding { Mode = global::Xamarin.Forms.BindingMode.OneWayToSource, Path = "SelectedItem" };
			collectionView.SetBinding (global::PritaVia.Base.ODSelectableStackLayout.SelectedItemProperty, bindingBase11);
			var dataTemplate1 = new global::Xamarin.Forms.DataTemplate (() => {
        var grid2 = new global::Xamarin.Forms.Grid {
				  	Padding = new global::Xamarin.Forms.Thickness (15d, 5d), ColumnSpacing = (double) (0d)
				  }; var columnDefinition3 = new global::Xamarin.Forms.ColumnDefinition ();
				  grid2.ColumnDefinitions.Add (columnDefinition3); var columnDefinition4 = new global::Xamarin.Forms.ColumnDefinition ();
				  grid2.ColumnDefinitions.Add (columnDefinition4);
          var statementRowsGrid = new global::Xamarin.Forms.Grid { Padding = new global::Xamarin.Forms.Thickness (15d, 15d), BackgroundColor = Color.White }; var columnDefinition5 = new global::Xamarin.Forms.ColumnDefinition { Width = (GridLength)new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("50*") };
statementRowsGrid.ColumnDefinitions.Add (columnDefinition5); var columnDefinition6 = new global::Xamarin.Forms.ColumnDefinition { Width = (GridLength)new global::Xamarin.Forms.GridLengthTypeConverter ().ConvertFromInvariantString ("50*") };
statementRowsGrid.ColumnDefinitions.Add (columnDefinition6); var label4 = new global::Xamarin.Forms.Label { Text = "PatNum - PatientName",TextColor = (Color) Application.Current.Resources ["colorLabelDark"],FontSize = (double)new global::Xamarin.Forms.FontSizeConverter ().ConvertFromInvariantString ("Medium") }; statementRowsGrid.Children.Add (label4); label4.SetValue (global::Xamarin.Forms.Grid.RowProperty, 0);
label4.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 0);
var label5 = new global::Xamarin.Forms.Label { Text = "Aging Balance: ",HorizontalTextAlignment =(TextAlignment)new global::Xamarin.Forms.TextAlignmentConverter ().ConvertFromInvariantString ("End"),TextColor = (Color) Application.Current.Resources ["colorLabelDark"],FontSize = (double)new global::Xamarin.Forms.FontSizeConverter ().ConvertFromInvariantString ("Medium") }; statementRowsGrid.Children.Add (label5); label5.SetValue (global::Xamarin.Forms.Grid.RowProperty, 1);
label5.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 0);
var label6 = new global::Xamarin.Forms.Label { Text = "Statement On Date: ",HorizontalTextAlignment =(TextAlignment)new global::Xamarin.Forms.TextAlignmentConverter ().ConvertFromInvariantString ("End"),TextColor = (Color) Application.Current.Resources ["colorLabelDark"],FontSize = (double)new global::Xamarin.Forms.FontSizeConverter ().ConvertFromInvariantString ("Medium") }; statementRowsGrid.Children.Add (label6); label6.SetValue (global::Xamarin.Forms.Grid.RowProperty, 2);
label6.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 0);
var label7 = new global::Xamarin.Forms.Label { HorizontalTextAlignment =(TextAlignment)new global::Xamarin.Forms.TextAlignmentConverter ().ConvertFromInvariantString ("End"),TextColor = (Color) Application.Current.Resources ["colorLabelDark"],FontSize = (double)new global::Xamarin.Forms.FontSizeConverter ().ConvertFromInvariantString ("Medium") }; statementRowsGrid.Children.Add (label7); label7.SetValue (global::Xamarin.Forms.Grid.RowProperty, 0);
label7.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 1);
label7.SetBinding (global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding () { StringFormat = "{0:C}",Path = "SuperFamInsurEstTotalAmt" }); var label8 = new global::Xamarin.Forms.Label { HorizontalTextAlignment =(TextAlignment)new global::Xamarin.Forms.TextAlignmentConverter ().ConvertFromInvariantString ("End"),TextColor = (Color) Application.Current.Resources ["colorLabelDark"],FontSize = (double)new global::Xamarin.Forms.FontSizeConverter ().ConvertFromInvariantString ("Medium") }; statementRowsGrid.Children.Add (label8); label8.SetValue (global::Xamarin.Forms.Grid.RowProperty, 1);
label8.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 1);
label8.SetBinding (global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding () { StringFormat = "{0:C}",Path = "BalTotal" }); var label9 = new global::Xamarin.Forms.Label { HorizontalTextAlignment =(TextAlignment)new global::Xamarin.Forms.TextAlignmentConverter ().ConvertFromInvariantString ("End"),TextColor = (Color) Application.Current.Resources ["colorLabelDark"],FontSize = (double)new global::Xamarin.Forms.FontSizeConverter ().ConvertFromInvariantString ("Medium") }; statementRowsGrid.Children.Add (label9); label9.SetValue (global::Xamarin.Forms.Grid.RowProperty, 2);
label9.SetValue (global::Xamarin.Forms.Grid.ColumnProperty, 1);
label9.SetBinding (global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding () { StringFormat = "{0:d}",Converter = (global::Xamarin.Forms.IValueConverter)Resources ["ToShortDateConverter"],Path = "DateStatement" });
var boxView1 = new global::Xamarin.Forms.BoxView { BackgroundColor = (Color) Application.Current.Resources ["colorSeparator"] }; statementRowsGrid.Children.Add (boxView1); boxView1.SetValue (global::Xamarin.Forms.Grid.RowProperty, 3);
boxView1.SetValue (global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
boxView1.MinimumHeightRequest = 1;
boxView1.Margin = new global::Xamarin.Forms.Thickness (-15d, 0d);
grid2.Children.Add (statementRowsGrid);
return grid2;
			});
			collectionView.SetValue (global::PritaVia.Base.ODSelectableStackLayout.SelectableItemDataTemplateProperty, dataTemplate1);
			scrollView.Content = collectionView;
			grid1.Children.Add (scrollView);
			floatingButtonView.SetValue (global::PritaVia.Base.ODFloatingButtonView.ViewBehindProperty, grid1);
			contentView.SetValue (global::Xamarin.Forms.ContentView.ContentProperty, floatingButtonView);
			patientPaymentPage.SetValue (global::Xamarin.Forms.ContentPage.ContentProperty, contentView);
		}
	}
}
