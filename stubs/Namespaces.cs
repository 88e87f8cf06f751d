// Stand-in for outside libraries that the scripts name only in `using` lines (DOTween, a circular
// progress bar, PoolManager, ZyanimLib, the Unity editor): empty namespaces.
namespace DG.Tweening { }
namespace UICircularProgressBar { }
namespace PathologicalGames { }
namespace ZyanimLib { }
namespace UnityEditor { }
