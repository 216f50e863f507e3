/*
 * Gathers small shared types. It holds delegates for permission results, status errors and
 * voicemail lists. It also holds string constants naming Android phone-state broadcast actions and
 * extras, integer program-type codes, a global string table and a wave example choice.
 */
using System.Collections.Generic;

namespace Cybebex
{
    public delegate void PermissionsOKDelegate(bool ok, string msg);

    public static class PhoneBroadcastData
    {
        public const string ActionPhoneState = "android.intent.action.PHONE_STATE";
        public const string ExtraOriginalUri = "android.phone.extra.ORIGINAL_URI";
        public const string ExtraAlreadyCalled = "android.phone.extra.ALREADY_CALLED";
        public const string ExtraPhoneNumber = "android.intent.extra.PHONE_NUMBER";
    }

    public static class ProgTypes
    {
        public const int Unknown = 0;
        public const int ME = 1;
        public const int SC = 2;
    }

    public delegate void StatusErrorHandler(string message);

    public static class StringRes
    {
        /// <summary>
        /// Static fields start as null, so this stays null until some code assigns it and readers
        /// must check before looking up a key.
        /// </summary>
        public static IDictionary<string, string> strings;
    }

    public delegate void VoiceMailitemsCallBack(List<TeltaLix.MobComm.ActiveVoiceMail> voicemailitems);

    public enum WaveExampleType
    {
        ExampleSineWave = 0,
        OnlyHeader = 1,
    }
}
