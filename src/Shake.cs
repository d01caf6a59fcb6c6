/*
 * Runs a countdown for camera shake: Play stores the time and starts the effect through
 * CameraGame.Call1 with the given duration, and each CallUpdate1 call subtracts frame time until
 * the timer ends and Call1(0, 1) stops it.
 */
using Script.Main;
using UnityEngine;

public class Shake : MonoBehaviour
{
    private static float _time = 0f;
    public static void Play(float time, float duration)
    {
        _time = time;
        CameraGame.Instance.Call1(duration, 1f);
    }

    public static void CallUpdate1()
    {
        UpdateGame();
    }

    private static void UpdateGame()
    {
        if (_time == 0f)
        {
            return;
        }

        if (_time - Time.deltaTime <= 0f && _time > 0)
        {
            _time = 0f;
            CameraGame.Instance.Call1(0f, 1f);
        }
        else
        {
            _time -= Time.deltaTime;
        }
    }
}
