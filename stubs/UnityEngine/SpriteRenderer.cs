// Stand-in for Unity's engine: a sprite's tint, which nothing draws.
namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }
}
