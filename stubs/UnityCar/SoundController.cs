// Stands in for the vehicle-physics asset's SoundController: an empty component; nothing is heard.
using UnityEngine;

public class SoundController : MonoBehaviour
{
}
