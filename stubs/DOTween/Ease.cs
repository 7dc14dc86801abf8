// Stand-in for DOTween (Demigiant): the Ease curves the game picks.
namespace DG.Tweening
{
    public enum Ease
    {
        Linear = 1,
        OutQuad = 6,
        InCubic = 8,
        InOutQuart = 13,
    }
}
