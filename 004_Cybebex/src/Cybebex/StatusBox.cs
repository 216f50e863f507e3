using System.Collections.Generic;

namespace Cybebex
{
    /// <summary>
    /// A box of the status screen: its id (a CybebexStatus value), picture and text.
    /// </summary>
    public class StatusBox
    {
        public int id;
        public string img;
        public string infotext;
        public bool ShouldHaveAvailabilityColor;
        public List<int> ids = new List<int>();

        public StatusBox(int id)
        {
            this.id = id;
            ids.Add(id);
        }

        public virtual void Add(int id)
        {
            ids.Add(id);
        }
    }

    /// <summary>The boxes of the user's own presence.</summary>
    public class UserStatusBox : StatusBox
    {
        public UserStatusBox(int id) : base(id)
        {
        }
    }

    /// <summary>The call state box (on hook / off hook).</summary>
    public class DialingBox : StatusBox
    {
        public DialingBox() : base(10)
        {
        }
    }
}
