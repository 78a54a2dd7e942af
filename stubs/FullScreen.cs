// Stand-in for NERO.WindowsCE.Interop.FullScreen, the Windows CE call that hides the taskbar and
// gives a form the whole screen. Here the form simply fills the primary screen.
using System.Drawing;
using System.Windows.Forms;

namespace NERO.WindowsCE.Interop
{
    public static class FullScreen
    {
        public static void StartFullScreen(Form frm)
        {
            Rectangle obrazovka = Screen.PrimaryScreen.Bounds;
            frm.StartPosition = FormStartPosition.Manual;
            frm.Location = obrazovka.Location;
            frm.Size = obrazovka.Size;
        }
    }
}
