/*
 * Skill whose Run and collision handlers do nothing, so it stays where Play placed it and reacts
 * to no contact.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;


public class ColliderObjectEffect : SkillParent
{
    protected override void Run()
    {
        DefaultPosition();
    }


    private async void DefaultPosition()
    {
    }

    void OnCollisionEnter2D(Collision2D c)
    {
    }

    void OnCollisionExit2D(Collision2D c)
    {
    }

    void OnCollisionStay2D(Collision2D c)
    {
    }
}
