namespace Cybebex
{
    /// <summary>
    /// State of the personal alarm; a change of a state is reported through PropChanged with
    /// the name of the state.
    /// </summary>
    public class LarmStatus
    {
        public delegate void PropertyChangedDelegate(string property);

        public PropertyChangedDelegate PropChanged;

        MPropStates activated;
        MPropStates torchon;

        public MPropStates Activated
        {
            get { return activated; }
            set { Set(ref activated, value, "Activated"); }
        }

        public MPropStates TorchOn
        {
            get { return torchon; }
            set { Set(ref torchon, value, "TorchOn"); }
        }

        void Set(ref MPropStates field, MPropStates value, string name)
        {
            if (field == value)
                return;
            field = value;
            if (PropChanged != null)
                PropChanged(name);
        }
    }
}
