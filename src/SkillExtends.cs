/*
 * Skill whose Run adds nothing to what Play already did, and whose only active handler reports the
 * name of whatever it collides with to Collider.
 */
using UnityEngine;

public class SkillExtends : SkillParent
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
        Collider(c.gameObject.name);
        if (c.gameObject.CompareTag("Player"))
        {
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
