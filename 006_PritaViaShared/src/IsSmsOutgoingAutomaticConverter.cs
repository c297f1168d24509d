/*
 * Adds no members, so it behaves exactly as ODConverterAbs does.
 */
using PritaVia.Base;

namespace PritaVia.Shared {
    public class IsSmsOutgoingAutomaticConverter : ODConverterAbs {
    }
}
