// Stands in for the vehicle-physics asset's CarCameras: a chase camera that keeps the offset it had
// from the car when SetCar was called.
using UnityEngine;

public class CarCameras : MonoBehaviour
{
	Transform car;
	Vector3 offset;

	public void SetCar(Transform car)
	{
		this.car = car;
		offset = car != null ? transform.position - car.position : Vector3.zero;
	}

	void LateUpdate()
	{
		if (car != null)
		{
			transform.position = car.position + offset;
		}
	}
}
