/*
 * Derives from ODConverterAbs and declares no members of its own.
 */
#region Using

using PritaVia.Base;
using RenneRen;
using PritaVia.Shared.eClipboard.Common;
using Xamarin.Forms;

#endregion

namespace PritaVia.Shared
{
   public class IsSmsOutgoingAutomaticConverter : ODConverterAbs
   {
   }
}
