/*
 * Turns a list of speech-recognition segments into an ordered list of perio charting actions.
 * ProcessVoiceOutput first normalizes the segments, then walks them in order, matching each
 * against fixed lists of spoken words and their common mishearings. Numbers,
 * bleeding/calculus/plaque/suppuration flags, navigation, backspace, skip and tooth selection each
 * become an action. Segments that match nothing are dropped, and action order follows segment
 * order.
 */
using PritaVia.Base;
using RenneRen;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace PritaVia.Shared.eClipboard.Staff {
	public class PerioVoiceProcessor {
		public List<PerioVoiceAction> ProcessVoiceOutput(List<string> listSegments) {
			listSegments=FormatSegments(listSegments);
			return GetActionsFromSegments(listSegments);
		}

		private List<string> FormatSegments(List<string> listSegments) {
			List<string> listSegmentsFinal=new List<string>();
			foreach(string segment in listSegments) {
				// Any digit anywhere splits the whole segment into one-character segments, so "12"
				// becomes "1","2" and is charted as two entries. These characters are not
				// lowercased or trimmed, so an uppercase letter or space from such a segment will
				// match nothing later.
				if(Regex.IsMatch(segment,"[0-9]+")) {
					foreach(char curChar in segment) {
						listSegmentsFinal.Add(new string(new char[] { curChar }));//Convert char to string
					}
					continue;
				}
				listSegmentsFinal.Add(segment.ToLower().Trim());
			}
			return listSegmentsFinal;
		}

		/// <summary>
		/// Each segment yields at most one action. A select word can also consume the one to three
		/// segments after it.
		/// </summary>
		private List<PerioVoiceAction> GetActionsFromSegments(List<string> listSegments) {
			List<PerioVoiceAction> listActions=new List<PerioVoiceAction>();
			for(int i=0;i<listSegments.Count;i++) {
				string segmentCur=listSegments[i];
				// Numbers are checked first, so words like "for", "to" or "eat" always become
				// entry values and never reach the later word lists.
				if(TryGetNumberFromString(segmentCur,out int intVal)) {
					listActions.Add(new PerioVoiceAction { ActionType=PerioActionType.EntryValue,ActionValue=intVal });//Votes for number
					continue;
				}
				if(segmentCur.In("bleeding","blood","breading","greeting","leading","leaving","treating","pleading","reading","flood")) {
					listActions.Add(new PerioVoiceAction { ActionType=PerioActionType.BleedingFlags,ActionValue=BleedingFlags.Bleeding });//Votes for bleeding flag
					continue;
				}
				if(segmentCur.In("calculus","characters")) {
					listActions.Add(new PerioVoiceAction { ActionType=PerioActionType.BleedingFlags,ActionValue=BleedingFlags.Calculus });//Votes for calculus flag
					continue;
				}
				if(segmentCur.In("plaque","black","back")) {
					listActions.Add(new PerioVoiceAction { ActionType=PerioActionType.BleedingFlags,ActionValue=BleedingFlags.Plaque });//Votes for plaque flag
					continue;
				}
				if(segmentCur.In("suppuration","separation","operation")) {
					listActions.Add(new PerioVoiceAction { ActionType=PerioActionType.BleedingFlags,ActionValue=BleedingFlags.Suppuration });//Votes for suppuration flag
					continue;
				}
				if(segmentCur.In("next","necks")) {
					listActions.Add(new PerioVoiceAction { ActionType=PerioActionType.Next });//Votes for next
					continue;
				}
				if(segmentCur.In("previous","last","please")) {
					listActions.Add(new PerioVoiceAction { ActionType=PerioActionType.Previous });//Votes for previous
					continue;
				}
				if(segmentCur.In("backspace")) {
					listActions.Add(new PerioVoiceAction { ActionType=PerioActionType.Backspace });//Votes for backspace
					continue;
				}
				if(segmentCur.In("right","might")) {
					listActions.Add(new PerioVoiceAction { ActionType=PerioActionType.Right });//Votes for right
					continue;
				}
				if(segmentCur.In("left","theft")) {
					listActions.Add(new PerioVoiceAction { ActionType=PerioActionType.Left });//Votes for left
					continue;
				}
				// The i+1 bound only guarantees that one segment follows the select word. Without
				// it, the word is dropped like any other unmatched segment.
				if(segmentCur.In("select","search","psych","slick","like","it's","its","so","slash","/","we") && i+1<listSegments.Count) {
					int iNumStart=i+1;
					// One filler word after the select word is skipped, but only when another
					// segment follows it to hold the number.
					if(listSegments[iNumStart].In("like","i","slept") && i+2<listSegments.Count) {
						iNumStart++;
					}
					// If no number follows, the select word is discarded and the next segment is
					// processed normally on the following pass.
					if(!TryGetNumberFromString(listSegments[iNumStart],out int intFirstNum)) {
						continue;
					}
					string strNumValue=intFirstNum+"";
					// At most two digits form the tooth number: "select","1","2" gives "12" and so
					// 12, while "select","3","next" gives 3.
					if(iNumStart+1<listSegments.Count && TryGetNumberFromString(listSegments[iNumStart+1],out int intSecondNum)) {
						strNumValue+=intSecondNum;
					}
					int intCurSelectVal=int.Parse(strNumValue);
					// An invalid tooth number ends processing at once, and any segments after it
					// produce no actions.
					if(!ToothL.IsValidToothNum(intCurSelectVal)) {
						return listActions;
					}
					// For example, select at i=0, filler at 1 and digits at 2 and 3 give
					// iNumStart=2 and length 2, so i becomes 3 and the loop resumes at 4.
					i=iNumStart+strNumValue.Length-1;//We have consumed all parts of the number and want to start processing with next segment.
					listActions.Add(new PerioVoiceAction { ActionType=PerioActionType.SelectTooth,ActionValue=intCurSelectVal });//Votes for select an n numbered tooth
					continue;
				}
				if(segmentCur.In("skip")) {
					listActions.Add(new PerioVoiceAction { ActionType=PerioActionType.SkipFlag });//Votes for skip tooth/surface
					continue;
				}
			}
			return listActions;
		}

		/// <summary>
		/// Maps one lowercase word, sound-alike or digit character to 0–9. The out value is 0 when
		/// it returns false, so callers must check the result.
		/// </summary>
		private bool TryGetNumberFromString(string segmentCur,out int number) {
			number=0;
			//Votes for number 1
			if(segmentCur.In("one","1","wine")) {
				number=1;
				return true;
			}
			//Votes for number 2
			if(segmentCur.In("two","to","too","2")) {
				number=2;
				return true;
			}
			//Votes for number 3
			if(segmentCur.In("three","tea","tree","3")) {
				number=3;
				return true;
			}
			//Votes for number 4
			if(segmentCur.In("four","for","pour","4")) {
				number=4;
				return true;
			}
			//Votes for number 5
			if(segmentCur.In("five","hive","5")) {
				number=5;
				return true;
			}
			//Votes for number 6
			if(segmentCur.In("six","sticks","6")) {
				number=6;
				return true;
			}
			//votes for number 7
			if(segmentCur.In("seven","7")) {
				number=7;
				return true;
			}
			//Votes for number 8
			if(segmentCur.In("eight","ate","eat","8")) {
				number=8;
				return true;
			}
			//Votes for number 9
			if(segmentCur.In("nine","9")) {
				number=9;
				return true;
			}
			//Votes for number 0
			if(segmentCur.In("zero","oh","oh!","0")) {
				number=0;
				return true;
			}
			return false;
		}
	}
}
