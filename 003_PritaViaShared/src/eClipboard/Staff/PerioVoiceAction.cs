/*
 * Pairs an action type with an untyped value in public fields.
 */
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff {
    public class PerioVoiceAction {
        public PerioActionType ActionType;
        public object ActionValue;

        public PerioVoiceAction() {
        }
    }
}
