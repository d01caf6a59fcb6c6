/*
 * Holds the global auto-attack flag and the layout theme switch. LoadTheme reads theme 0 (the
 * desktop object group) or 1 (the mobile group) from settings, picking a platform default when the
 * value is unset. It toggles the two GameObject groups to match, syncs both animators with the
 * flag, and asks RightUIGroup to refresh its shortcut badges. Click toggles auto-attack, and
 * turning it off also releases the four direction keys on the camera. RightUIGroup reaches this
 * class through the static Instance.
 */
using Script.Main.Screen.TabMenuLeft.submit;
using UnityEngine;

public class MenuAutoAttackController : MonoBehaviour
{
    /// <summary>
    /// The flag is static, so it is shared by every instance and is read without a reference to
    /// this component.
    /// </summary>
    public static bool AutoAttack;

    [SerializeField] private Animator animator1;
    [SerializeField] private Animator animator2;

    [SerializeField] private GameObject[] listGameObjectPC;
    [SerializeField] private GameObject[] istGameObjectMobile;

    [SerializeField] private GameObject panel;

    public static MenuAutoAttackController Instance;

    private void Awake()
    {
    }

    public void LoadTheme()
    {
        int theme = Setting.Int("theme");
        // Falls back to the platform default when the stored value is -1 or the key was never
        // saved. The chosen default is stored through Setting.Int, so later reads agree.
        if (Setting.Int("theme") == -1 || PlayerPrefs.HasKey("theme") == false)
        {
            if (IsDesktop())
            {
                Setting.Int("theme", 0);
                theme = 0;
            }
            else
            {
                Setting.Int("theme", 1);
                theme = 1;
            }
        }


        // Only theme 0 shows the PC objects and only theme 1 shows the mobile objects; any other
        // value hides both groups.
        foreach (var i in listGameObjectPC)
        {
            if (theme == 0)
            {
                i.SetActive(true);
            }
            else
            {
                i.SetActive(false);
            }
        }

        foreach (var i in istGameObjectMobile)
        {
            if (theme == 1)
            {
                i.SetActive(true);
            }
            else
            {
                i.SetActive(false);
            }
        }

        UpdateState();
        RightUIGroup.Static.UpdateKeyBoardIcon();
    }

    public void CloseMenu()
    {
        panel.SetActive(false);
    }

    public void OpenMenu()
    {
        panel.SetActive(true);
        // The theme is reloaded on every open, so a value changed elsewhere is applied here.
        LoadTheme();
    }

    public void TatAuto()
    {
        AutoAttack = false;
        UpdateState();
    }

    public void BatAuto()
    {
        AutoAttack = true;
        UpdateState();
    }

    public void UpdateState()
    {
        if (AutoAttack)
        {
            animator1.SetBool("play", true);
            animator2.SetBool("play", true);
        }
        else
        {
            animator2.SetBool("play", false);
            animator1.SetBool("play", false);
        }
    }

    public void Click()
    {
        if (AutoAttack)
        {
            // Turning auto off first sets Left, Right, Up and Down to false on the camera,
            // clearing any direction key state left set.
            Script.Main.CameraGame.Instance.SetKeyEvent("Left", false);
            Script.Main.CameraGame.Instance.SetKeyEvent("Right", false);
            Script.Main.CameraGame.Instance.SetKeyEvent("Up", false);
            Script.Main.CameraGame.Instance.SetKeyEvent("Down", false);
            TatAuto();
        }
        else
        {
            BatAuto();
        }
    }

    private bool IsMobile()
    {
        return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
    }

    private bool IsDesktop()
    {
        // Editors count as desktop. Any platform not listed here gets theme 1 as its default.
        return Application.platform == RuntimePlatform.LinuxPlayer ||
               Application.platform == RuntimePlatform.OSXPlayer ||
               Application.platform == RuntimePlatform.OSXEditor ||
               Application.platform == RuntimePlatform.LinuxEditor ||
               Application.platform == RuntimePlatform.WindowsEditor ||
               Application.platform == RuntimePlatform.WindowsPlayer;
    }
}
