/*
 * Removes AudioSource components from this GameObject once they have stopped, do not loop, and
 * have a clip name that Sound.IsCache accepts. The sweep runs only when some caller invokes
 * UpdateLoopFixed.
 */
using UnityEngine;

namespace Script.Main
{
    public class ManagerSounds : MonoBehaviour
    {
        private void Check()
        {
            foreach (var item in gameObject.GetComponents<AudioSource>())
            {
                if (!item.isPlaying)
                {
                    if (item.loop == false)
                    {
                        if (Sound.IsCache(item.clip.name))
                        {
                            Destroy(item);
                        }
                    }
                }
            }
        }

        public void UpdateLoopFixed()
        {
            Check();
        }
    }
}
