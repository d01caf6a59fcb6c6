/*
 * Shows and plays the dice clip; StopAnimation hands the round to TaiXiuGameControllers.LacKetQua,
 * then hides itself.
 */
using UnityEngine;

public class DiceAnimation : MonoBehaviour
{
    [SerializeField] private Animator animator;

    public void StopAnimation()
    {
        TaiXiuGameControllers.Static.LacKetQua();
        gameObject.SetActive(false);
    }

    public void StartAnimation()
    {
        animator.Play("disce", 0);
        gameObject.SetActive(true);
    }
}
