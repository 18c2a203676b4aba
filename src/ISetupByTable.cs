/// <summary>
/// 配置表加载接口
/// </summary>
[System.Obsolete("This interface is Obsolete , use manager realise IEntityFactory to setup ", true)]
public interface ISetupByTable
{
    /// <summary>
    /// The Obsolete attribute's true flag makes any use of this interface a compile error.
    /// </summary>
    void Setup(ATableBase table, int ID);
}
