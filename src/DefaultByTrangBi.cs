/*
 * Places a skill effect on an equipment slot of the From character, can play a list of character
 * actions while movement is blocked, and, when attack is set, handles collisions with
 * Player-tagged objects. Positioning runs once at Run and again every frame if
 * UpdateFollowRealTime is on. DefaultPosition starts __ActionStart without awaiting it, so
 * placement and flipping do not wait for the action list.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class DefaultByTrangBi : SkillParent
{
    [SerializeField] private bool imagesLeft = true;
    [SerializeField] private float xAdd;
    /// <summary>
    /// The default of 2 shifts x by half the slot width, so width 4 gives +2; values below 1 turn
    /// the shift off.
    /// </summary>
    [SerializeField] private float XChia = 2;
    [SerializeField] private string typeObject = "ao";
    [SerializeField] private float yAdd;
    [SerializeField] private float yChia;
    [SerializeField] private bool attack;

    [SerializeField] private string bundles = "";
    [SerializeField] private string script = "";
    [SerializeField] private System.Collections.Generic.List<StringKeyValuePair> listAction = new();
    [SerializeField] private bool UpdateFollowRealTime = false;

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

        CamDiChuyen();
        foreach (var action in listAction)
        {
            // Empty names are skipped without waiting on their delay.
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
        UpdatePosition();
        if (NhanVatDangQuayPhai() && imagesLeft)
        {
            FlipX();
        }
        else if (NhanVatDangQuayTrai() && !imagesLeft)
        {
            FlipX();
        }
    }

    void Update()
    {
        // Repositioning every frame also repeats VaCham(true) every frame when attack is set,
        // since UpdatePosition calls it.
        if (UpdateFollowRealTime)
        {
            UpdatePosition();
        }
    }

    void UpdatePosition()
    {
        var cordAo = LayViTriTrangBi(typeObject);
        cordAo.x += CongThemX(xAdd);
        cordAo.y += yAdd;
        if (XChia >= 1)
        {
            cordAo.x += cordAo.width / XChia;
        }

        if (yChia >= 1)
        {
            cordAo.y += cordAo.height / yChia;
        }

        CapNhatViTriKiNangTheoTrangBi(cordAo);
        if (attack)
        {
            VaCham(true);
        }
    }

    void OnCollisionEnter2D(Collision2D c)
    {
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
                // On a hit the calls run in this order: VangMau, then IO, then Add, and Add only
                // when both script and bundles are non-empty.
                VangMau(c.gameObject.name);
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
