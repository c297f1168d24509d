/*
 * Holds three boolean perio exam options, all false by default, set through optional constructor
 * arguments or the public setters.
 */
namespace PritaVia.Shared.eClipboard.Staff
{
    public class PerioExamSettings
    {
        public bool IsTriplets { get; set; }
        public bool DoAutoAdvance { get; set; }
        public bool IsDirectionLeft { get; set; }
        public PerioExamSettings(bool isTriplets = false, bool doAutoAdvance = false, bool isDirectionLeft = false)
        {
            this.IsTriplets = isTriplets;
            this.DoAutoAdvance = doAutoAdvance;
            this.IsDirectionLeft = isDirectionLeft;
        }
    }
}
