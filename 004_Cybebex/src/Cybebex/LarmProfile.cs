using System.Collections.Generic;
using System.Linq;

namespace Cybebex
{
    /// <summary>
    /// An alarm profile: its id, name and the eight alarm options it switches on, in the order
    /// the built-in profiles give them (SyvoniaHelper.AlarmProfiles).
    /// </summary>
    public class LarmProfile
    {
        public int Id;
        public string Description;
        public bool[] Options;

        public LarmProfile(int id, string description, bool o1, bool o2, bool o3, bool o4, bool o5, bool o6, bool o7, bool o8)
        {
            Id = id;
            Description = description;
            Options = new[] { o1, o2, o3, o4, o5, o6, o7, o8 };
        }
    }

    public class LarmProfiles : List<LarmProfile>
    {
        public LarmProfile Current;

        /// <summary>
        /// Takes the profile chosen in the settings (CURRENTALARMPROFILE, stored as
        /// "id;description"); the first profile when none is chosen.
        /// </summary>
        public void SetCurrentProfile()
        {
            string id = (ConfClass.GetConfString(ConfClass.CURRENTALARMPROFILE) ?? "").Split(';')[0];
            Current = this.FirstOrDefault(p => p.Id.ToString() == id) ?? this.FirstOrDefault();
        }
    }
}
