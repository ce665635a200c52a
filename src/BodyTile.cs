/*
 * Passes the parent of a touching Zombie-tagged collider to PlayerControll.MeetZombie, but only
 * when that collider lacks ZombieControll.
 */
using UnityEngine;

public class BodyTile : MonoBehaviour
{

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Zombie" && !other.GetComponent<ZombieControll>())
        {
            PlayerControll.instance.MeetZombie(other.transform.parent);
        }
    }
}
