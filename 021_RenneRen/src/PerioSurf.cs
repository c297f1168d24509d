namespace RenneRen {
///<summary>0=None,1=MB,2=B,3=DB,4=ML,5=L,6=DL</summary>
public enum PerioSurf {
	///<summary>0=None</summary>
	None,
	///<summary>1=MB</summary>
	MB,
	///<summary>2=B</summary>
	B,
	///<summary>3=DB</summary>
	DB,
	///<summary>4=ML</summary>
	ML,
	///<summary>5=L</summary>
	L,
	///<summary>6=DL</summary>
	DL,
	//The same surfaces under the names that the perio pages use.
	Facial_global=None,
	MesialFacial=MB,
	Facial=B,
	DistalFacial=DB,
	MesialLingual=ML,
	Lingual=L,
	DistalLingual=DL
}








}
