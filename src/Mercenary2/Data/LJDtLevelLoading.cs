/*
 * Exposes loading progress, whose setter is protected, and its OPProgress change parameter.
 */
using System;

namespace Cymevel.Mercenary2.Data
{
	public class LJDtLevelLoading : LJData
	{
		public float Progress { get; protected set; }

		public class OPProgress : LJDtOperationParam 
		{
			public float NewProgress { get; set; }
		}
	}
}
