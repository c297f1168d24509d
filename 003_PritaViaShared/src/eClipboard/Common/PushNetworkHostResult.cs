/*
 * Holds the outcome of one TCP probe to an endpoint and port for display. Two stored flags,
 * IsRunning and DidConnect, drive the computed Status text and FontColor.
 */
using System;
using System.Linq.Expressions;
using PritaVia.Base;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Common
{
    public class PushNetworkHostResult:ExtendedBindableObject
    {
        public String Endpoint { get; set; }
        public int Port { get; set; }

        /// <summary>
        /// The attribute names FontColor and Status, the computed properties that read this flag.
        /// </summary>
        [ODBindableProperty(new string[]{nameof(FontColor),nameof(Status)})]
        public bool DidConnect
        {
            get => GetBindableProperty(()=>DidConnect, false);
            set => SetBindableProperty(()=>DidConnect, value);
        }

        public string Status
        {
            get
            {
                // Running takes precedence, so a row reads Running... even when DidConnect is
                // already true.
                if (IsRunning)
                {
                    return "Running...";
                }
                
                return DidConnect ? "Success" : "Failed";
            }   
        }

        [ODBindableProperty(new string[]{nameof(FontColor),nameof(Status)})]
        public bool IsRunning
        {
            get => GetBindableProperty(()=>IsRunning, false);
            set => SetBindableProperty(()=>IsRunning, value);
        }
        
        public Color FontColor
        {
            get
            {
                // Only a successful connection is black, so a row that is still running
                // (DidConnect defaults to false) shows red.
                if (DidConnect)
                {
                    return Color.Black;
                }
                
                return Color.Red;
            }
        }
    }
}
