/*
 * Pairs a dialing application's display name with its numeric id.
 */
namespace TeltaLix
{
    public class DialingApplication
    {
        public string name;
        public int id;

        public DialingApplication(string _name, int _id)
        {
            name = _name;
            id = _id;
        }
    }
}
