/*
 * Borderless, topmost splash form showing one docked picture, built by InitializeComponent.
 */
using System.Windows.Forms;

namespace WABRecovery
{
    public partial class Splash : Form
    {
        public Splash()
        {
            InitializeComponent();
        }
    }
}
