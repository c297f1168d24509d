namespace PritaVia.Shared.Pages.Staff {
    using System;
    using Xamarin.Forms;
    
    
    /// <summary>
    /// Type TpRowGroupTemplate
    /// </summary>
    public partial class TpRowGroupTemplate : global::PritaVia.Base.ContentViewBase {
        
        private sealed partial class RowGroupTemplateLoader {
            
            internal object LoadDataTemplate() {
                Grid gridGroup = new Grid();
                gridGroup.RowSpacing = 1D;
                gridGroup.ColumnSpacing = 1D;
                gridGroup.BackgroundColor = Color.Black;
                gridGroup.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                gridGroup.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                for (int i = 0; i < 5; i++) {
                    gridGroup.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                }
                Label labelDescription = new Label();
                labelDescription.SetBinding(Label.TextProperty, new Binding("Description"));
                labelDescription.TextColor = (Color)GetStaticResource("colorLabel");
                labelDescription.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                labelDescription.TextDecorations = TextDecorations.Underline;
                labelDescription.FontAttributes = FontAttributes.Bold;
                labelDescription.Padding = new Thickness(3D);
                StackLayout stackDescription = new StackLayout();
                stackDescription.Margin = new Thickness(0D);
                stackDescription.Padding = new Thickness(0D);
                stackDescription.Children.Add(labelDescription);
                Frame frameDescription = CreateCellFrame(stackDescription);
                Grid.SetRow(frameDescription, 0);
                Grid.SetColumn(frameDescription, 0);
                Grid.SetColumnSpan(frameDescription, 5);
                gridGroup.Children.Add(frameDescription);
                gridGroup.Children.Add(CreateAmountCell("Fee", "FeeDisplayStr", 0));
                gridGroup.Children.Add(CreateAmountCell("PriIns", "PriInsDisplayStr", 1));
                gridGroup.Children.Add(CreateAmountCell("SecIns", "SecInsDisplayStr", 2));
                gridGroup.Children.Add(CreateAmountCell("Discount", "DiscountDisplayStr", 3));
                gridGroup.Children.Add(CreateAmountCell("Pat", "PatDisplayStr", 4));
                Frame frameCard = new Frame();
                frameCard.Margin = new Thickness(1D);
                frameCard.Padding = new Thickness(3D);
                frameCard.CornerRadius = (float)GetStaticResource("cornerRadius");
                frameCard.IsClippedToBounds = true;
                frameCard.Content = gridGroup;
                return frameCard;
            }
            
            private static Frame CreateAmountCell(string caption, string bindingPath, int column) {
                Label labelCaption = new Label();
                labelCaption.Text = caption;
                labelCaption.TextColor = (Color)GetStaticResource("colorLabel");
                Label labelValue = new Label();
                labelValue.SetBinding(Label.TextProperty, new Binding(bindingPath));
                labelValue.TextColor = (Color)GetStaticResource("colorLabel");
                StackLayout stackCell = new StackLayout();
                stackCell.Margin = new Thickness(0D);
                stackCell.Padding = new Thickness(0D);
                stackCell.Children.Add(labelCaption);
                stackCell.Children.Add(labelValue);
                Frame frameCell = CreateCellFrame(stackCell);
                Grid.SetRow(frameCell, 1);
                Grid.SetColumn(frameCell, column);
                return frameCell;
            }
            
            private static Frame CreateCellFrame(View content) {
                Frame frameCell = new Frame();
                frameCell.CornerRadius = 0F;
                frameCell.Padding = new Thickness(1D);
                frameCell.HasShadow = false;
                frameCell.Content = content;
                return frameCell;
            }
            
            private static object GetStaticResource(string key) {
                return Application.Current.Resources[key];
            }
        }
    }
}
