namespace Cybebex
{
    /// <summary>
    /// Event data carrying one value (the microphone's sample buffers).
    /// </summary>
    public class EventArgs<T> : System.EventArgs
    {
        public T Value { get; private set; }

        public EventArgs(T value)
        {
            Value = value;
        }
    }
}
