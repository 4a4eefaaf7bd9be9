namespace NetAnalyzer.API
{
    /// <summary>
    /// 插件扩展类ExtensionHost的简称，主程序与插件通过Ex访问其静态成员（Ex.Log, Ex.IniteMods...）。
    /// </summary>
    public class Ex : ExtensionHost
    {
    }
}
