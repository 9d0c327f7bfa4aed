/*
 * Translates print metrics between the application's MetricsModel and the stored MetricsEntity,
 * field for field, in both directions. List overloads apply the single-item mapping to each
 * element. Both constructors take positional arguments, so the argument order here must match each
 * constructor's parameter order. Swapping two arguments of the same type, such as the two DateTime
 * values or any of the strings, would still compile but would put values in the wrong fields.
 */
using System.Collections.Generic;
using System.Linq;
using HotFolderPrint.Application.Metrics;

namespace HotFolderPrint.Adapters.Sqlite.Metrics;

public static class MetricsMapper
{
    public static MetricsEntity Map(MetricsModel metricsModel)
    {
        return new MetricsEntity(
            metricsModel.Id,
            metricsModel.PrintStatus,
            metricsModel.InputTime,
            metricsModel.PrintTime,
            metricsModel.Edited,
            metricsModel.OutputQuantity,
            metricsModel.SoftwareVersion,
            metricsModel.OSVersion,
            metricsModel.PrinterSerialNumber,
            metricsModel.PrintSize,
            metricsModel.PrinterMedia,
            metricsModel.InputSource,
            metricsModel.Printer,
            metricsModel.Border,
            metricsModel.PartialMatte,
            metricsModel.FailedSyncTries);
    }

    /// <summary>
    /// Rebuilds a model from a stored entity without filling defaults for null strings read from
    /// the database.
    /// </summary>
    public static MetricsModel Map(MetricsEntity metricsEntity)
    {
        return new MetricsModel(
            metricsEntity.Id,
            metricsEntity.PrintStatus,
            metricsEntity.InputTime,
            metricsEntity.PrintTime,
            metricsEntity.Edited,
            metricsEntity.OutputQuantity,
            metricsEntity.SoftwareVersion,
            metricsEntity.OSVersion,
            metricsEntity.PrinterSerialNumber,
            metricsEntity.PrintSize,
            metricsEntity.PrinterMedia,
            metricsEntity.InputSource,
            metricsEntity.Printer,
            metricsEntity.Border,
            metricsEntity.PartialMatte,
            metricsEntity.FailedSyncTries);
    }

    public static List<MetricsEntity> Map(List<MetricsModel> models)
    {
        // Returns a new list of the same length and order; an empty input gives an empty list.
        return models.Select(model => Map(model)).ToList();
    }

    public static List<MetricsModel> Map(List<MetricsEntity> entities)
    {
        // Same element-wise conversion in the other direction, keeping order and length.
        return entities.Select(entity => Map(entity)).ToList();
    }
}
