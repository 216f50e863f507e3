// Stand-in for the Android namespaces the app imports without using any of their types (each needs one type to exist).
namespace Android.Database.Sqlite { internal static class NamespaceMarker { } }
namespace Android.Hardware.Display { internal static class NamespaceMarker { } }
namespace Android.InputMethodServices { internal static class NamespaceMarker { } }
namespace Android.Media.Session { internal static class NamespaceMarker { } }
namespace Android.Nfc { internal static class NamespaceMarker { } }
namespace Android.OS.Storage { internal static class NamespaceMarker { } }
namespace Android.Speech.Tts { internal static class NamespaceMarker { } }
namespace Android.Telecom { internal static class NamespaceMarker { } }
namespace Android.Telephony.Cdma { internal static class NamespaceMarker { } }
namespace Android.Telephony.Gsm { internal static class NamespaceMarker { } }
