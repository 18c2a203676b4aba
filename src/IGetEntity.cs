/// <summary>
/// 获得entity 的接口
/// </summary>
internal interface IGetEntity
{
    /// <summary>
    /// get the entity 
    /// </summary>
    AEntity GetEntity();
}
