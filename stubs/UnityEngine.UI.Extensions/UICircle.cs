// Stand-in for the UI Extensions library's circle, in the form the game reaches it (no using, SetFillPercent): keeps its fill, draws nothing.
using UnityEngine.UI.Extensions;

public class UICircle : UIPrimitiveBase
{
	public int FillPercent = 100;

	public void SetFillPercent(int percent)
	{
		FillPercent = percent;
	}
}
