// Stands in for the vehicle-physics asset's CarDynamics: an empty component, only looked up and
// destroyed by the game.
using UnityEngine;

public class CarDynamics : MonoBehaviour
{
}
