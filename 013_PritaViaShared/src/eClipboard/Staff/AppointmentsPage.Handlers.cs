/*
 * Code-behind for a staff appointments page. It lays the appointment collection out as a
 * seven-column vertical grid with no spacing. The user can pick one operatory through a popup and
 * step the selected date forward, or back as far as today. When an appointment card is scaled, the
 * zoom handlers turn its scaled height into ten-minute slots and compare that with the columns its
 * scale leaves free. They then move the card and its neighbours by changing column, span,
 * TranslationX and WidthRequest. A template selector picks the time template for DateTime items
 * and the grid template for anything else.
 */
using WeldaNex;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using PritaVia.Shared;
using Rg.Plugins.Popup.Extensions;
using PritaVia.Shared.Controls;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentsPage : PageBase
    {
        public AppointmentsPage()
        {
            InitializeComponent();

            ItemsLayout itemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical)
            {
                HorizontalItemSpacing = 0,
                VerticalItemSpacing = 0,
                Span = 7
            };

            AppointmentsCollectionView.ItemsLayout = itemsLayout; 
        }

        /// <summary>
        /// Uses an `as` cast, so this is null unless BindingContext is an
        /// AppointmentsPageViewModel. The handlers below dereference it without checking, so the
        /// binding context must be set before they run.
        /// </summary>
        protected AppointmentsPageViewModel ViewModel
        {
            get => BindingContext as AppointmentsPageViewModel;
        }

        async void SelectOperatoryButton_Clicked(object sender, EventArgs e)
        {
            // selectionMax limits the popup to one pick, and only the first selected item is used.
            var popup = new SelectOperatoriesPopup(selectionMax: 1);
            await Navigation.PushPopupAsync(popup);
            try
            {
                // If the awaited task is cancelled, the catch below swallows it and the view model
                // keeps its previous operatory.
                var selected = await popup.PopupClosedTask;
                if (selected.FirstOrDefault() is Operatory operatory)
                {
                    // Both the current and the pinned operatory get the same selection.
                    ViewModel.Operatory = operatory;
                    ViewModel.PinnedOperatory = operatory;
                }
            }
            catch (TaskCanceledException) { }
        }

        private void OnPrevDateTapped(object sender, EventArgs e)
        {
            // Blocks moving before today. If DateSelected is today, one day earlier is yesterday,
            // which is less than today's date, so nothing changes. Moving forward has no limit.
            if (ViewModel.DateSelected.Date.AddDays(-1) < DateTime.Now.Date)
                return;
            ViewModel.DateSelected = ViewModel.DateSelected.Date.AddDays(-1);
        }

        private void OnNextDateTapped(object sender, EventArgs e)
        {
            // Using .Date drops any time of day before adding the day.
            ViewModel.DateSelected = ViewModel.DateSelected.Date.AddDays(1);
        }

        protected override void OnZoomedOut(ScaleContentEventArgs e)
        {
            base.OnZoomedOut(e);
            if (e == null)
            {
                return;
            }

            if (e.View is AppointmentItem appointmentItem)
            {
                var grid = appointmentItem.Parent as Grid;
                if (grid == null)
                {
                    return;
                }

                // Cards are only moved when the grid holds more than one child; a lone card keeps
                // its place.
                var count = grid.Children.Count;
                if (count > 1) //more than 1 appts
                {
                    //get height, then convert to x height
                    var appointmentHeight = appointmentItem.HeightRequest * appointmentItem.Scale;
                    // Example: HeightRequest 60 at Scale 0.5 gives 30. With HourHeight 60 that is
                    // 30 minutes, or 3 ten-minute slots, which is then raised to the minimum of 5.
                    var numberOfMinutes = appointmentHeight / ViewModel.HourHeight * 60;
                    var timeSlotsClashed = numberOfMinutes / 10;

                    //minimum sieze of rectangle
                    if (timeSlotsClashed < 5)
                    {
                        timeSlotsClashed = 5;
                    }

                    var index = grid.Children.IndexOf(appointmentItem);

                    // Columns left from this card's position. For example, Scale 0.25 at index 2
                    // gives 4 - 2 = 2, which is less than 5 slots, so the card is moved left.
                    var roomLeft = 1 / appointmentItem.Scale - index; //Room available to write to

                    if (timeSlotsClashed > roomLeft)
                    {
                        var oldIndex = index;

                        //Move AppointmentItem to left, in a reverse order, every slot to left increases width by 1/4
                        while (timeSlotsClashed > roomLeft && appointmentItem.TranslationX != 0)
                        {
                            index--;
                            roomLeft = 1 / appointmentItem.Scale - index;
                            appointmentItem.TranslationX = index * appointmentItem.Width;
                            appointmentItem.WidthRequest = ((Device.Idiom == TargetIdiom.Tablet) ? 200 : 100) / appointmentItem.Scale;
                        }

                        // The column is set to wherever the loop stopped. The cards passed over
                        // are then shifted right.
                        Grid.SetColumn(appointmentItem, index);

                        //Move cards in between to right
                        RearrangeItemsPosition(oldIndex, index, grid, appointmentItem);
                    }
                }
            }
        }

        protected void OnZoomedIn(ScaleContentEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            if (e.View is AppointmentItem appointmentItem)
            {
                var grid = appointmentItem.Parent as Grid;
                if (grid == null)
                {
                    return;
                }

                var count = grid.Children.Count;
                if (count > 1) //more than 1 appts
                {
                    //get height, then convert to x height
                    var appointmentHeight = appointmentItem.HeightRequest * appointmentItem.Scale;
                    var numberOfMinutes = appointmentHeight / ViewModel.HourHeight * 60;
                    var timeSlotsClashed = numberOfMinutes / 10;

                    //minimum sieze of rectangle
                    if (timeSlotsClashed < 5)
                    {
                        timeSlotsClashed = 5;
                    }

                    // If the slots fit within 1/Scale columns, the card goes back to column 0 with
                    // that span. Scale 0.2 gives 5 columns; Scale 0.3 gives 3.33, which is
                    // truncated to span 3.
                    if (timeSlotsClashed <= 1 / appointmentItem.Scale) //if it can fit back to original spot
                    {
                        Grid.SetColumnSpan(appointmentItem, (int)(1 / appointmentItem.Scale));
                        Grid.SetColumn(appointmentItem, 0);
                        return;
                    }

                    var ogColumn = Grid.GetColumn(appointmentItem);
                    // Nothing is rearranged unless the card's column plus its slots runs past the
                    // columns its scale allows.
                    var roomNeeded = ogColumn + timeSlotsClashed; //slots from ogCol to end of clash
                    if (roomNeeded > 1 / appointmentItem.Scale)
                    {
                        var childList = grid.Children.Select(child => (child as AppointmentItem)).OrderBy(child => Grid.GetColumn(child)).ToList(); //load up children in order of column
                        // Total columns the cards ask for. For example, scales 0.5 and 0.25 give 2
                        // + 4 = 6. Math.Round(6 - 1) = 5 is at least 2 children, so the first
                        // branch shifts the other cards in the same column left by their width.
                        var totalLoad = childList.Sum((child) => 1 / child.Scale);

                        if (Math.Round(totalLoad - 1) >= childList.Count) //atleast take half the width
                        {
                            foreach (var child in childList) //before this appt
                            {
                                if (Grid.GetColumn(child) == ogColumn && child != appointmentItem)
                                    child.TranslationX -= child.Width; //move before appts to left to ensure min width
                            }
                        }
                        else //cant fit even all available columns
                        {
                            // Starts from this card's own column demand. The offset where laid-out
                            // neighbours begin is its column plus that demand, times its width.
                            double clashWidth = 1 / appointmentItem.Scale;

                            //find minimum column widths
                            double finalTransform = appointmentItem.Width * ogColumn + appointmentItem.Width * clashWidth;

                            // Walks the cards from the highest column down. Cards at or after
                            // ogColumn are placed side by side from that offset at a fixed width.
                            // The first card that fails the test, which may be this card itself,
                            // adds its 1/Scale to clashWidth and stops the walk.
                            foreach (var child in childList.Reverse<AppointmentItem>()) //during, used to move during childrens
                            {
                                if (Grid.GetColumn(child) >= ogColumn && child != appointmentItem) //all except the following appts
                                {
                                    child.TranslationX = finalTransform;
                                    child.WidthRequest = (double)((Device.Idiom == TargetIdiom.Tablet) ? 200 : 100) / child.Scale;
                                    finalTransform += child.Width;
                                }
                                else
                                {
                                    clashWidth += 1 / child.Scale;
                                    break;
                                }
                            }

                            // Inner grid width divided among the rounded-up clash count. For
                            // example, 700 wide with no margins and clashWidth 3.5 gives 700 / 4 =
                            // 175.
                            double baseWidth = (grid.Width - grid.Margin.Left - grid.Margin.Right) / Math.Ceiling(clashWidth);

                            // The card spans from ogColumn to the last column, with its offset
                            // cleared and its width taken from baseWidth.
                            Grid.SetColumnSpan(appointmentItem, grid.ColumnDefinitions.Count - ogColumn);
                            Grid.SetColumn(appointmentItem, ogColumn);
                            appointmentItem.TranslationX = 0;
                            appointmentItem.WidthRequest = baseWidth / appointmentItem.Scale;
                        }

                        RearrangeItemsPosition(ogColumn, ogColumn, grid, appointmentItem);
                    }
                }
            }
        }

        /// <summary>
        /// When the column changed, cards whose midpoint falls between the new and old column move
        /// right by the gap times this card's width. The midpoint is column + (Scale - 1) / 2, so
        /// column 1 at Scale 0.5 gives 0.75. Moving from column 2 to 0 shifts cards with midpoints
        /// in [0, 2] two widths right.
        /// </summary>
        private void RearrangeItemsPosition(int oldIndex, int newIndex, Grid grid, AppointmentItem appointmentItem)
        {
            if (oldIndex != newIndex) //Move other items in between
            {
                var cardsInBetween = from child in grid.Children
                                     let midpoint = Grid.GetColumn(child) + (child.Scale - 1) / 2
                                     where midpoint >= newIndex && midpoint <= oldIndex && appointmentItem != child
                                     select child as AppointmentItem;

                foreach (var cardInBetween in cardsInBetween)
                {
                    cardInBetween.TranslationX += (oldIndex - newIndex) * appointmentItem.Width;
                }
            }
        }
    }

    internal class AppointmentTimeSlotDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Grid { get; set; }
        public DataTemplate Time { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // DateTime items get the Time template; every other item, null included, gets Grid.
            return item is DateTime ? Time : Grid;
        }
    }
}
