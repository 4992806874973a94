// Stand-in for DOTween: LevelSelection names its namespace and calls nothing of it.
namespace DG.Tweening { }
