/*
 * A 2D vector over FightNumber used for positions and directions. Length goes through LJMath.Sqrt,
 * and Rotation uses LJMath's degree conversion, sine and cosine. The operators build new vectors
 * through the two-value constructor. IsInRect tests a point against an oriented rectangle using
 * the private cross-product helper.
 */
using System;
using System.Runtime.CompilerServices;

namespace LogicBattleTool.Math
{
    public struct Vector2
    {
        public FightNumber x;
        public FightNumber y;

        private bool isZero;

        public Vector2(FightNumber posx, FightNumber posy)
        {
            this.x = posx;
            this.y = posy;
            if (x == 0 && y == 0)
            {
                isZero = true;
            }
            else
            {
                isZero = false;
            }
        }
        public Vector2(Vector2 v)
        {
            this.x = v.x;
            this.y = v.y;
            this.isZero = v.isZero;
        }
        public static Vector2 Zero()
        {
            return new Vector2
            {
                x = 0,
                y = 0,
                isZero = true
            };
        }
        //归一化
        public void Normalize()
        {
            // Scales the vector to unit length in place. A vector of length 0.0001 or less is left
            // unchanged rather than divided by a near-zero length.
            FightNumber len = Length();
            if (len > FightNumber.float0_0_0_0_1)
            {
                len = FightNumber.float1 / len;
                x = x * len;
                y = y * len;
            }
        }
        public Vector2 NormalizedVector()
        {
            FightNumber len = Length();
            // Returns (0, 0) below length 0.0001 instead of dividing.
            if (len < FightNumber.float0_0_0_0_1)
            {
                return new Vector2(0, 0);
            }
            len = FightNumber.float1 / len;
            return new Vector2(x * len, y * len);
        }
        public FightNumber Length()
        {
            return LJMath.Sqrt(x * x + y * y);
        }
        public FightNumber SqrLength()
        {
            return x * x + y * y;
        }

        /// <summary>
        /// Converts degrees to radians, applies the standard rotation matrix and normalizes, so the
        /// result is a unit direction whatever the input length. For example, (2, 0) rotated by 90
        /// gives about (0, 1).
        /// </summary>
        public Vector2 Rotation(FightNumber angle)
        {
            angle = LJMath.D2R(angle);
            Vector2 temp = new Vector2(x * LJMath.Cos(angle) - y * LJMath.Sin(angle),
                                   x * LJMath.Sin(angle) + y * LJMath.Cos(angle));
            temp.Normalize();
            return temp;
        }
        public static float Dot(Vector2 a, Vector2 b)
        {
            return (float)(a.x * b.x + a.y * b.y);
        }

        public bool IsInRect(Vector2 center,Vector2 forward ,FightNumber length,FightNumber width)
        {
            // length and width are halved into half-extents. The corners assume forward has unit
            // length, and moveTargetUp is forward turned 90° counterclockwise.
            length *= 5 * FightNumber.float0_1;
            width *= 5 * FightNumber.float0_1;
            Vector2 moveTargetUp = new Vector2(-forward.y, forward.x);
            Vector2 p1 = center - forward*length - moveTargetUp*width;
            Vector2 p2 = center - forward * length + moveTargetUp * width;
            Vector2 p3 = center + forward* length + moveTargetUp * width;
            Vector2 p4 = center + forward * length - moveTargetUp * width;
            // The point is inside when it lies strictly between each pair of opposite edges, that
            // is, when the cross products against them have opposite signs; a point on an edge
            // gives 0 and counts as outside. With center (0,0), forward (1,0), length 4 and width
            // 2, the point (0,0) gets -4 and 4 for the first pair.
            if (Multiply(this, p1, p2) * Multiply(this, p4, p3) < 0 && Multiply(this, p4, p1) * Multiply(this, p3, p2) < 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Cross product of (a - p) and (b - p); its sign tells which side of the line through p
        /// and b the point a lies on.
        /// </summary>
        private static FightNumber Multiply(Vector2 a, Vector2 b, Vector2 p)
        {
            return (a.x - p.x) * (b.y - p.y) - (b.x - p.x) * (a.y - p.y);
        }


        public string GetLog()
        {
            return string.Format("[x:{0},y:{1}]", (float)x, (float)y);
        }

        #region operator
        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x + b.x, a.y + b.y);
        }

        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x - b.x, a.y - b.y);
        }
        public static Vector2 operator *(Vector2 a, FightNumber b)
        {
            return new Vector2(a.x * b, a.y * b);
        }
        #endregion
    }
}
