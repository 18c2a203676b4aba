/// <summary>
/// 配置表管理器接口
/// </summary>
public interface ITableManagerConfig<T>
{
    /// <summary>
    /// Lists every table key; GetPath gives where each one loads from and LoadConfig builds it from
    /// the config text.
    /// </summary>
    T[] GetAllTable();
    /// <summary>
    /// 建立对应的配置表
    /// </summary>
    ATableBase LoadConfig(T table, string config);

    string GetPath(T table);
}
