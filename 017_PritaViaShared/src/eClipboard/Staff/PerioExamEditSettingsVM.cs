/*
 * Holds a perio exam settings object for a popup edit screen and offers an async command that
 * closes the popup by popping it through the navigation manager. The settings type is a plain
 * holder of three flags, each false unless set.
 */
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using PritaVia.Base.Data;
using PritaVia.Languages;
using WeldaNex;
using WeldaNex.Mobile;
using WeldaNex.Eclipboard;
using PritaVia.Base.Forms;
using Xamarin.Essentials;
using PritaVia.Base.UserCtrl;
using Lottie.Forms;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Contracts;
using PritaVia.Shared.eClipboard.Shared;
using SkiaSharp;
using ZXing;
using ZXing.Common;

namespace PritaVia.Shared.eClipboard.Staff {
    public class PerioExamEditSettingsVM:ViewModelBase {
        /// <summary>
        /// The constructor stores the caller's own instance, not a copy, because this is a class,
        /// so edits made through this property show up on the caller's object.
        /// </summary>
        public PerioExamSettings PerioExamSettings {get;set;}
        public PerioExamEditSettingsVM(PerioExamSettings perioExamSettings) {
            PerioExamSettings = perioExamSettings;
        }
        public IAsyncCommand CloseCommand
        {
            get
            {
                return SetCommandReentranceBlockAsync(() => CloseCommand, async () =>
                {
                    await NavigationManager.Inst.PopPopupAsync(null);
                });
            }
        }
    }
    public class PerioExamSettings {
        public bool IsTriplets { get; set; }
        public bool DoAutoAdvance { get; set; }
        public bool IsDirectionLeft { get; set; }
        /// <summary>
        /// Every parameter is optional, so new PerioExamSettings() gives all three flags false.
        /// </summary>
        public PerioExamSettings(bool isTriplets = false, bool doAutoAdvance = false, bool isDirectionLeft = false) {
            IsTriplets = isTriplets;
            DoAutoAdvance = doAutoAdvance;
            IsDirectionLeft = isDirectionLeft;
        }
    }
}
