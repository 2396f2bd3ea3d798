/*
 * A linear congruential generator: each draw replaces the seed with (seed * 97 + 13) mod 199457,
 * so one seed always yields the same sequence, and the range helpers reduce that raw value.
 */
using System;

namespace LogicBattleTool.Math{
	public class Random
	{
		private int randomSeed;

		public Random (int seed)
		{
			if (seed < 0) {
				seed = -seed;
			}
			
			if (seed >= 199457) {
				seed %= 199457;
			}
			
			this.randomSeed = seed;
		}

		public int GetRandomInt ()
		{
			return this.Next ();
		}

		public int GetRandom100 ()
		{
			return this.Next () % 100;
		}



		public int GerRandomRange (int start, int end)
		{
			return this.Next () % (end - start) + start;
		}

		public int GetSeed ()
		{
			return randomSeed;
		}

		private int Next ()
		{
			int random = (this.randomSeed * 97 + 13) % 199457;
			this.randomSeed = random;
			return random;
		}
	}
}
