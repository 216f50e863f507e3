namespace Cybebex
{
    /// <summary>
    /// One choice of a form's picker: the text shown, the value stored and its icon.
    /// </summary>
    public class FormPickerData
    {
        public string name;
        public string value;
        public int resourceimage;

        public FormPickerData(string name, string value, int resourceimage)
        {
            this.name = name;
            this.value = value;
            this.resourceimage = resourceimage;
        }

        public override string ToString()
        {
            return name;
        }
    }
}
