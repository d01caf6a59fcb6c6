/*
 * Calls VaCham(true) and neither moves nor removes itself. Each contact with a Player whose name
 * passes Allowed calls VangMau and IO with that name.
 */
using UnityEngine;

public class dklgdsflkg2322 : SkillParent
{
    protected override void Run()
    {
        Run_();
    }

    private async void Run_()
    {
        VaCham(true);
    }

    private void OnCollisionEnter2D(Collision2D c)
    {
        Collider(c.gameObject.name);
        if (c.gameObject.CompareTag("Player"))
        {
            string nameObject = c.gameObject.name;
            if (Allowed(nameObject))
            {
                VangMau(c.gameObject.name);
                IO(c.gameObject.name);
            }
        }
    }

    private void OnCollisionExit2D(Collision2D c)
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
