namespace RenneRen {
///<summary>Includes statuses used by the app that are not in the database.</summary>
public enum ProcStatX {
	///<summary>1/TP - Treatment Planned</summary>
	TP=1,
	///<summary>2/C - Completed.</summary>
	C,
	///<summary>3/EC - Existing Current.</summary>
	EC,
	///<summary>4/EO - Existing Other (other providers for example).</summary>
	EO,
	///<summary>5/R - Referred.</summary>
	R,
	///<summary>6/D - Deleted.</summary>
	D,
	///<summary>7/Cn</summary>
	Cn,
	///<summary>8/TPi - Treatment Planned inactive.</summary>
	TPi
}








}
