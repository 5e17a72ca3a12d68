/*
 * An empty component; the Match scene puts it on PlayerCamera.
 */
using UnityEngine;

public class CameraBob : MonoBehaviour
{
}
