namespace Cybebex
{
    /// <summary>
    /// Which search filter buttons the colleague search shows.
    /// </summary>
    public class SearchFiltersEnable
    {
        public bool Favourites;
        public bool Department;
        public bool All;
        public bool IcdGroups;
    }
}
