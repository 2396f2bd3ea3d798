/*
 * Provides one lazily created LanguageSetting through Instance; the private constructor prevents
 * other instances, and lanRes starts as an empty map from language type to integer lists.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Data;

public class LanguageSetting
{
    public enum LanguageType
    {
        CH = 0,
        EN = 1
    }

    private Dictionary<LanguageType, List<int>> lanRes = new Dictionary<LanguageType,List<int>>();


    private LanguageSetting()
    {

    }
    private static LanguageSetting handler = null;
    public static LanguageSetting Instance
    {
        get
        {
            if (handler == null)
            {
                handler = new LanguageSetting();
            }
            return handler;
        }
    }
}
