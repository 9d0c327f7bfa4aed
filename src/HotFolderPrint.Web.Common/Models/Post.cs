/*
 * Holds no data, only string constants for post types and post statuses in two nested classes.
 */
namespace HotFolderPrint.Web.Common.Models;

public sealed class Post
{
    public sealed class Types
    {
        public const string Photo = "PHOTO";
        public const string Video = "VIDEO";
    }

    public sealed class Statuses
    {
        public const string Pending = "PENDING";
        public const string Visible = "VISIBLE";
        public const string Hidden = "HIDDEN";
    }
}
