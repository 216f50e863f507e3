using System;

namespace GartaTec
{
    /// <summary>
    /// The layer groups of the land survey's terrain map (Lantmäteriet), drawn as map overlays.
    /// </summary>
    public static class Lantmateriet
    {
        public enum SkiktGrupp
        {
            Vagar,
            Jarnvagar,
            Vatten,
            Byggnader,
            Mark,
            Hojd,
            Text
        }

        public static string SkiktBeskrivning(SkiktGrupp skikt)
        {
            switch (skikt)
            {
                case SkiktGrupp.Vagar: return "Vägar";
                case SkiktGrupp.Jarnvagar: return "Järnvägar";
                case SkiktGrupp.Vatten: return "Vatten";
                case SkiktGrupp.Byggnader: return "Byggnader";
                case SkiktGrupp.Mark: return "Mark";
                case SkiktGrupp.Hojd: return "Höjdkurvor";
                default: return "Text";
            }
        }

        /// <summary>
        /// An overlay id unique per layer and feature: the layer's number times 1 000 000 plus
        /// the feature number. A name that is no layer counts as layer 0.
        /// </summary>
        public static long IdFromSkiktGruppNamn(string skiktnamn, int id)
        {
            SkiktGrupp skikt;
            Enum.TryParse(skiktnamn, true, out skikt);
            return (long)skikt * 1000000 + id;
        }

        public static class Icons
        {
            /// <summary>The glyph at the index in the symbol font.</summary>
            public static string FromFontIndex(int index)
            {
                return char.ConvertFromUtf32(index);
            }
        }
    }
}
