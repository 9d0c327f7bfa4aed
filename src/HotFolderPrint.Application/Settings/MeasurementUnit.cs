/*
 * Unit system setting: Imperial or Metric.
 */
namespace HotFolderPrint.Application.Settings;

public enum MeasurementUnit
{
    Imperial,
    Metric
}
