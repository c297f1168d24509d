/*
 * Pairs a PerioActionType with an untyped value for one action.
 */
namespace PritaVia.Shared.eClipboard.Staff
{
	using System;

	public class PerioVoiceAction
	{
		public PerioActionType ActionType;
		public Object ActionValue;
	}
}
