// Stand-in for DOTween's update loop: the stand-in player's tween hooks.
namespace UnityEngine
{
    public static partial class StandInPlayer
    {
        static partial void StepTweens(float deltaTime, float unscaledDeltaTime)
        {
            DG.Tweening.DOTween.Step(deltaTime);
        }

        static partial void ResetTweens()
        {
            DG.Tweening.DOTween.All.Clear();
        }
    }
}
