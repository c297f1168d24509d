/*
 * Lists the accepted document types, each mapped by DescriptionAttribute to a lowercase extension
 * with a leading dot, with jpeg and jpg kept apart.
 */
using System.ComponentModel;

namespace PritaVia.Shared.Pages.Common
{
	public enum SupportedDocTypes
	{
		[Description(".jpeg")]
		Jpeg,
		[Description(".jpg")]
		Jpg,
		[Description(".png")]
		Png,
		[Description(".gif")]
		Gif,
		[Description(".pdf")]
		Pdf,
		[Description(".bmp")]
		Bmp
	}
}
