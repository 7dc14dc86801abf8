// Stand-in for UnityEngine.FullScreenMovieControlMode (Unity engine, mobile).
namespace UnityEngine
{
    public enum FullScreenMovieControlMode
    {
        Full = 0,
        Minimal = 1,
        CancelOnInput = 2,
        Hidden = 3
    }
}
