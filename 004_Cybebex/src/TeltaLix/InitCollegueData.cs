/*
 * Carries a user id, a command number and two string parameters.
 */
namespace TeltaLix
{
    public class InitCollegueData
    {
        public string userid;
        public int command;
        public string para1;
        public string para2;
    }
}
