/*
 * Holds the three panels of the database sample screen, publishes itself through a static field so
 * the panels can reach each other, and starts with only the root panel shown.
 */
using UnityEngine;

public class BrateDorDbEg : MonoBehaviour
{
    public BrateDorDbEgRoot insRoot;
    public BrateDorDbEgRooms insRooms;
    public BrateDorDbEgTable insTable;
    public static BrateDorDbEg curInstance;
    // Use this for initialization
    public void Start()
    {
        curInstance = this;
        insRoot.gameObject.SetActive(true);
        insRooms.gameObject.SetActive(false);
        insTable.gameObject.SetActive(false);
    }

    public static void pushSampleFriends1()
    {

    }
}
