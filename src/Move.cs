/*
 * Moves a GameObject to a point or along one axis, or fades its renderers, each through a DOTween
 * tween handed to Play. Play sets the ease, attaches the caller's completion and update callbacks,
 * and turns completion into a Task. The non-Await methods start the same tween and drop that Task.
 * The BySpeed forms measure the remaining distance, turn it into a duration through TimeBySpeed,
 * then call the matching Await method. A null or destroyed object gives an already-completed Task
 * and starts no tween.
 */
using System;
using System.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Tweens an object's position or alpha with DOTween. Moves keep the object's own z, the BySpeed
/// forms turn a speed in units per second into the tween time, and the Await forms finish when the
/// tween completes, after the completion callback. A killed tween completes neither.
/// </summary>
public static class Move
{
    public static void Position(GameObject obj, Vector2 to, float time = 0.5f, Ease ease = Ease.Linear,
        Action onComplete = null, Action onUpdate = null)
    {
        AwaitPosition(obj, to, time, ease, onComplete, onUpdate);
    }

    public static Task AwaitPosition(GameObject obj, Vector2 to, float time = 0.5f, Ease ease = Ease.Linear,
        Action onComplete = null, Action onUpdate = null)
    {
        // A null or destroyed object lets an awaiting caller continue at once, with no tween
        // started.
        if (!obj)
        {
            return Task.CompletedTask;
        }

        // DOMove needs a Vector3; copying the current z means only x and y animate.
        Vector3 end = new Vector3(to.x, to.y, obj.transform.position.z);
        return Play(obj.transform.DOMove(end, time), ease, onComplete, onUpdate);
    }

    public static void PositionBySpeed(GameObject obj, Vector2 to, float speed, Ease ease = Ease.Linear,
        Action onComplete = null, Action onUpdate = null)
    {
        AwaitPositionBySpeed(obj, to, speed, ease, onComplete, onUpdate);
    }

    public static Task AwaitPositionBySpeed(GameObject obj, Vector2 to, float speed, Ease ease = Ease.Linear,
        Action onComplete = null, Action onUpdate = null)
    {
        if (!obj)
        {
            return Task.CompletedTask;
        }

        // The Vector2 conversion drops z, so distance is measured in the plane. From (0,0) to
        // (3,4) at speed 2 it is 5 units, so the tween lasts 2.5 seconds.
        float distance = Vector2.Distance(obj.transform.position, to);
        return AwaitPosition(obj, to, TimeBySpeed(distance, speed), ease, onComplete, onUpdate);
    }

    public static void X(GameObject obj, float x, float time = 0.5f, Ease ease = Ease.Linear,
        Action onComplete = null, Action onUpdate = null)
    {
        AwaitX(obj, x, time, ease, onComplete, onUpdate);
    }

    public static Task AwaitX(GameObject obj, float x, float time = 0.5f, Ease ease = Ease.Linear,
        Action onComplete = null, Action onUpdate = null)
    {
        if (!obj)
        {
            return Task.CompletedTask;
        }

        return Play(obj.transform.DOMoveX(x, time), ease, onComplete, onUpdate);
    }

    public static void XBySpeed(GameObject obj, float x, float speed, Ease ease = Ease.Linear,
        Action onComplete = null, Action onUpdate = null)
    {
        AwaitXBySpeed(obj, x, speed, ease, onComplete, onUpdate);
    }

    public static Task AwaitXBySpeed(GameObject obj, float x, float speed, Ease ease = Ease.Linear,
        Action onComplete = null, Action onUpdate = null)
    {
        if (!obj)
        {
            return Task.CompletedTask;
        }

        // Only the x gap counts: from x 1 to x 7 at speed 4 the tween takes 1.5 seconds.
        float distance = Mathf.Abs(x - obj.transform.position.x);
        return AwaitX(obj, x, TimeBySpeed(distance, speed), ease, onComplete, onUpdate);
    }

    public static void Y(GameObject obj, float y, float time = 0.5f, Ease ease = Ease.Linear,
        Action onComplete = null, Action onUpdate = null)
    {
        AwaitY(obj, y, time, ease, onComplete, onUpdate);
    }

    public static Task AwaitY(GameObject obj, float y, float time = 0.5f, Ease ease = Ease.Linear,
        Action onComplete = null, Action onUpdate = null)
    {
        if (!obj)
        {
            return Task.CompletedTask;
        }

        return Play(obj.transform.DOMoveY(y, time), ease, onComplete, onUpdate);
    }

