/*
 * Carries a command name with up to four string parameters.
 */
namespace TeltaLix
{
    public class InitCommandParameterData
    {
        public string command;
        public string para1;
        public string para2;
        public string para3;
        public string para4;
    }
}
