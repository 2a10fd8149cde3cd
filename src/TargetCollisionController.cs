/*
 * Tracks which enemies are inside this trigger zone and whether the player is, and
 * TargetController polls it to decide whether the escorted target may move.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class TargetCollisionController : MonoBehaviour
{
    private List<GameObject> enemiesInside;
    private List<GameObject> enemiesToRemove;
    private bool playerIsColliding;

    private void Start()
    {
        enemiesInside = new List<GameObject>();
        enemiesToRemove = new List<GameObject>();
    }


    public bool EnemyIsTouching()
    {
        return enemiesInside.Count != 0;
    }

    public bool PlayerIsTouching()
    {
        return playerIsColliding;
    }

    private void Update()
    {
        // An enemy destroyed while inside never sends OnTriggerExit, so destroyed entries, which
        // compare equal to null, are gathered and removed each frame. A second loop does the
        // removal because a List cannot be changed while it is being enumerated.
        enemiesToRemove.Clear();
        foreach (GameObject enemy in enemiesInside)
        if (enemy == null)
        {
            enemiesToRemove.Add(enemy);
        }

        foreach (GameObject enemy in enemiesToRemove) enemiesInside.Remove(enemy);
    }

    private void OnEnable()
    {
        playerIsColliding = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Enemy")
        {
            if (!enemiesInside.Contains(other.gameObject)) enemiesInside.Add(other.gameObject);
        }
        else if (other.tag == "Player") playerIsColliding = true;
    }

    private void OnTriggerExit(Collider other)
    {
        // Remove does nothing for an enemy that is not in the list, so an exit without a matching
        // enter is harmless.
        if (other.tag == "Enemy") enemiesInside.Remove(other.gameObject);
        else if (other.tag == "Player") playerIsColliding = false;
    }
}
