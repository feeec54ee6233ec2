/// <summary>
/// 涂鸦清除工具
/// The counterpart of ScribbleTool and the same in code: it draws on the painter canvases, and the
/// check points it passes over count as cleaned.
/// </summary>
public class ScribbleCleanTool : ScribbleCheckTool
{
}
