/// <summary>
/// 涂鸦清除工具
/// The counterpart of ScribbleTool: every check point starts dirty, and drawing (the painter
/// canvases set to erase) cleans the points it passes over.
/// </summary>
public class ScribbleCleanTool : ScribbleCheckTool
{
}
