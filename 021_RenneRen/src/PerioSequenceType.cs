namespace RenneRen {
///<summary>0=Mobility,1=Furcation,2=GingMargin,3=MGJ,4=Probing,5=SkipTooth,6=Bleeding,7=CAL</summary>
public enum PerioSequenceType {
	///<summary>0=Mobility</summary>
	Mobility,
	///<summary>1=Furcation</summary>
	Furcation,
	///<summary>2=GingMargin</summary>
	GingMargin,
	///<summary>3=MGJ</summary>
	MGJ,
	///<summary>4=Probing</summary>
	Probing,
	///<summary>5=SkipTooth</summary>
	SkipTooth,
	///<summary>6=Bleeding</summary>
	Bleeding,
	///<summary>7=CAL</summary>
	CAL,
	//The same sequences under the names that the perio pages use. CAL is the sum of probing and gingival margin; the bleeding points are marked
	//on the probing points.
	GingalMargin=GingMargin,
	GingMarg=GingMargin,
	Probe=Probing,
	SumAll=CAL,
	BleedingPoints=Probing
}








}
