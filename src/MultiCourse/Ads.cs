/*
 * Advertising settings: a switch for showing banners and a list of banners, each with visibility,
 * a sort order, an image URL and a target URL.
 */
using System.Collections.Generic;

namespace MultiCourse
{
    public sealed class Ads
    {
        public BannerStatus ShowBannerStatus { get; set; }

        public List<BannerItem> Banners { get; set; }
    }

    public enum BannerStatus
    {
        Disable,
        Enable
    }

    public sealed class BannerItem
    {
        public bool Visible { get; set; }

        public int Order { get; set; }

        public string UrlImage { get; set; }

        public string UrlTarget { get; set; }
    }
}