    public static void YBySpeed(GameObject obj, float y, float speed, Ease ease = Ease.Linear,
        Action onComplete = null, Action onUpdate = null)
    {
        if (!obj)
        {
            return;
        }

        // Only the y gap sets the time, as in AwaitXBySpeed; the Task from AwaitY is not returned
        // to the caller.
        float distance = Mathf.Abs(y - obj.transform.position.y);
        AwaitY(obj, y, TimeBySpeed(distance, speed), ease, onComplete, onUpdate);
    }

    /// <summary>
    /// Fades every SpriteRenderer and Image under obj together, starting from the alpha of the
    /// first one found. The tween's target is obj.transform, so obj.transform.DOKill() stops it.
    /// </summary>
    public static void Fade(GameObject obj, float to, float time, Ease ease = Ease.Linear, Action onComplete = null)
    {
        AwaitFade(obj, to, time, ease, onComplete);
    }

    public static Task AwaitFade(GameObject obj, float to, float time, Ease ease = Ease.Linear,
        Action onComplete = null)
    {
        if (!obj)
        {
            return Task.CompletedTask;
        }

        // The true argument also collects components on inactive children, so their alpha is set
        // as well.
        SpriteRenderer[] sprites = obj.GetComponentsInChildren<SpriteRenderer>(true);
        UnityEngine.UI.Image[] images = obj.GetComponentsInChildren<UnityEngine.UI.Image>(true);
        // The start value comes from one component only. With the first sprite at 0.5 and an image
        // at 1, a fade to 0 sets both to about 0.5 on its first update, then lowers them together.
        // With no components found, the tween still runs for time and completes.
        float alpha = 1f;
        if (sprites.Length > 0)
        {
            alpha = sprites[0].color.a;
        }
        else if (images.Length > 0)
        {
            alpha = images[0].color.a;
        }

        Tween tween = DOTween.To(() => alpha, a =>
        {
            // The getter reads this captured local, so the tween works from its own running value
            // and never rereads a renderer.
            alpha = a;
            foreach (SpriteRenderer sprite in sprites)
            {
                // Children destroyed during the fade are skipped.
                if (sprite)
                {
                    Color color = sprite.color;
                    color.a = a;
                    sprite.color = color;
                }
            }

            foreach (UnityEngine.UI.Image image in images)
            {
                if (image)
                {
                    Color color = image.color;
                    color.a = a;
                    image.color = color;
                }
            }
        }, to, time).SetTarget(obj.transform);
        return Play(tween, ease, onComplete, null);
    }

    public static void Fade(SpriteRenderer sprite, float to, float time, Ease ease = Ease.Linear,
        Action onComplete = null)
    {
        AwaitFade(sprite, to, time, ease, onComplete);
    }

    public static Task AwaitFade(SpriteRenderer sprite, float to, float time, Ease ease = Ease.Linear,
        Action onComplete = null)
    {
        if (!sprite)
        {
            return Task.CompletedTask;
        }

        // The start alpha is read from this renderer itself. Targeting the renderer lets
        // sprite.DOKill() stop the fade.
        Tween tween = DOTween.To(() => sprite.color.a, a =>
        {
            // The renderer can be destroyed while its fade still runs.
            if (sprite)
            {
                Color color = sprite.color;
                color.a = a;
                sprite.color = color;
            }
        }, to, time).SetTarget(sprite);
        return Play(tween, ease, onComplete, null);
    }

    /// <summary>
    /// A speed of 0 or less, or a target already reached, gives a zero-length tween that completes
    /// on the next update.
    /// </summary>
    private static float TimeBySpeed(float distance, float speed)
    {
        // A zero speed would give an infinite time for any real distance, and a negative one a
        // negative time, so both become a zero-length tween.
        if (speed <= 0)
        {
            return 0;
        }

        return distance / speed;
    }

    internal static Task Play(Tween tween, Ease ease, Action onComplete, Action onUpdate)
    {
        TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
        // Any completion callback already set on the tween is replaced here by this wrapper.
        tween.SetEase(ease).OnComplete(() =>
        {
            // The finally block resolves the Task even when onComplete throws, so awaiting code
            // still resumes; the exception itself still reaches DOTween.
            try
            {
                onComplete?.Invoke();
            }
            finally
            {
                tcs.TrySetResult(true);
            }
        });
        if (onUpdate != null)
        {
            tween.OnUpdate(() => onUpdate());
        }

        return tcs.Task;
    }
}
