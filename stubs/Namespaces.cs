// Stand-in for outside libraries that the scripts name only in `using` lines (DOTween, a circular
// progress bar, PoolManager, the Unity editor): empty namespaces.
namespace DG.Tweening { }
namespace UICircularProgressBar { }
namespace PathologicalGames { }
namespace UnityEditor { }
