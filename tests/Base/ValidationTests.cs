/*
 * Checks field validation. A ValidatableString collects the message of each failing rule in rule
 * order. A group of entries reports all valid only when every checked field passes.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xunit;

namespace Tests.Base {
	public class ValidationTests {
		[Fact]
		public void ValidatableString_ListsTheMessageOfEachRuleBroken_AndClearsThemOnceValid() {
			ValidatableString password=new ValidatableString();
			password.Validations.Add(new IsNotNullOrEmptyRule("Password is required"));
			password.Validations.Add(new IsStrongPasswordRule("Too weak"));
			// The value starts unset, so both rules fail and both messages appear in the order the
			// rules were added.
			Assert.False(password.Validate());
			Assert.Equal(new[] { "Password is required","Too weak" },password.Errors);
			password.Value="abcdefg1";//no upper-case letter
			Assert.False(password.Validate());
			Assert.Equal(new[] { "Too weak" },password.Errors);
			password.Value="Abcdefg1";
			Assert.True(password.Validate());
			Assert.Empty(password.Errors);
			Assert.True(password.IsValid);
		}

		[Fact]
		public void ValidationGroup_ChecksOnlyFieldsToCheck_AndRechecksAFieldAsItChanges() {
			TestPlatform.Init();
			ValidationGroupBehavior group=new ValidationGroupBehavior();
			// Setting GroupValidator joins the entry to the group, whose ListBehaviorsInGroup the
			// test then searches.
			ODEntry entryRequired=new ODEntry { IsRequired=true,GroupValidator=group };
			ODEntry entryOptional=new ODEntry { GroupValidator=group };
			Assert.False(group.AllValid());
			ValidationBehavior behaviorRequired=group.ListBehaviorsInGroup.Find(x => x.AssociatedObject==entryRequired && x.DoValidate);
			Assert.False(behaviorRequired.IsValid);
			entryRequired.Text="Smith";//checked again on change
			Assert.True(behaviorRequired.IsValid);
			Assert.True(group.AllValid());
			entryOptional.IsValidInteger=true;
			// IsValidInteger makes the optional field checked, and "12a" is not an integer, so the
			// group fails again.
			entryOptional.Text="12a";
			Assert.False(group.AllValid());
			group.ClearValidations();
			Assert.True(group.ListBehaviorsInGroup.TrueForAll(x => x.IsValid));
		}
	}
}
