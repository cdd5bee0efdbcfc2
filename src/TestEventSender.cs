/*
 * Calls testEvent every frame with that frame's Time.deltaTime.
 */
using UnityEngine;

public class TestEventSender : MonoBehaviour 
{
	public AutoReleaseEvent<float> testEvent = new AutoReleaseEvent<float>();

	private void Update()
	{
		this.testEvent.Call(Time.deltaTime);
	}
}
