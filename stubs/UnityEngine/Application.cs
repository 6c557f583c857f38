// Stand-in for Unity's engine: quitting ends the host's loop.
namespace UnityEngine
{
    public static class Application
    {
        public static void Quit()
        {
            Engine.hasQuit = true;
        }
    }
}
