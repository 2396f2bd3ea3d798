/*
 * Provides a lazily created shared instance whose Init and Pay methods accept calls but do
 * nothing.
 */
using UnityEngine;
public class ADWordsSDK
{
  
    private static ADWordsSDK instatnce = null;
    public static ADWordsSDK Instance
    {
        get
        {
            if (instatnce == null)
                instatnce = new ADWordsSDK();

            return instatnce;
        }

    }
    public  void Init()
    {
    }
    public  void Pay(string CostNum)
    {
    }
}
