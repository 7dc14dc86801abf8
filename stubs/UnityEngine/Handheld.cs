// Stand-in for UnityEngine.Handheld (Unity engine, mobile): records the movies it is asked to play; shows nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Handheld
    {
        // Stand-in: the movie paths asked for, oldest first.
        public static readonly List<string> Movies = new List<string>();

        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Movies.Add(path);
            return true;
        }
    }
}
