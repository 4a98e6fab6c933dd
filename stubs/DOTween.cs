// Stand-in for DOTween: only the tween that the game's scripts call, stepped by Engine.Frame.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // Moves the transform's x to endValue over duration seconds, evenly, frame by frame.
        public static void DOMoveX(this Transform target, float endValue, float duration)
        {
            float startValue = target.position.x, elapsed = 0;
            Engine.tweens.Add(() =>
            {
                elapsed += Time.deltaTime;
                float k = Math.Min(elapsed / duration, 1);
                // Linear here; DOTween's default ease is OutQuad.
                target.position.x = startValue + (endValue - startValue) * k;
                return k < 1;
            });
        }
    }
}
