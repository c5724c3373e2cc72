// Stand-in for SelvoVan.CommonControls, an outside library that no registry serves:
// only the members that src/ calls.
using System.Windows.Forms;

namespace SelvoVan.CommonControls
{
    /// <summary>
    /// A text box holding an int. int.MinValue stands for empty text; reading Value of text that
    /// is no number throws.
    /// </summary>
    public class NumericTextBox : TextBox
    {
        public int MinValue { get; set; }

        public int MaxValue { get; set; }

        public int Value
        {
            get { return Text.Length == 0 ? int.MinValue : int.Parse(Text); }
            set { Text = value == int.MinValue ? string.Empty : value.ToString(); }
        }
    }
}
