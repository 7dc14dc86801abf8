// Stand-in for UnityEngine.Handheld (Unity engine, mobile): shows no movie.
namespace UnityEngine
{
    public class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            return true;
        }
    }
}
