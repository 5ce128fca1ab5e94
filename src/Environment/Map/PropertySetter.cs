/*
 * Base class for components that apply custom properties to a ChunkObject, with each subclass
 * defining how.
 */
using UnityEngine;

namespace Assets.Scripts.Environment.Map
{
    public abstract class PropertySetter : MonoBehaviour {

        public abstract void ApplyCustomProperties(ChunkObject chunkObj);

    }

}
