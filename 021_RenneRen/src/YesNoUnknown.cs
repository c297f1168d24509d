/*
 * Three-state answer where No is 1 and Yes is 2, the reverse of YNU.
 */
namespace RenneRen {
public enum YesNoUnknown {
	///<summary>0=unknown,1=No,2=Yes.</summary>
	Unknown,
	No,
	Yes
}








}
