// Stand-in for the DOTween library: Puzzle.cs imports it and uses nothing from it.
namespace DG.Tweening
{
}
