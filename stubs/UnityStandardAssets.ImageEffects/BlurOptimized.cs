// Stand-in for the standard assets' blur image effect: a component with no effect.
namespace UnityStandardAssets.ImageEffects
{
	public class PostEffectsBase : UnityEngine.MonoBehaviour
	{
	}

	public class BlurOptimized : PostEffectsBase
	{
	}
}
