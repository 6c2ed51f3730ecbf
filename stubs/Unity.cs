// Stand-in for Unity (UnityEngine): only the members Grapejuice calls, not the engine.
namespace UnityEngine
{
    public class MonoBehaviour;

    public struct Vector2(float x, float y)
    {
        public float x = x;
        public float y = y;

        public static Vector2 operator *(Vector2 a, Vector2 b) => new(a.x * b.x, a.y * b.y);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogException(Exception exception) => Console.WriteLine(exception);
    }

    public static class Random
    {
        //max exclusive, as Unity's int Range
        public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
    }
}
