/*
 * Hides the banner ad while this object is enabled and shows it again when it is disabled, reusing
 * the position, token and tracker recorded in DDJni.banner, and only when that recorded banner is
 * visible.
 */
using UnityEngine;

public class ADSwitch : MonoBehaviour
{
    private DDBannerData bannerData;

    private void OnEnable()
    {
        this.bannerData = DDJni.banner;
        if (!this.bannerData.visible)
            return;
        DDJni.ShowAD(false, this.bannerData.top, this.bannerData.token, this.bannerData.tracker);
    }

    private void OnDisable()
    {
        if (!this.bannerData.visible)
            return;
        DDJni.ShowAD(true, this.bannerData.top, this.bannerData.token, this.bannerData.tracker);
    }
}
