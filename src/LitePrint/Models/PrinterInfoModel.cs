namespace LitePrint.Models;

public class PrinterInfoModel
{
    public int DeviceId { get; set; }
    public string PrinterType { get; set; }
    public PrinterTypes PrinterTypesValue { get; set; }
    public PrinterStatus Status { get; set; }
    public string SerialNumber { get; set; }
    public string FirmwareVersion { get; set; }
    public string ColorDataVersion { get; set; }
    public string MediaType { get; set; }
    public MediaTypes MediaTypesValue { get; set; }
    public string PaperType { get; set; }
    public PaperTypes PaperTypesValue { get; set; }
    public int MediaRemaining { get; set; }
    public int LifeCounter { get; set; }
    public string IcmProfile { get; set; }

    public void Copy(PrinterInfoModel printerInfoModel)
    {
        DeviceId = printerInfoModel.DeviceId;
        PrinterType = printerInfoModel.PrinterType;
        PrinterTypesValue = printerInfoModel.PrinterTypesValue;
        Status = printerInfoModel.Status;
        SerialNumber = printerInfoModel.SerialNumber;
        FirmwareVersion = printerInfoModel.FirmwareVersion;
        ColorDataVersion = printerInfoModel.ColorDataVersion;
        MediaType = printerInfoModel.MediaType;
        MediaTypesValue = printerInfoModel.MediaTypesValue;
        PaperType = printerInfoModel.PaperType;
        PaperTypesValue = printerInfoModel.PaperTypesValue;
        MediaRemaining = printerInfoModel.MediaRemaining;
        LifeCounter = printerInfoModel.LifeCounter;
        IcmProfile = printerInfoModel.IcmProfile;
    }
}
