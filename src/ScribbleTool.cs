/// <summary>
/// 涂鸦工具
/// Draws on the painter canvases; the check points it passes over count as covered.
/// </summary>
public class ScribbleTool : ScribbleCheckTool
{
}
