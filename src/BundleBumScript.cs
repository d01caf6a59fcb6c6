/*
 * Starts at the "ao" Pos from LayViTriTrangBi, then tweens for 0.5 s with an InBounce ease to a
 * point 0.3 lower and shifted randomly by -0.5 to 0.5 on x, and deletes itself at the end.
 */
using DG.Tweening;
using UnityEngine;

public class BundleBumScript : SkillParent
{
    protected override void Run()
    {
        Run_();
    }

    private async void Run_()
    {
        var pos = LayViTriTrangBi("ao");
        CapNhatViTriKiNangTheoTrangBi(pos);
        var pos2 = new Vector3(pos.x + Rand(-0.5f, 0.5f), pos.y - 0.3f);
        Move.Position(gameObject, pos2, 0.5f, Ease.InBounce, () =>
        {
            // Unity's bool check on gameObject skips DeleteNow if the object was destroyed before
            // the tween finished.
            if (gameObject)
            {
                DeleteNow();
            }
        });
    }

    private void OnCollisionEnter2D(Collision2D c)
    {
        Collider(c.gameObject.name);
        if (c.gameObject.CompareTag("Player"))
        {
        }
    }

    private void OnCollisionExit2D(Collision2D c)
    {
        if (c.gameObject.CompareTag("Player"))
        {
        }
    }

    void OnCollisionStay2D(Collision2D c)
    {
        if (c.gameObject.CompareTag("Player"))
        {
        }
    }
}
