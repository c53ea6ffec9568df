/// <summary>
/// 宏定义配置（工具模式读表前调用）；本项目没有宏定义，无需读取
/// </summary>
public class MacroCfgMgr
{
    public static MacroCfgMgr mInstance = new MacroCfgMgr();

    /// <summary>
    /// The body is empty, so calling it loads nothing and has no effect.
    /// </summary>
    public void LoadCfg()
    {
    }
}
