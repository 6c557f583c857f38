// Stand-in for Unity's engine: rotations, of which the scripts only use none.
namespace UnityEngine
{
    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }
}
