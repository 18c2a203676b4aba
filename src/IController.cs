/// <summary>
/// 控制器接口
/// </summary>
public interface IController<T, Y>
{
    /// <summary>
    /// Returns a float for the given executor and order of types T and Y.
    /// </summary>
    float GetOrder(T executor, Y order);
    void ResetController();
}
