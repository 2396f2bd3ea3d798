/*
 * Outcome of showing an advertisement, coded 0 for Failed to 2 for Finished.
 */
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed = 0,
		Skipped = 1,
		Finished = 2
	}
}
