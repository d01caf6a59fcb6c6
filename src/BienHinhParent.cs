/*
 * Places a skill effect at an equipment slot of the From character, can play a list of character
 * actions while movement is blocked, and, when attack is set, reacts to collisions with
 * Player-tagged objects. Run calls DefaultPosition, which starts __ActionStart without awaiting
 * it, so placing and flipping happen at once while the action list plays on across its Sleep
 * delays.
 */
using System;
using UnityEngine;

public class BienHinhParent : SkillParent
{
    [SerializeField] private bool imagesLeft = true;
    [SerializeField] private string typeObject = "ao";
    [SerializeField] private float xAdd;
    [SerializeField] private float XChia;
    [SerializeField] private float yAdd;
    [SerializeField] private bool attack;
    [SerializeField] private string bundles = "";
    [SerializeField] private string script = "";
    /// <summary>
    /// Played in order by __ActionStart; entries with an empty nameAction are skipped without
    /// waiting on their delay.
    /// </summary>
    [SerializeField] private System.Collections.Generic.List<StringKeyValuePair> listAction = new();

    protected override void Run()
    {
        DefaultPosition();
    }


    private async void __ActionStart()
    {
        if (listAction.Count <= 0)
        {
            return;
        }

        // Movement stays blocked until the last entry's delay has passed.
        CamDiChuyen();
        foreach (var action in listAction)
        {
            if (action.nameAction == "")
            {
                continue;
            }

            SetAction(action.nameAction);
            await Sleep(action.delay);
        }

        DuocDiChuyen();
    }


    private async void DefaultPosition()
    {
        __ActionStart();
        var cordAo = LayViTriTrangBi(typeObject);
        cordAo.x += CongThemX(xAdd);
        cordAo.y += yAdd;
        // A divisor below 1 skips this step, so the default of 0 never divides; with width 2 and
        // XChia 2 the x gains 1.
        if (XChia >= 1)
        {
            cordAo.x += cordAo.width / XChia;
        }

        CapNhatViTriKiNangTheoTrangBi(cordAo);
        // FlipX sets flipX rather than toggling it, and any facing other than right counts as
        // left, so with imagesLeft false the sprite flips whenever From is not facing right.
        if (NhanVatDangQuayPhai() && imagesLeft)
        {
            FlipX();
        }
        else if (NhanVatDangQuayTrai() && !imagesLeft)
        {
            FlipX();
        }

        if (attack)
        {
            VaCham(true);
        }
    }

    void OnCollisionEnter2D(Collision2D c)
    {
        // Without attack, contacts are ignored entirely, including the Collider report.
        if (!attack)
        {
            return;
        }

        Collider(c.gameObject.name);
        if (c.gameObject.CompareTag("Player"))
        {
            var statusPlayer = c.gameObject.name;
            //Chi ap dung voi doi phuong
            if (Allowed(statusPlayer))
            {
                IO(c.gameObject.name);
                if (script != "" && bundles != "")
                {
                    Add(c.gameObject.name, script, bundles);
                }
            }
        }
    }

    void OnCollisionExit2D(Collision2D c)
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
