// Stand-in for DOTweenAnimation, the one component of DOTween Pro that the code uses (outside
// code, not this project's): the tween set up in the Inspector. It is made at Start on the
// object's transform (for Fade and Color, on its Graphic, SpriteRenderer or CanvasGroup), with
// the Inspector's delay, ease, loops and relative setting, and plays at once when autoPlay is on.
// DOPlay, DOPause and DOKill act on it.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public enum AnimationType { None, Move, LocalMove, Rotate, Scale, Fade, Color, ShakePosition }

        public AnimationType animationType = AnimationType.Scale;
        public float duration = 1f;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        /// <summary>-1 loops for ever.</summary>
        public int loops = 1;
        public LoopType loopType = LoopType.Restart;
        public bool isRelative;
        public bool autoPlay = true;
        public bool autoKill = true;
        public Vector3 endValueV3;
        /// <summary>The end alpha of Fade, the strength of ShakePosition.</summary>
        public float endValueFloat;
        public Color endValueColor = Color.white;

        public Tween tween;

        void Start()
        {
            CreateTween();
        }

        public void CreateTween()
        {
            Graphic graphic = GetComponent<Graphic>();
            SpriteRenderer sprite = GetComponent<SpriteRenderer>();
            CanvasGroup group = GetComponent<CanvasGroup>();
            switch (animationType)
            {
                case AnimationType.Move: tween = transform.DOMove(endValueV3, duration); break;
                case AnimationType.LocalMove: tween = transform.DOLocalMove(endValueV3, duration); break;
                case AnimationType.Rotate: tween = transform.DORotate(endValueV3, duration); break;
                case AnimationType.Scale: tween = transform.DOScale(endValueV3, duration); break;
                case AnimationType.ShakePosition: tween = transform.DOShakePosition(duration, endValueFloat); break;
                case AnimationType.Fade:
                    tween = graphic != null ? graphic.DOFade(endValueFloat, duration) : sprite != null ? sprite.DOFade(endValueFloat, duration) : group?.DOFade(endValueFloat, duration);
                    break;
                case AnimationType.Color:
                    tween = graphic != null ? graphic.DOColor(endValueColor, duration) : sprite?.DOColor(endValueColor, duration);
                    break;
            }
            if (tween == null)
            {
                return;
            }
            tween.SetDelay(delay).SetEase(easeType).SetLoops(loops, loopType).SetRelative(isRelative).SetAutoKill(autoKill);
            if (!autoPlay)
            {
                tween.Pause();
            }
        }

        public void DOPlay() { if (tween != null) tween.Play(); }
        public void DOPause() { if (tween != null) tween.Pause(); }
        public void DOKill() { if (tween != null) tween.Kill(); tween = null; }
    }
}
