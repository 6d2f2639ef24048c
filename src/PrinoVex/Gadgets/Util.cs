using System.Windows.Forms;

namespace PrinoVex.Gadgets
{
    /// <summary>
    /// Small helpers shared by the PrinoVex programs.
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// Shows the program's alert: a message box with the given title and text and an OK button.
        /// </summary>
        /// <param name="p_strTitle">Title of the alert</param>
        /// <param name="p_strMessage">Text of the alert</param>
        public static void ShowAlert(string p_strTitle, string p_strMessage)
        {
            MessageBox.Show(p_strMessage, p_strTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
    }
}
