namespace GartaTec
{
    /// <summary>
    /// Colour ids for LayoutHelper.GetColor (the same table as Cybebex.ColorTypes).
    /// </summary>
    public static class MyColorType
    {
        public const int RegularText = Cybebex.ColorTypes.TextColor;
    }
}
