/*
 * Does its setup in Start and leaves Run empty. Unless mob is set, it calls SetAnimation with
 * nameOb, xAdd and xSub; otherwise it calls CapNhatKyNangTheoNhanVat. When attack is true, contact
 * with a Player whose GetName(c) passes Allowed calls VangMau and IO with the raw object name.
 */
using DG.Tweening;
using UnityEngine;

public class FollowByAnimation : SkillParent
{
    [SerializeField] private string nameOb = "ao"; 
    [SerializeField] private bool attack = true; 
    [SerializeField] private float xAdd = 0;
    [SerializeField] private float xSub = 0;
    [SerializeField] private bool mob = false;
    protected override void Run()
    {
    }

    private void Start()
    {
        if (!mob)
        {
            SetAnimation(nameOb, xAdd, xSub);
        }
        else
        {
            CapNhatKyNangTheoNhanVat();
        }
    }

    private void OnCollisionEnter2D(Collision2D c)
    {
        if (!attack) return;
        Collider(c.gameObject.name);
        if (c.gameObject.CompareTag("Player"))
        {
            string nameObject = GetName(c);
            if (Allowed(nameObject))
            {
                VangMau(c.gameObject.name);
                IO(c.gameObject.name);
            }
        }
    }
}
