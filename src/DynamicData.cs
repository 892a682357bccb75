/// <summary>
/// Remote config in use: the defaults of Config until DataSyncManager loads the title's "config".
/// </summary>
public static class DynamicData
{
    public static Config Config = new Config();
}
