using UnityEngine;
namespace Batch
{
	/// <summary>
	/// This enumeration allow to specify notification type on Android.
	/// </summary>
	public enum AndroidNotificationType
	{
		/// <summary> No notification behaviour. </summary>
		None = 0,
		
		/// <summary> Play the notification sound. </summary>
		Sound = (1 << 0),
		
		/// <summary> Make the device vibrate. </summary>
		Vibrate = (1 << 1),
		
		/// <summary> Blink the device's LEDs. </summary>
		Lights = (1 << 2),
		
		/// <summary> Show a dialog. </summary>
		Alert = (1 << 3),
	}
}
