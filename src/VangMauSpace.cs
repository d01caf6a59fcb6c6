/*
 * Places itself at the "ao" Pos when run; its collision callbacks are empty, so contact does
 * nothing here.
 */
using UnityEngine;

public class VangMauSpace : SkillParent
{
    protected override void Run()
    {
        Run_();
    }

    private async void Run_()
    {
        var pos = LayViTriTrangBi("ao");
        CapNhatViTriKiNangTheoTrangBi(pos);
    }

    private void OnCollisionEnter2D(Collision2D c)
    {
    }

    private void OnCollisionExit2D(Collision2D c)
    {
    }

    void OnCollisionStay2D(Collision2D c)
    {
    }
}
