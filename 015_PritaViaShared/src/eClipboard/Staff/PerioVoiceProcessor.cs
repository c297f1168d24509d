/*
 * Turns a list of speech-recognition segments into an ordered list of perio charting actions.
 * ProcessVoiceOutput first normalizes the segments with FormatSegments, then
 * GetActionsFromSegments walks them left to right. Each recognized word, or a listed sound-alike,
 * becomes an entry value, a bleeding flag, a navigation step or a tooth selection.
 * TryGetNumberFromString maps single words or digits to 0–9, both for plain entries and for the
 * digits after a select word. Nothing is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff {
    public class PerioVoiceProcessor {
        public List<PerioVoiceAction> ProcessVoiceOutput(List<string> listSegments) {
            // Formatting must come first, because the matching below compares against lowercase
            // words and single digits only.
            listSegments = FormatSegments(listSegments);
            return GetActionsFromSegments(listSegments);
        }

        ///<summary>List of all segments will be reformatted. Any segments containing multiple numbers will be split up into individual numbers. e.g. "123" would become "1","2","3". This creates a much easier way to process the segments later.</summary>
        private List<string> FormatSegments(List<string> listSegments) {
            var listStrings = new List<string>();
            foreach (string segmentCur in listSegments) {
                // A segment with a digit anywhere in it is split into characters, so "a1" becomes
                // "a","1"; those one-character pieces are neither lowercased nor trimmed.
                if (Regex.IsMatch(segmentCur, "[0-9]+")) {
                    foreach (char charCur in segmentCur) {
                        listStrings.Add(new string(charCur, 1));
                    }
                }
                else {
                    // Lowercasing lets "Next" or "BLOOD" match the lowercase word lists below.
                    listStrings.Add(segmentCur.ToLower().Trim());
                }
            }
            return listStrings;
        }

        ///<summary>The Android API gives us a list of voice segments, or strings. We loop through them and interpret them to do certain things. Are they the number 1 through 9, the word "next" or "previous", etc. We gather all the actions, and then once we are done looping through the segments we return the actions so they can be processed further.</summary>
        private List<PerioVoiceAction> GetActionsFromSegments(List<string> listSegments) {
            var listActions = new List<PerioVoiceAction>();
            for (int i = 0; i < listSegments.Count; i++) {
                string segmentCur = listSegments[i];
                // Numbers are tested before any other word, so sound-alikes such as "to", "for" or
                // "ate" are always read as digits.
                if (TryGetNumberFromString(segmentCur, out int number)) {
                    listActions.Add(new PerioVoiceAction() { ActionType = PerioActionType.EntryValue, ActionValue = number });
                }
                else if (segmentCur.In("bleeding", "blood", "breading", "greeting", "leading", "leaving", "treating", "pleading", "reading", "flood")) {
                    listActions.Add(new PerioVoiceAction() { ActionType = PerioActionType.BleedingFlags, ActionValue = BleedingFlags.Blood });
                }
                else if (segmentCur.In("calculus", "characters")) {
                    listActions.Add(new PerioVoiceAction() { ActionType = PerioActionType.BleedingFlags, ActionValue = BleedingFlags.Calculus });
                }
                else if (segmentCur.In("plaque", "black", "back")) {
                    listActions.Add(new PerioVoiceAction() { ActionType = PerioActionType.BleedingFlags, ActionValue = BleedingFlags.Plaque });
                }
                else if (segmentCur.In("suppuration", "separation", "operation")) {
                    listActions.Add(new PerioVoiceAction() { ActionType = PerioActionType.BleedingFlags, ActionValue = BleedingFlags.Suppuration });
                }
                else if (segmentCur.In("next", "necks")) {
                    listActions.Add(new PerioVoiceAction() { ActionType = PerioActionType.Next });
                }
                else if (segmentCur.In("previous", "last", "please")) {
                    listActions.Add(new PerioVoiceAction() { ActionType = PerioActionType.Previous });
                }
                else if (segmentCur.In("backspace")) {
                    listActions.Add(new PerioVoiceAction() { ActionType = PerioActionType.Backspace });
                }
                else if (segmentCur.In("right", "might")) {
                    listActions.Add(new PerioVoiceAction() { ActionType = PerioActionType.Right });
                }
                else if (segmentCur.In("left", "theft")) {
                    listActions.Add(new PerioVoiceAction() { ActionType = PerioActionType.Left });
                }
                else if (segmentCur.In("select", "search", "psych", "slick", "like", "it's", "its", "so", "slash", "/", "we")) {
                    if (i + 1 < listSegments.Count) {
                        int indexNext = i + 1;
                        //Sometimes select 25 will come through as "select like/i 25 or "it's 25" so now i need to account for that, since we are discarding '/' and 'i'
                        if (listSegments[indexNext].In("like", "i", "slept") && i + 2 < listSegments.Count) {
                            indexNext++;
                        }
                        if (TryGetNumberFromString(listSegments[indexNext], out int firstNumber)) {
                            string strSelect = firstNumber.ToString();
                            // Up to two number segments are joined into a tooth number:
                            // "select","2","5" gives "25", so 25. "oh","5" gives "05", which
                            // parses to 5 but still counts as two segments.
                            if (indexNext + 1 < listSegments.Count && TryGetNumberFromString(listSegments[indexNext + 1], out int secondNumber)) {
                                strSelect += secondNumber;
                            }
                            int toothNum = Int32.Parse(strSelect);
                            // An invalid tooth number ends processing at once; the actions
                            // gathered so far are returned and any later segments are ignored.
                            if (!ToothL.IsValidToothNum(toothNum)) {
                                return listActions;
                            }
                            // Each number segment adds exactly one digit, so strSelect.Length
                            // counts the segments consumed. Example: select at i=0, filler at 1,
                            // "2","5" at 2 and 3 gives i = 2+2-1 = 3, and the loop resumes at 4.
                            i = indexNext + strSelect.Length - 1;
                            listActions.Add(new PerioVoiceAction() { ActionType = PerioActionType.SelectTooth, ActionValue = toothNum });
                        }
                    }
                }
            }
            return listActions;
        }

        /// <summary>
        /// Maps one segment to a digit 0–9, including common misrecognitions. Because "zero" also
        /// yields 0, callers must rely on the return value and not on number.
        /// </summary>
        private bool TryGetNumberFromString(string segmentCur, out int number) {
            number = 0;
            if (segmentCur.In("one", "1", "wine")) {
                number = 1;
            }
            else if (segmentCur.In("two", "to", "too", "2")) {
                number = 2;
            }
            else if (segmentCur.In("three", "tea", "tree", "3")) {
                number = 3;
            }
            else if (segmentCur.In("four", "for", "pour", "4")) {
                number = 4;
            }
            else if (segmentCur.In("five", "hive", "5")) {
                number = 5;
            }
            else if (segmentCur.In("six", "sticks", "6")) {
                number = 6;
            }
            else if (segmentCur.In("seven", "7")) {
                number = 7;
            }
            else if (segmentCur.In("eight", "ate", "eat", "8")) {
                number = 8;
            }
            else if (segmentCur.In("nine", "9")) {
                number = 9;
            }
            else if (segmentCur.In("zero", "oh", "oh!", "0")) {
                number = 0;
            }
            else {
                // Any unmatched segment leaves number at 0 and reports failure.
                return false;
            }
            return true;
        }
    }
}
