/*
 * Turns a serialized combatant string into parsed war data, and that data into combatants keyed by
 * integer. The input is split on '#', and the first field is read as a format version that selects
 * one of six shared converter instances. That converter parses the split parts. Deserialize later
 * picks a converter from the version stored in the parsed result, so each record is read back by
 * the converter that parsed it. StrConvert and the fixed-point helpers convert individual field
 * values.
 */
using System;
using System.Collections.Generic;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.MercenarySoldier2.Domain
{
    public abstract class LJStringConvertPlayer
    {
         // 常量区
        public const char firstSplit = '#';
        public const char subSplit = '|';
        public const char heroSplit = '&';
        public const char heroSubSplit = '@';
        public const char heroDetailSplit = ',';

        /// <summary>
        /// Versions 0 to 4 map to their own converters. Every other value, including negatives and
        /// versions above 5, falls back to the V5 converter. For example, 7 and -1 both select V5.
        /// </summary>
        protected static LJStringConvertPlayer GetConvertPlayer(Int32 v)
        {
            LJStringConvertPlayer convert;
            switch (v)
            {
                case 0:
                    convert = LJStringConvertPlayer.DefaultConvert;
                    break;
                case 1:
                    convert = LJStringConvertPlayer.StringConvertV1;
                    break;
                case 2:
                    convert = LJStringConvertPlayer.StringConvertV2;
                    break;
                case 3:
                    convert = LJStringConvertPlayer.StringConvertV3;
                    break;
                case 4:
                    convert = LJStringConvertPlayer.StringConvertV4;
                    break;
                default:
                    convert = LJStringConvertPlayer.StringConvertV5;
                    break;
            }
            return convert;
        }

        /// <summary>
        /// Fixed-point scale shared by FloatToInt and IntToFloat. It is public, static and mutable,
        /// so changing it changes the scale for every later conversion in both directions.
        /// </summary>
        public static int AttrDouble = 1000;
        /// <summary>
        /// Each converter is created once during type initialisation and shared by every Parse and
        /// Deserialize call.
        /// </summary>
        protected static LJStringConvertPlayer DefaultConvert = new LJDefaultConvertPalyer();
        protected static LJStringConvertPlayer StringConvertV1 = new LJConvertPalyerForV1();
        protected static LJStringConvertPlayer StringConvertV2 = new LJConvertPalyerForV2();
        protected static LJStringConvertPlayer StringConvertV3 = new LJConvertPalyerForV3();
        protected static LJStringConvertPlayer StringConvertV4 = new LJConvertPalyerForV4();
        protected static LJStringConvertPlayer StringConvertV5 = new LJConvertPalyerForV5();


        public abstract LJParseWarBase Parse(string[] parts);
        protected abstract LJParseWarBase ParsePlayer(string[] parts);
        protected abstract LJParseWarBase ParseNpcPlayer(string[] parts);

        protected abstract LJParseWarBase CreateParsePlayer();
        protected abstract Dictionary<Int32, LJGameLivingAbstarct> DeserializeForParseWarbase(LJParseWarBase parsePlayer);
        /// <summary>
        /// The version comes from the text before the first '#'. An empty version field yields 0
        /// through StrConvert and selects the default converter, while a non-numeric one makes
        /// Convert.ChangeType throw. The whole parts array, version included, is passed on.
        /// </summary>
        public static LJParseWarBase Parse(string para)
        {
            string[] parts = para.Split(LJStringConvertPlayer.firstSplit);
            Int32 v = LJStringConvertPlayer.StrConvert<Int32>(parts[0]);
            LJStringConvertPlayer convert = GetConvertPlayer(v);
            return convert.Parse(parts);
        }
        public static Dictionary<Int32, LJGameLivingAbstarct> Deserialize(LJParseWarBase parsePlayer)
        {
            LJStringConvertPlayer convert = GetConvertPlayer(parsePlayer.Version);
            return convert.DeserializeForParseWarbase(parsePlayer);
        }


        //helper
        public static T StrConvert<T>(string value)
        {
            // A null or empty value returns default(T), so 0, false or null. For bool, "0" and "1"
            // become false and true, and other text such as "True" goes to Convert.ChangeType.
            // Enums go through Enum.Parse, which accepts member names or numeric text. Reference
            // types other than string throw.
            if (!string.IsNullOrEmpty(value))
            {
                Type type = typeof(T);
                if (type == typeof(Boolean))
                {
                    if ("0" == value || "1" == value)
                    {
                        if ("0" == value)
                        {
                            value = "false";
                        }
                        else if ("1" == value)
                        {
                            value = "true";
                        }
                    }
                }
                if (type.IsEnum)
                {
                    return (T)System.Convert.ChangeType(Enum.Parse(type, value), type);
                }
                else if (type.IsValueType || type == typeof(String))
                {
                    return (T)System.Convert.ChangeType(value, type);
                }
                else
                {
                    throw new Exception(string.Format("无效的转换类型:{0}", type.FullName));
                }
            }
            return default(T);
        }

        /// <summary>
        /// Scales by AttrDouble and floors. For example, 1.2345 gives 1234.5 and then 1234.
        /// Negative inputs floor away from zero, so -0.0015 gives -1.5 and then -2.
        /// </summary>
        public static Int32 FloatToInt(float v)
        {
            return (Int32)Math.Floor(v * LJStringConvertPlayer.AttrDouble);
        }
        /// <summary>
        /// Reverses the scaling by division. For example, 1234 gives 1.234, and 0 returns 0.
        /// </summary>
        public static float IntToFloat(Int32 v)
        {
            if (v == 0)
            {
                return 0;
            }
            return ((float)v) / LJStringConvertPlayer.AttrDouble;
        }
    }
}
