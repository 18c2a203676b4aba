/*
 * Import converters that map a JSON-side input to a value, in generic public and untyped internal
 * forms.
 */
namespace LitJson
{
    public delegate TValue ImporterFunc<TJson, TValue> (TJson input);
    internal delegate object ImporterFunc (object input);
}
