// Stand-in for the EasyRenderer ToolStrip renderer: the program sets it as ToolStripManager.Renderer;
// here it draws tool strips and menus the way the professional renderer does.
using System.Windows.Forms;

namespace EasyRenderer
{
    public class EasyRender : ToolStripProfessionalRenderer
    {
    }
}
