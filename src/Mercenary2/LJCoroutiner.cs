/*
 * Static holder for the one MonoBehaviour that runs coroutines for non-component code. Until
 * SetCoroutiner supplies it, start and stop calls return silently and nothing runs.
 */
using System.Collections;
using UnityEngine;

namespace Cymevel.Mercenary2
{
	public static class LJCoroutiner
	{
		static MonoBehaviour coroutiner;

		public static void SetCoroutiner(MonoBehaviour c)
		{
			coroutiner = c;
		}

		public static void StartCoroutine(IEnumerator routine)
		{
			if(coroutiner == null)
				return;
			coroutiner.StartCoroutine(routine);
		}

		public static void StopAllCoroutines()
		{
			if(coroutiner == null)
				return;
			coroutiner.StopAllCoroutines();
		}
	}
}
