// Stand-in for the on/off switch UI widget (an outside UI asset, not Unity's own): it holds its
// state; nothing is drawn.
using UnityEngine;

public class Switch : MonoBehaviour
{
    public bool isOn;
}
