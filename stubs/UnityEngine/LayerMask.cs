// Stand-in for Unity's engine: a bit mask over GameObject.layer.
namespace UnityEngine
{
    public struct LayerMask
    {
    }
}
