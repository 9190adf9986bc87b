using System.Windows.Forms;
namespace AlraVia.Features
{
    internal partial class ctlFeature_Scan_Results : UserControl
    {
    }
}
