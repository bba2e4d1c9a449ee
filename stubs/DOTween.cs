// Stand-in for DOTween: the game's scripts import its namespace and call nothing in it.
namespace DG.Tweening
{
}
