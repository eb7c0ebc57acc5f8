using UnityEngine;
namespace Batch
{
	/// <summary>
	/// This enumeration type allow to specify notification type on iOS.
	/// </summary>
	public enum IOSNotificationType
	{
		/// <summary> No presentation. </summary>
		None = 0,
		
		/// <summary> Badge the app's icon with the updated count. </summary>
		Badge = (1<<0),
		
		/// <summary> Play the sound specified in the APS dictionary. </summary>
		Sound = (1 << 1),
		
		/// <summary> Automatically present a UIAlertView containing the text specified in the APS dictionary. </summary>
		Alert = (1 << 2),
	}
}
