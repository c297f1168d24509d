/*
 * Starts and stops speech recognition, handing recognized text or an error string to the given
 * callbacks.
 */
using System;

namespace PritaVia.Base
{
    public interface ISpeechRecognitionDevice : IInjectionDevice
    {
        void TryStartSpeechRecognition(Action<string> onRecognitionResults, Action<string> onRecognizerError);

        void TryStopSpeechRecognition();
    }
}
