/*
 * Drives two MagazineControllers from mouse and keyboard for testing: left click fires, right
 * click reloads the active magazine, and Q moves activation to the next magazine. Left click
 * either alternates between magazines 0 and 1, falling back to the other when one refuses the
 * shot, or fires only the magazine picked by the active index.
 */
using UnityEngine;

public class MagazineControllerManagerTest : MonoBehaviour
{
    [SerializeField]
    MagazineController[] magazines;

    [SerializeField]
    bool shootSwitching;

    [SerializeField]
    bool testing;

    bool state;
    bool firstShot;

    int magazineActiveIndex;

    void Start()
    {
        // state is never assigned, so it stays false: magazine 0 starts active with clip size 6,
        // one clip and reload time 1, and magazine 1 starts inactive with 28 per clip and 3 clips.
        // Both calls need the array to hold at least two entries.
        magazines[0].FirstSetActiveBullets(!state, false, 6, 1, 1, testing);
        magazines[1].FirstSetActiveBullets(state, true,  28, 3, 1, testing);
        magazineActiveIndex = 0;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (shootSwitching)
                ShootSwitching();
            else
                ShootDirectly();
        }

        if (Input.GetMouseButtonDown(1))
            magazines[magazineActiveIndex].Reload();

        if (Input.GetKeyDown(KeyCode.Q))
        {
            magazines[magazineActiveIndex].SetMagazineActive(false);
            // Wraps around, so with two magazines the index goes 0, 1, 0.
            magazineActiveIndex = ++magazineActiveIndex % magazines.Length;
            magazines[magazineActiveIndex].SetMagazineActive(true);
        }
    }

    void ShootSwitching()
    {
        // firstShot flips only when the preferred magazine actually fires; a fallback shot leaves
        // it unchanged, so the next click prefers the same magazine again.
        if (!firstShot)
        {
            if (magazines[0].Shoot())
            {
                firstShot = true;
                SoundController.instance.playDefaultPistol();
                print("shooting magazine 1");
            }               
            else
            {
                if (magazines[1].Shoot())
                {
                    SoundController.instance.playDefaultPistol();
                    print("1 is busy. Shooting magazine 2");
                }
            }            
        }
        else
        {
            if (magazines[1].Shoot())
            {
                firstShot = false;
                SoundController.instance.playDefaultPistol();
                print("shooting magazine 2");
            }
            else
            {
                if (magazines[0].Shoot())
                {
                    SoundController.instance.playDefaultPistol();
                    print("2 is busy. Shooting magazine 1");
                }
            }
        }
    }

    void ShootDirectly()
    {
        // Any nonzero index fires magazine 1.
        if (magazineActiveIndex == 0)
        {
            if (magazines[0].Shoot())
            {
                SoundController.instance.playDefaultPistol();
                print("shooting magazine 1");
            }
        }
        else
        {
            if (magazines[1].Shoot())
            {
                SoundController.instance.playDefaultPistol();
                print("shooting magazine 2");
            }
        }        
    }
}
