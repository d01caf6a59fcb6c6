/*
 * Moves a skill set up in the Inspector. It can play listAction, places itself at the typeObject
 * Pos with offsets, flips the sprite according to imagesLeft, and tweens along x at speed. On
 * arrival it flies off diagonally (flyTo), sets the "run" bool (animationNameRun), or deletes
 * itself. An allowed Player hit calls VangMau and IO, plus DongDat and an Add of script from
 * bundles when these are set. With stopWhenCollision it also halts the tween.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class DefaultMoveByX : SkillParent
{
    [SerializeField] private bool stopWhenCollision = false;
    [SerializeField] private Ease ease = Ease.Linear;
    /// <summary>
    /// True when the art faces left; together with the character's facing it decides whether FlipX
    /// runs.
    /// </summary>
    [SerializeField] private bool imagesLeft = true;
    [SerializeField] private float Xto = 0;
    [SerializeField] private float speed = 0;
    [SerializeField] private float xAdd = 0;
    /// <summary>
    /// Divisor for an extra width / XChia x offset; it is only applied when at least 1.
    /// </summary>
    [SerializeField] private float XChia = 0;
    [SerializeField] private float yAdd = 0;
    /// <summary>
    /// Divisor for lowering the start by height / YChia, where 0 disables it; height 2 and YChia 4
    /// lowers it by 0.5.
    /// </summary>
    [SerializeField] private float YChia = 0;
    [SerializeField] private string typeObject = "ao";
    [SerializeField] private bool animationNameRun = false;
    [SerializeField] private string bundles = "";
    [SerializeField] private string script = "";
    [SerializeField] private float dongDat = 0;
    [SerializeField] private float timeDongDat = 0.1f;
    /// <summary>
    /// DonDep plays these in order, each name followed by its delay; entries with an empty name are
    /// skipped along with their delay.
    /// </summary>
    [SerializeField] private List<StringKeyValuePair> listAction = new();

    [SerializeField] private bool flyTo = false;

    protected override void Run()
    {
        MoveByX();
    }

    /// <summary>
    /// MoveByX does not await this, so the actions play while the movement already runs, and
    /// CamDiChuyen holds only until the list ends.
    /// </summary>
    private async void DonDep()
    {
        if (listAction.Count > 0)
        {
            CamDiChuyen("");
            foreach (var e in listAction)
            {
                if (e.nameAction != "")
                {
                    SetAction(e.nameAction);
                    await Sleep(e.delay);
                }
            }

            DuocDiChuyen("");
        }
    }

    private async void MoveByX()
    {
        DonDep();
        VaCham(true);
        var pos = LayViTriTrangBi(typeObject);
        pos.x += CongThemX(xAdd);
        pos.y += yAdd;
        if (YChia != 0)
        {
            pos.y -= pos.height / YChia;
        }

        if (XChia >= 1)
        {
            pos.x += pos.width / XChia;
        }

        CapNhatViTriKiNangTheoTrangBi(pos);
        var xto = pos.x + CongThemX(Xto);
        if (NhanVatDangQuayPhai() && imagesLeft)
        {
            FlipX();
        }
        else if (NhanVatDangQuayTrai() && !imagesLeft)
        {
            FlipX();
        }

        Move.XBySpeed(gameObject, xto, speed, ease, () =>
        {
            // The callback may fire after this component is destroyed; Unity's bool check on this
            // skips the rest in that case.
            if (this)
            {
                if (flyTo)
                {
                    VaCham(false);
                    LatX(0);
                    QuayGoc(-45);
                    // flyTo aims 10 up and back by CongThemX(10) from the current spot, reusing
                    // speed and ease.
                    Move.PositionBySpeed(base.gameObject, new Vector2(base.gameObject.transform.position.x - CongThemX(10),
                        base.gameObject.transform.position.y + 10), speed, ease, () => { DeleteNow(); });
                }
                else if (animationNameRun && State != null)
                {
                    State.SetBool("run", true);
                }
                else
                {
                    DeleteNow();
                }
            }
        });
    }

    private void OnCollisionEnter2D(Collision2D c)
    {
        Collider(c.gameObject.name);

        if (c.gameObject.CompareTag("Player"))
        {
            string nameObject = c.gameObject.name;
            if (Allowed(nameObject))
            {
                VangMau(c.gameObject.name);
                IO(c.gameObject.name);
                if (dongDat != 0) DongDat(dongDat, timeDongDat);
                if (script != "" && bundles != "")
                {
                    Add(c.gameObject.name, script, bundles);
                }

                if (stopWhenCollision)
                {
                    // DOKill stops the x tween on this transform, so its completion callback does
                    // not run after the hit.
                    gameObject.transform.DOKill();
                    if (animationNameRun)
                    {
                        State.SetBool("run", true);
                    }
                    else
                    {
                        DeleteNow();
                    }
                }
            }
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
