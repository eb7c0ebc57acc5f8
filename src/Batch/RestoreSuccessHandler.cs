/*
 * Callback for a successful restore, receiving the list of restored features.
 */
using System.Collections.Generic;

namespace Batch
{
	public delegate void RestoreSuccessHandler(List<Feature> features);
}
