/*
 * Pistol that acts only for the local player. It fires on a Fire1 press with a 0.1 second cooldown
 * shown by the muzzle flash, and holds a field of view of 20 while Fire2 is held.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class weapon_pistol : Weapon
{
    public GameObject muzzleFlash;
    private bool canShoot = true;

    // Start is called before the first frame update
    void Start()
    {
        canZoom = false;

        // Each hit reaching this range lowers the target's Infected value by 4.
        maxDistance = 1000000f;
        healthToRemove = 4;
    }

    // Update is called once per frame
    void Update()
    {
        if (!isLocalPlayer)
        {
            return;
        }

        if (isLocalPlayer)
        {
            if (Input.GetButtonDown("Fire1") && canShoot == true)
            {
                Fire();

                // setBack restores canShoot, which allows at most one shot every 0.1 seconds.
                canShoot = false;
                muzzleFlash.SetActive(true);
                StartCoroutine(setBack());

            }

            if (Input.GetButton("Fire2"))
            {
                Ironsight(20, true);
            }
            else
            {
                Ironsight(0, false);
            }
        }

    }

    IEnumerator setBack()
    {
        if (isLocalPlayer)
        {
            yield return new WaitForSeconds(0.1f);
            muzzleFlash.SetActive(false);
            canShoot = true;
        }
    }

}
