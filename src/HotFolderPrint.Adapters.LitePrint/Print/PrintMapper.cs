/*
 * Converts between the application's PrintModel and LitePrint's PrintJobModel in both directions.
 * The forward map builds the job handed to ILitePrintService.Print. The reverse map rebuilds a
 * PrintModel from a job event when no model with that Id is cached. Fields that only one side
 * carries are dropped in the crossing.
 */
using HotFolderPrint.Application.Print;
using LitePrint.Models;

namespace HotFolderPrint.Adapters.LitePrint.Print;

internal static class PrintMapper
{
    /// <summary>
    /// Status, paper type, printer type and partial matte filename are not sent, since they come
    /// back from the printer in events. PrintModel.ExternalId becomes the job's GuidId.
    /// </summary>
    public static PrintJobModel Map(PrintModel printModel)
    {
        return new PrintJobModel
        {
            Id = printModel.Id,
            GuidId = printModel.ExternalId,
            PrintSize = printModel.PrintSize,
            OvercoatFinishType = global::LitePrint.Overcoat.OvercoatFinishTypeNotUsed,
            IcmFile = printModel.IcmFile,
            Copies = printModel.Copies,
            ImageFilename = printModel.ImageFilename,
            SerialNumber = printModel.SerialNumber,
            TemplateFilename = printModel.TemplateFilename,
            ArchiveImageDirectory = printModel.ArchiveImageDirectory,
            Brightness = printModel.Brightness,
            Contrast = printModel.Contrast,
            Saturation = printModel.Saturation,
            Red = printModel.Red,
            Green = printModel.Green,
            Blue = printModel.Blue,
            AutoColor = printModel.AutoColor,
            ImageFilenameBack = printModel.ImageFilenameBack,
            RotateFront = printModel.RotateFront,
            RotateBack = printModel.RotateBack
        };
    }

    /// <summary>
    /// Enums become strings through ToString, so the job's Status enum name lands in
    /// PrintModel.Status and the overcoat enum name lands in FinishType. GuidId returns as
    /// ExternalId. DeleteImage and Source are not set, so a model rebuilt here keeps PrintModel's
    /// defaults for them.
    /// </summary>
    public static PrintModel Map(PrintJobModel printJobModel)
    {
        return new PrintModel(printJobModel.Id, printJobModel.PrintSize, printJobModel.ImageFilename)
        {
            ExternalId = printJobModel.GuidId,
            FinishType = printJobModel.OvercoatFinishType.ToString(),
            IcmFile = printJobModel.IcmFile,
            Copies = printJobModel.Copies,
            Brightness = printJobModel.Brightness,
            Contrast = printJobModel.Contrast,
            Saturation = printJobModel.Saturation,
            Red = printJobModel.Red,
            Green = printJobModel.Green,
            Blue = printJobModel.Blue,
            AutoColor = printJobModel.AutoColor,
            SerialNumber = printJobModel.SerialNumber,
            PrinterType = printJobModel.PrinterType,
            PaperType = printJobModel.PaperType,
            Status = printJobModel.Status.ToString(),
            ImageFilenameBack = printJobModel.ImageFilenameBack,
            TemplateFilename = printJobModel.TemplateFilename,
            ArchiveImageDirectory = printJobModel.ArchiveImageDirectory,
            PartialMatteFilename = printJobModel.AppliedPartialMatteFilename,
            RotateFront = printJobModel.RotateFront,
            RotateBack = printJobModel.RotateBack
        };
    }
}
