/*
 * Holds no data, only the string keys of settings in the nested Keys class. Because these are
 * const, their values are compiled into each caller, so changing a string requires rebuilding
 * every assembly that uses it.
 */
namespace HotFolderPrint.Web.Common.Models;

public sealed class Setting
{
    public sealed class Keys
    {
        /// <summary>
        /// The C# name AutoFulfill and its key text "auto_print" differ.
        /// </summary>
        public const string AutoFulfill = "auto_print";
        public const string GeoFence = "geo_fence";
        public const string ViewOnlyGuestExperience = "view_only_guest_experience";
        public const string DisplayPostIdentifier = "display_post_identifier";
        public const string SlideshowTransitionAnimation = "slideshow_transition_animation";
        public const string SlideshowContentDuration = "slideshow_content_duration";
        public const string AdultContentModeration = "adult_content_moderation";
        public const string RacyContentModeration = "racy_content_moderation";
        public const string WatermarkId = "watermark_id";
        public const string MaxSlideshowImages = "max_slideshow_images";
        public const string SlideshowShowBorder = "slideshow_show_border";
        public const string SlideshowShowWatermark = "slideshow_show_watermark";
    }
}
