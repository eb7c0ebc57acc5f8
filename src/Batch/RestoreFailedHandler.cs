/*
 * Callback for a failed restore, given only its FailReason.
 */
namespace Batch
{
	public delegate void RestoreFailedHandler(FailReason reason);
}
