/*
 * Adds 60 "iconbum" children from "eff" at the "ao" Pos. Explode then gives each child a random
 * scale of 0.5 to 1 per axis and sends it 1.5 units outward in a random direction over 0.4 s. It
 * then drops 0.5 units over 0.3 s and is destroyed.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class FireWorkEffect : SkillParent
{
    List<SkillParent> _fireWork = new();

    float explosionRadius = 1.5f; // khoảng cách bung ra
    float duration = 0.4f;        // thời gian bung
    float fallDistance = 0.5f;    // khoảng cách rơi xuống khi hết lực
    float fallDuration = 0.3f;

    protected override void Run()
    {
        DoRun();
    }

    void Explode()
    {
        // The list must be non-empty; DoRun places every child at the same Pos before calling
        // this, so the first child's position serves as the centre.
        Vector3 center = _fireWork[0].transform.position;

        foreach (var particle in _fireWork)
        {
            // Random scale
            float randomScaleX = Random.Range(0.5f, 1f);
            float randomScaleY = Random.Range(0.5f, 1f);
            particle.transform.localScale = new Vector3(randomScaleX, randomScaleY, 1);

            // Random bung ra theo vòng tròn
            Vector2 randUnit = Random.insideUnitCircle.normalized;
            // normalized puts every target exactly explosionRadius away; if insideUnitCircle
            // returns zero, that particle stays at the centre.
            Vector3 explodeTarget = center + new Vector3(randUnit.x, randUnit.y, 0) * explosionRadius;

            // Tạo sequence
            Sequence seq = DOTween.Sequence();

            // Bung ra
            seq.Append(particle.transform.DOMove(explodeTarget, duration).SetEase(Ease.InQuad));

            // Ngừng lực và rơi xuống
            Vector3 fallTarget = new Vector3(
                explodeTarget.x,
                explodeTarget.y - fallDistance,
                explodeTarget.z
            );
            seq.Append(particle.transform.DOMove(fallTarget, fallDuration).SetEase(Ease.InQuad));

            seq.OnComplete(() =>
            {
                Destroy(particle.gameObject);
            });
        }
    }

    private async void DoRun()
    {
        var mePos = LayViTriTrangBi("ao");
        for (var i = 0; i < 60; i++)
        {
            var child = Add(GetID(), "iconbum", "eff");
            child.CapNhatViTriKiNangTheoTrangBi(mePos);
            _fireWork.Add(child);
        }

        Explode();
    }
}
