/*
 * Fixed-point number used by the battle logic: a value is stored as a long holding the real value
 * times 10000, so arithmetic and comparisons stay in integer math and give the same results
 * everywhere. Implicit conversions move between this form and int, float, double and long, and
 * Parse builds values from configuration text. Multiplication and division rescale by 10000 so the
 * result keeps that scale.
 */
using System;

namespace LogicBattleTool.Math
{
    public struct FightNumber
    {
        /// <summary>
        /// Scale factor: raw 10000 stands for 1, giving four decimal places.
        /// </summary>
        private const int p = 10000;
        private const float fp = 1.0f / p;
        /// <summary>
        /// Raw scaled value; every operator and comparison works on this field directly.
        /// </summary>
        private long num;

        public FightNumber(long a)
        {
            this.num = a;
        }

        /// <summary>
        /// Each holds a raw value: raw 10000 is 1, and each following field is a tenth of the one
        /// before, down to raw 1.
        /// </summary>
        public static FightNumber float1 = new FightNumber(10000);
        public static FightNumber float0_1 = new FightNumber(1000);
        public static FightNumber float0_0_1 = new FightNumber(100);
        public static FightNumber float0_0_0_1 = new FightNumber(10);
        public static FightNumber float0_0_0_0_1 = new FightNumber(1);

        public static FightNumber Parse(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return new FightNumber(0);
            }
            // Text ending in 'L' is read as a raw long, so "5L" gives raw 5, which is 0.0005. Text
            // with '.' goes through float ("0.5" gives raw 5000), and anything else is read as an
            // int and scaled ("5" gives raw 50000). The 'L' must not be the first character.
            if (s.IndexOf('L') > 0)
            {
                s = s.Substring(0, s.Length - 1);
                return long.Parse(s);
            }
            else if (s.IndexOf('.') >= 0)
            {
                return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                return int.Parse(s);
            }
        }

        public static FightNumber MinValue
        {
            get
            {
                return new FightNumber(long.MinValue);
            }
        }

        public static FightNumber MaxValue
        {
            get
            {
                return new FightNumber(long.MaxValue);
            }
        }

        public override bool Equals(object obj)
        {
            FightNumber f = (FightNumber)obj;
            return this.num == f.num;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Integer division truncates toward zero: raw 15000 gives 1 and raw -15000 gives -1.
        /// </summary>
        public static implicit operator int(FightNumber a)
        {
            return (int)(a.num / p);
        }

        public static implicit operator float(FightNumber a)
        {
            return LJMath.RoundCustom(a.num * fp,3);
        }

        public static implicit operator double(FightNumber a)
        {
            return LJMath.RoundCustom(a.num*fp,3);
        }

        public static implicit operator FightNumber(int a)
        {
            // Widening to long before multiplying keeps large ints from overflowing: 3 becomes raw
            // 30000.
            return new FightNumber(a * (long)p);
        }

        public static implicit operator FightNumber(float a)
        {
            // Values out of range saturate to the extremes; otherwise the value is scaled and the
            // cast truncates, so 0.5 gives raw 5000.
            if (a / p >= long.MaxValue)
            {
                return new FightNumber(long.MaxValue);
            }
            if (a * p <= long.MinValue || float.IsInfinity(a * p))
            {
                return new FightNumber(long.MinValue);
            }
            a *= p;
            return new FightNumber((long)a);
        }

        /// <summary>
        /// Unlike int, a long is taken as the raw value without scaling, so (FightNumber)5L is
        /// 0.0005 and not 5.
        /// </summary>
        public static implicit operator FightNumber(long a)
        {
            return new FightNumber(a);
        }

        public static FightNumber operator *(FightNumber a, FightNumber b)
        {
            // Dividing the product of the raw values by the scale keeps the result scaled: 1.5*2
            // gives 15000*20000/10000 = 30000, which is 3. The cast uses the raw long conversion.
            return (FightNumber)(a.num * b.num / p);
        }

        public static FightNumber operator %(FightNumber a, FightNumber b)
        {
            // The remainder of two raw values already carries the scale, so it goes through the
            // raw long conversion.
            return (FightNumber)(a.num % b.num);
        }

        public static bool operator >(FightNumber a, FightNumber b)
        {
            return a.num > b.num;
        }

        public static bool operator >=(FightNumber a, FightNumber b)
        {
            return a.num >= b.num;
        }

        public static bool operator <(FightNumber a, FightNumber b)
        {
            return a.num < b.num;
        }

        public static bool operator <=(FightNumber a, FightNumber b)
        {
            return a.num <= b.num;
        }

        public static bool operator ==(FightNumber a, FightNumber b)
        {
            return a.num == b.num;
        }

        public static bool operator !=(FightNumber a, FightNumber b)
        {
            return !(a.num == b.num);
        }

        public static FightNumber operator /(FightNumber a, FightNumber b)
        {
            // A zero divisor yields 0 instead of throwing.
            if (b.num == 0)
            {
                return 0;
            }
            // The dividend is scaled up first so the quotient keeps four decimals: 3/2 gives
            // 30000*10000/20000 = 15000, which is 1.5.
            return new FightNumber(a.num * p / b.num);
        }

        public static FightNumber operator +(FightNumber a, FightNumber b)
        {
            return new FightNumber(a.num + b.num);
        }

        public static FightNumber operator -(FightNumber a, FightNumber b)
        {
            return new FightNumber(a.num - b.num);
        }

        public static FightNumber operator -(FightNumber a)
        {
            return new FightNumber(-a.num);
        }
    }
}
