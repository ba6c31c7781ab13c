// Stand-in for NGUI: the NGUI.Meshing namespace, whose types some files name in using aliases
// (NguiWidget, ResourceController) without using them.
namespace NGUI.Meshing
{
	public class NguiWidget : UIWidget { }

	public class ResourceController { }
}
