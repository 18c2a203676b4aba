namespace LitJson
{
    /// <summary>
    /// a delegate factory instance .  use for create wrapser package
    /// </summary>
    public delegate IJsonWrapper WrapperFactory();
}
