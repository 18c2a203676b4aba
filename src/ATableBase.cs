/// <summary>
/// Base for table rows: exposes a read-only ID that subclasses assign through _ID.
/// </summary>
public abstract class ATableBase
{
    #region 属性
    protected int _ID;
    /// <summary>
    /// ## ID
    /// </summary>
    public int ID
    {
        get { return _ID; }
    }
    #endregion
}
