/*
 * Builds the row layout for a patient's medication list and looks up the colors that style it.
 * Name and note cells bind to MedName and PatNote, while the status cell gets its text only from
 * triggers on IsActive. Page resources take precedence over application resources for colors.
 */
using RenneRen;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff {
    public partial class MedicalInfoPage : PritaVia.Base.PageBase {

        ///<summary>Row of the medication list: medication name, patient note and active status, in three equal columns.</summary>
        private DataTemplate GetMedicationTemplate() {
            // The factory runs for each cell the list creates, so every row gets its own grid and
            // labels rather than sharing controls.
            return new DataTemplate(() => {
                ViewCell viewCell=new ViewCell();
                viewCell.Height=30;
                Grid grid=new Grid();
                grid.ColumnSpacing=2;
                // The primary color shows through the 2-unit column gaps between the light-colored
                // labels, drawing divider lines between cells.
                grid.BackgroundColor=GetColorResource("colorPrimary");
                grid.Padding=new Thickness(0);
                grid.Margin=new Thickness(0);
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
                Label labelMedName=new Label();
                Grid.SetColumn(labelMedName,0);
                labelMedName.SetBinding(Label.TextProperty,"MedName");
                labelMedName.HorizontalTextAlignment=TextAlignment.Start;
                labelMedName.BackgroundColor=GetColorResource("colorLight");
                labelMedName.Padding=new Thickness(3);
                grid.Children.Add(labelMedName);
                Label labelPatNote=new Label();
                Grid.SetColumn(labelPatNote,1);
                labelPatNote.SetBinding(Label.TextProperty,"PatNote");
                labelPatNote.HorizontalTextAlignment=TextAlignment.Start;
                labelPatNote.BackgroundColor=GetColorResource("colorLight");
                labelPatNote.Padding=new Thickness(3);
                grid.Children.Add(labelPatNote);
                Label labelStatus=new Label();
                Grid.SetColumn(labelStatus,2);
                // There is no text binding here; the text comes from the two triggers below, so an
                // IsActive value that matches neither leaves the cell blank.
                labelStatus.HorizontalTextAlignment=TextAlignment.Start;
                labelStatus.BackgroundColor=GetColorResource("colorLight");
                labelStatus.Padding=new Thickness(3);
                DataTrigger triggerInactive=new DataTrigger(typeof(Label));
                triggerInactive.Binding=new Binding("IsActive");
                triggerInactive.Value="false";
                triggerInactive.Setters.Add(new Setter { Property=Label.TextProperty,Value="Inactive" });
                labelStatus.Triggers.Add(triggerInactive);
                DataTrigger triggerActive=new DataTrigger(typeof(Label));
                triggerActive.Binding=new Binding("IsActive");
                triggerActive.Value="true";
                triggerActive.Setters.Add(new Setter { Property=Label.TextProperty,Value="Active" });
                labelStatus.Triggers.Add(triggerActive);
                grid.Children.Add(labelStatus);
                viewCell.View=grid;
                return viewCell;
            });
        }

        ///<summary>Looks up a color in the page's resources, then in the application's resources.</summary>
        private Color GetColorResource(string key) {
            // The null check covers pages that have no resource dictionary; a page entry overrides
            // an application entry with the same key.
            if(Resources!=null && Resources.TryGetValue(key,out object value)) {
                return (Color)value;
            }
            // If the key is missing from the application resources, or its value is not a Color,
            // this throws instead of returning a default.
            return (Color)Application.Current.Resources[key];
        }
    }
}
