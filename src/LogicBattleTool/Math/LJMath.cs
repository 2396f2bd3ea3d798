/*
 * Provides the math that the battle logic runs on FightNumber values: absolute value, a square
 * root that halves and then uses Newton steps, degree and radian conversion, and a parabola-based
 * sine and cosine. It also has a float rounding helper. Vector2 builds its length and rotation on
 * these functions.
 */
using System;
using System.Runtime.CompilerServices;

namespace LogicBattleTool.Math
{
    public static class LJMath
    {
        private static double doubleRoundLimit = 10000000000000000.0;
        private static double[] roundPower10Double = new double[]
        {
    1.0,
    10.0,
    100.0,
    1000.0,
    10000.0,
    100000.0,
    1000000.0,
    10000000.0,
    100000000.0,
    1000000000.0,
    10000000000.0,
    100000000000.0,
    1000000000000.0,
    10000000000000.0,
    100000000000000.0,
    1000000000000000.0
        };




        public static FightNumber Abs(FightNumber f)
        {
            return (f < 0) ? (-f) : f;
        }
        /// <summary>
        /// Halves y until y squared is at most about 2f, then runs up to ten Newton steps, stopping
        /// once the squared error is below (FightNumber)1L. For f = 16, y halves to 4 and the loop
        /// stops after the first step.
        /// </summary>
        public static FightNumber Sqrt(FightNumber f)
        {
            FightNumber y = f;
            while (y / 2 > f / y)
            {
                y = y / 2;
            }
            for (int i = 0; i < 10; i++)
            {
                y = (y + f / y) / 2;
                if (Abs(y * y - f) < (FightNumber)1L)
                {
                    break;
                }
            }
            return y;
        }
        public static FightNumber D2R(FightNumber f)//角度转弧度
        {
            return f * 175 * FightNumber.float0_0_0_0_1;
        }
        public static FightNumber R2D(FightNumber f)//弧度转角度
        {
            return f * 572958 * FightNumber.float0_0_0_0_1;
        }

        /// <summary>
        /// Wraps x by 2π (6.2832) and folds it into [-π, π] using sine's symmetry. It then applies
        /// the parabola a*x + b*x|x| and a correction weighted by p. At x = 1.5708 the parabola
        /// gives about 2 - 1 = 1 and the correction term is 0.
        /// </summary>
        public static FightNumber Sin(FightNumber x)//正弦函数  弧度值
        {
            x %= 62832 * FightNumber.float0_0_0_0_1;
            if (x > 31416 * FightNumber.float0_0_0_0_1)
            {
                x = -(x - 31416 * FightNumber.float0_0_0_0_1);
            }
            if (x < -31416 * FightNumber.float0_0_0_0_1)
            {
                x = -x - 31416 * FightNumber.float0_0_0_0_1;
            }
            FightNumber a = 12732 * FightNumber.float0_0_0_0_1;
            FightNumber b = -4053 * FightNumber.float0_0_0_0_1;
            FightNumber p = 2311 * FightNumber.float0_0_0_0_1;
            FightNumber y1 = a * x + b * x * Abs(x);
            y1 = p* (y1 * Abs(y1) - y1) + y1;
            return y1;
        }
        /// <summary>
        /// Uses cos(x) = sin(x + π/2).
        /// </summary>
        public static FightNumber Cos(FightNumber x) //余弦函数  
        {
            FightNumber half = 15708 * FightNumber.float0_0_0_0_1;
            x += half;
            return Sin(x);
        }

        /// <summary>
        /// Scales by 10^digits (digits index the 0 to 15 table), adds 0.5 and truncates to long.
        /// For example, 1.26f with digits 1 gives 12.6 + 0.5 → 13 → 1.3. Values above 1e16 are
        /// returned unchanged.
        /// </summary>
        public static float RoundCustom(float value, int digits)
        {
            double num = roundPower10Double[digits];
          
            if (doubleRoundLimit < (double)value)
            {
                return value;
            }
            double num2 = (double)value * num;
            num2 = (double)((long)(num2 + 0.5));
            return (float)(num2 / num);
        }
    }
}
