// Stand-in for UnityEngine.Random (Unity engine): ranges drawn from one shared generator.
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random _random = new System.Random();

        /// <summary>An int from min (inclusive) to max (exclusive), as Unity's int overload.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : _random.Next(min, max);
        }
    }
}
