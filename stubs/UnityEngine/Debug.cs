// Stand-in for the game engine's Debug (UnityEngine): Log prints a line.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
    }
}
