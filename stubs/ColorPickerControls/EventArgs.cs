// Stand-in for ColorPicker.EventArgs<T> of the absent ColorPickerControls assembly.
namespace ColorPicker
{
    /// <summary>
    /// Event data carrying one value.
    /// </summary>
    public class EventArgs<T> : System.EventArgs
    {
        private readonly T mValue;

        public EventArgs(T value)
        {
            mValue = value;
        }

        public T Value
        {
            get { return mValue; }
        }
    }
}
