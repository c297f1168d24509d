/*
 * Builds the staff plan-edit page in code as a vertical stack of a procedures button, a heading
 * entry, a note editor and a procedure priority list, each bound by path to the view model. The
 * button and list get separate triggers from one factory, which disables them while the plan is
 * archived.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using PritaVia.Base;
using RenneRen;
using WeldaNex;

namespace PritaVia.Shared.Pages.Staff
{
	public partial class TreatPlanModuleEditPlanPage : PageBase
    {
		///<summary>Builds the page layout and binds it to the view model in the binding context.</summary>
		private void InitLayout()
		{
			Button buttonManageProcs=new Button();
			// The type passed must match the control the trigger is added to, because a
			// DataTrigger checks its target type when attached.
			buttonManageProcs.Triggers.Add(CreateDisabledWhenArchivedTrigger(typeof(Button)));
			buttonManageProcs.SetBinding(Button.CommandProperty,nameof(TreatPlanModuleEditPlanVM.ManageProcCommand));
			Entry entryHeading=new Entry();
			// The path goes through SelectedItem, and two-way mode writes edits back to that item.
			entryHeading.SetBinding(Entry.TextProperty,"SelectedItem.Heading",BindingMode.TwoWay);
			Editor editorNote=new Editor();
			editorNote.SetBinding(Editor.TextProperty,"SelectedItem.Note",BindingMode.TwoWay);
			ListView listViewProcsPriority=new ListView();
			listViewProcsPriority.Triggers.Add(CreateDisabledWhenArchivedTrigger(typeof(ListView)));
			listViewProcsPriority.SetBinding(ListView.ItemsSourceProperty,nameof(TreatPlanModuleEditPlanVM.ListProcsPriority),BindingMode.TwoWay);
			StackLayout stackLayout=new StackLayout();
			stackLayout.Children.Add(buttonManageProcs);
			stackLayout.Children.Add(entryHeading);
			stackLayout.Children.Add(editorNote);
			stackLayout.Children.Add(listViewProcsPriority);
			Content=stackLayout;
		}

		///<summary>Returns a trigger that disables the control while the treatment plan is archived.</summary>
		private static DataTrigger CreateDisabledWhenArchivedTrigger(Type targetType)
		{
			DataTrigger dataTrigger=new DataTrigger(targetType);
			// With no source set, the binding reads IsArchived from the control's binding context.
			// When IsArchived becomes false again, IsEnabled goes back to its earlier value.
			dataTrigger.Binding=new Binding(nameof(TreatPlanModuleEditPlanVM.IsArchived));
			dataTrigger.Value=true;
			dataTrigger.Setters.Add(new Setter { Property=VisualElement.IsEnabledProperty,Value=false });
			return dataTrigger;
		}
	}
}
