// Stand-in for the office's unlock codes, a part of the office's web service (OfficeStandIn.cs): when its staff send a patient's treatment plan,
// payment plan or payment to the kiosk, the office hands out a code, and the kiosk's unlock (IsValidUnlockCode) answers that code with what it
// unlocks, the document and tag of its action type, as the kiosk's pages read them. The office refuses a code that it did not hand out, or one
// handed out for another action than the kiosk asks to unlock (the check-in page's code button asks for none: any code of the office's).
using System;
using System.Collections.Generic;
using RenneRen;

namespace Platform {
	public partial class OfficeServer {
		///<summary>The unlock codes that the office handed out, with what each unlocks.</summary>
		public readonly Dictionary<string,MobileDataByteX> DictUnlockCodes=new Dictionary<string,MobileDataByteX>();
		private readonly Random _random=new Random();

		///<summary>The office hands out a new six-digit code that unlocks the data (its patient, action type, document and tag) on a kiosk; returns the code.</summary>
		public string HandOutUnlockCode(MobileDataByteX data) {
			lock(this) {
				string code;
				do {
					code=_random.Next(100000,1000000).ToString();
				} while(DictUnlockCodes.ContainsKey(code) || code==ByodCode);
				data.MobileDataByteNum=NewMobileDataByteNum();
				DictUnlockCodes[code]=data;
				return code;
			}
		}

		///<summary>A new number of the data that the office keeps for its devices (what its unlock codes unlock, the perio charts' PDFs).</summary>
		private long NewMobileDataByteNum() {
			return DictUnlockCodes.Count+ListPerioChartPdfs.Count+1;
		}

		///<summary>Answers the kiosk's unlock (false for another method).</summary>
		private bool AnswerUnlockCodes(string method,List<string> listParams,out object result) {
			T Param<T>(int index) => XamConvert.DeserializeObject<T>(listParams[index]);
			result=null;
			switch(method) {
				case "IsValidUnlockCode_20_1_1"://rawUnlockCode,targetActionType: what the code unlocks, for the action it was handed out for
					eActionType actionTarget=Param<eActionType>(1);
					if(!DictUnlockCodes.TryGetValue(Param<string>(0).Trim(),out MobileDataByteX data) || (actionTarget!=eActionType.None && data.ActionType!=actionTarget)) {
						result=new XamException("This unlock code is not valid. Please ask the front desk for a new one.");
						return true;
					}
					result=data;
					return true;
			}
			return false;
		}
	}
}
