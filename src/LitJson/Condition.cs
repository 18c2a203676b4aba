/*
 * Five LitJson context conditions: inside an array or an object, property or not, and value.
 */
namespace LitJson
{
	internal enum Condition
	{
		InArray,
		InObject,
		NotAProperty,
		Property,
		Value
	}
}
