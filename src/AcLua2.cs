/*
 * After a 0.5 second wait, SetUp spawns 30 "lua_2" skills into _fireWork and Explode scatters them
 * outward from the first one's position. Half a second later it sets DungYen, calls DuocDiChuyen
 * and deletes this skill.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class AcLua2 : SkillParent
{
    protected override void Run()
    {
        SetUp();
    }

    private List<SkillParent> _fireWork = new List<SkillParent>();
    private float explosionRadius = 3f; // Bán kính phát nổ
    private float duration = 1f; // Thời gian di chuyển

    void Explode()
    {
        // Index 0 always exists here because SetUp adds 30 entries before calling Explode.
        var p = _fireWork[0].transform.position;

        foreach (var particle in _fireWork)
        {
            // Hướng ngẫu nhiên
            Vector2 randomDirection = Random.insideUnitCircle.normalized;
            // The direction has unit length, so each end point lies exactly explosionRadius away.
            // A direction of (0.6, 0.8) gives an offset of (1.8, 2.4, 0).
            Vector3 endPosition = p + new Vector3(randomDirection.x, randomDirection.y, 0) * explosionRadius;
            Sequence seq = DOTween.Sequence();
            seq.Append(particle.transform.DOMove(endPosition, duration).SetEase(Ease.OutBounce));
            // Each particle destroys its own game object when its one second tween finishes.
            seq.OnComplete(() => { Destroy(particle.gameObject); });
        }
    }

    private async void SetUp()
    {
        CamDiChuyen();
        SetAction(Action.ChuanBi);
        Pos p1 = LayViTriTrangBi(Type.Ao);
        CapNhatViTriKiNangTheoTrangBi(p1);
        await Sleep(0.5f);   
        DongDat(0.2f, 0.2f);
        for (int i = 0; i < 30; i++)
        {
            var skill = Add(GetID(), "lua_2", Type.TaQ);
            _fireWork.Add(skill);
        }

        Explode();
        await Sleep(0.5f);
        SetAction(Action.DungYen);
        DuocDiChuyen();
        DeleteNow();
    }
}
