// Stand-in for the ad service: no ad network is called; a full-screen ad is one printed line and a
// count.
using UnityEngine;

public class AdManager : MonoBehaviour
{
    public static AdManager instance;
    public static int adsShown;

    void Awake()
    {
        instance = this;
    }

    public void ShowFullAd()
    {
        adsShown++;
        System.Console.WriteLine("ad: full-screen ad " + adsShown);
    }
}
