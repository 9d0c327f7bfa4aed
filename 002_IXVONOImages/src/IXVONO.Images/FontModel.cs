namespace IXVONO.Images
{
    public enum FontStyles
    {
        Regular,
        Bold,
        Italic
    }
}
