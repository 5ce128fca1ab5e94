// Stand-in for the UI Extensions library's line renderer: keeps its points, draws nothing.
namespace UnityEngine.UI.Extensions
{
	public class UIPrimitiveBase : MaskableGraphic
	{
	}

	public class UILineRenderer : UIPrimitiveBase
	{
		public Vector2[] Points = new Vector2[2];
	}
}
