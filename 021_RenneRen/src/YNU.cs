namespace RenneRen {
///<summary>0=unknown,1=yes,2=no.</summary>
public enum YNU {
	///<summary>0</summary>
	Unknown,
	///<summary>1</summary>
	Yes,
	///<summary>2</summary>
	No,
	Y=Yes,
	N=No
}








}
