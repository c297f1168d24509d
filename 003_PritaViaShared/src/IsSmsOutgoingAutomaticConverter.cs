using PritaVia.Base;

namespace PritaVia.Shared
{
  public partial class IsSmsOutgoingAutomaticConverter : ODConverterAbs
  {
  }
}
