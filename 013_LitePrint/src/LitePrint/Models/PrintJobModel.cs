using IXVONO.Images;

namespace LitePrint.Models;

public delegate void PrintJobDelegate(PrintJobModel printJobModel);
public enum ImageOrientation
{
    Undefined = 0,
    Landscape = 1,
    Portrait =2,
    Square = 3
}
