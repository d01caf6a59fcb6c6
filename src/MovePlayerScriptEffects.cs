/*
 * Moves this object from the Data point x, y to xnew, ynew at speed 20. Every 0.2 s during the
 * move it reports its position through SkillCollider.AddMove and calls UpdateStateRoiTuDo on the
 * owner. On arrival it deletes itself and sets the owner to the final position.
 */
using UnityEngine;
using Script.Evtavel;

public class MovePlayerScriptEffects : SkillParent
{


    protected override void Run()
    {
        Play();
    }

    /// <summary>
    /// Time built up since the last report; it is reset to 0 after each report.
    /// </summary>
    private float _time;
    private async void Play()
    {
        var x = Cover.Float(Data["x"]);
        var y = Cover.Float(Data["y"]);
        var x1 = Cover.Float(Data["xnew"]);
        var y1 = Cover.Float(Data["ynew"]);


        gameObject.transform.position = new Vector3(x, y, 0);
        Move.PositionBySpeed(gameObject, new Vector3(x1, y1, 0), 20, DG.Tweening.Ease.Linear, () =>
        {
            // Both callbacks skip their work once this object no longer exists.
            if (gameObject)
            {
                DeleteNow();
                var position = gameObject.transform.position;
                From.SetX(position.x);
                From.SetY(position.y);
                From.UpdateStateRoiTuDo();
            }
        }, () =>
        {
            if (gameObject)
            {
                _time += Time.deltaTime;
                if (_time >= 0.2f)
                {
                    _time = 0;
                    var position = gameObject.transform.position;
                    UpdateScript(position.x, position.y);
                    From.UpdateStateRoiTuDo();
                }
            }
        });
    }

    private void UpdateScript(float x, float y)
    {
        SkillCollider.AddMove(From.My.id, "scripthideplayer", "eff", x, y);
    }
}
