// Stand-in for Unity's engine: a UI text, which nothing draws.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }
}
