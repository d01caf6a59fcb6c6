/*
 * Pins an effect to the owner's "quan" slot, drawn on that slot's sorting layer, and re-places it
 * each fixed step. Each step it also hides the owner while hp is zero or below; once hp is above
 * zero it shows the owner and deletes itself.
 */
using UnityEngine;

public class DiePlayersShowScripts : SkillParent
{
    protected override void Run()
    {
        Play();
    }

    private async void Play()
    {
        RealTime = true;
        var body = GetSpriteRenderer();

        if (body)
        {
            body.sortingOrder = From.GetLayerByName("quan");
        }

        UpdatePostion();
    }

 
    private void UpdatePostion()
    {
        Pos quan = LayViTriTrangBi("quan");
        quan.y -= quan.height / 2;
        quan.x += CongThemX(quan.width / 2);

        Pos eff = LayViTriVaKichThuocKyNang();
        quan.y += eff.height / 2;
        CapNhatViTriKiNangTheoTrangBi(quan);
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        CapNhatGameObjectHienTai();
    }

    private void CapNhatGameObjectHienTai()
    {
        // With no owner there is nothing to follow or reveal, so the object removes itself before
        // any From access.
        if (From == null)
        {
            DeleteNow();
            return;
        }
        UpdatePostion();
        if (From.My.info.chiso["hp"]<=0)
        {
            From.Hide();
        }
        else
        {
            From.Show();
            DeleteNow();
        }
    }
}
