namespace LitePrint.Models;

public class PrintPanelModel
{
    public PrintDefinitionModel PrintDefinition { get; set; }
    public PrintDefinitionModel PrintDefinitionMultiCut { get; set; }
    public PrintDefinitionModel PrintDefinitionMultiCut2 { get; set; }
}
